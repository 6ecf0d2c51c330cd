/*
 * Builds an enemy from one centered plane that rolls a full turn about Z each second while the
 * base class moves it along its control path. The copy constructor and Clone make new enemies from
 * a loaded template without loading the texture again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Outer
{
    public class FlipFlopEnemy : EnemyEntity
    {

        const float FLIP_CYCLE = 1f;
        protected PlanarObject enemy;

        public override BoundingBox Bouding
        {
            get
            {
                // The box is centered on Position, sized by the plane and 2 units tall in Y.
                Vector3 center = Position - new Vector3(enemy.Width / 2, 0, enemy.Length / 2);
                return new BoundingBox(new Vector3(center.X, center.Y - 1f, center.Z), new Vector3(center.X + enemy.Width, center.Y + 1f, center.Z + enemy.Length));

            }
        }

        public FlipFlopEnemy(ContentManager content, IEnemyControl control, Vector3 startPos) : base(control, startPos)
        {
            enemy = new PlanarObject(content.Load<Texture2D>("enemy01"), new PlaneEffect(content));
            enemy.Position = new Vector3(-enemy.Width / 2, 0, -enemy.Length / 2);
            addChild(enemy);
            power = 8;
            health = 10;
        }

        public FlipFlopEnemy(FlipFlopEnemy enemy) : base(enemy)
        {
            // Only the plane is copied; power and health are reset to their starting values rather
            // than taken from the source.
            this.enemy = new PlanarObject(enemy.enemy);
            addChild(this.enemy);
            power = 8;
            health = 10;
        }

        public override bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            return base.Draw(gameTime, device, world, camera);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            Rotation = new Vector3(0, 0, MathHelper.TwoPi * (livedTime / FLIP_CYCLE));
        }


        public override EnemyEntity Clone()
        {
            return new FlipFlopEnemy(this);
        }

        public override void GetDamage(Vector3 point, int dam)
        {
            base.GetDamage(point, dam);
            health -= dam;
        }
    }
}
