/*
 * A fireball projectile that spins about the X axis and flies toward positive X, with an
 * axis-aligned box for hit tests.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Outer
{
    public class BulletEntity : GameObject.GameObject
    {
        const float SPIN_CYCLE = 0.5f;
        public BoundingBox Bouding
        {
            get
            {
                // The plane is centered on Position, so the box spans half its width and half its
                // length each way and 1 unit above and below in Y.
                Vector3 center = Position - new Vector3(bullet.Width / 2, 0, bullet.Length / 2);
                return new BoundingBox(new Vector3(center.X, center.Y - 1f, center.Z), new Vector3(center.X + bullet.Width, center.Y + 1f, center.Z + bullet.Length));

            }
        }
        protected PlanarObject bullet;
        protected float livedTime;
        protected int power;
        public int Power { get { return power; } }

        public BulletEntity(PlanarObject bulletPlane, Vector3 position)
        {
            this.bullet = bulletPlane;
            // Shifts the given plane so its center sits on the entity origin; the caller's
            // PlanarObject itself is repositioned and attached as a child.
            this.bullet.Position = new Vector3(-bullet.Width / 2, 0, -bullet.Length / 2);
            this.position = position;
            this.power = 5;
            addChild(bullet);
        }

        public override bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            return base.Draw(gameTime, device, world, camera);
        }

        public virtual void Update(GameTime gameTime)
        {
            livedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The bullet makes one full turn every SPIN_CYCLE seconds, but the move below is a
            // fixed 10 units per call and is not scaled by elapsed time.
            this.Rotation = new Vector3(MathHelper.TwoPi * (livedTime/ SPIN_CYCLE),0, 0);
            Position += Vector3.UnitX * 10;
        }
    }
}
