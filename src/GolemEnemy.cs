/*
 * Builds an enemy from two textured planes, a core and a wing, each wrapped in its own EmptyObject
 * so that it spins about its centre. Update turns the wing about X twice and the core about Z once
 * per FLIP_CYCLE seconds of livedTime. Clone goes through the copy constructor, which rebuilds
 * both planes and resets power and health.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Outer
{
    public class GolemEnemy : EnemyEntity
    {
        private const float FLIP_CYCLE = 1;
        protected EmptyObject golem_core;
        protected EmptyObject golem_wing;

        /// <summary>
        /// The box is centred on Position in X and Z and is two units thick in Y; with width 64, X
        /// runs from Position.X - 32 to Position.X + 32.
        /// </summary>
        public override BoundingBox Bouding
        {
            get
            {
                Vector3 origin = Position - new Vector3(width / 2, 0, length / 2);
                return new BoundingBox(new Vector3(origin.X, origin.Y - 1, origin.Z), new Vector3(origin.X + width, origin.Y + 1, origin.Z + length));
            }
        }

        public GolemEnemy(ContentManager content, IEnemyControl control, Vector3 startPos)
            : base(control, startPos)
        {
            PlanarObject p = new PlanarObject(content.Load<Texture2D>("golem_core"), new PlaneEffect(content));
            // Shifting the plane by half its size puts its centre at the wrapper's origin, which
            // is the pivot for the wrapper's rotation.
            p.Position = new Vector3(-p.Width / 2, 0, -p.Length / 2);
            golem_core = new EmptyObject();
            golem_core.addChild(p);

            p = new PlanarObject(content.Load<Texture2D>("golem_wing"), new PlaneEffect(content));
            p.Position = new Vector3(-p.Width / 2, 0, -p.Length / 2);
            golem_wing = new EmptyObject();
            golem_wing.addChild(p);

            addChild(golem_core);
            addChild(golem_wing);
            power = 8;
            health = 10;
            // p now holds the wing plane, so the box takes the wing's size.
            width = p.Width;
            length = p.Length;
        }

        public GolemEnemy(GolemEnemy enemy)
            : base(enemy)
        {
            golem_core = new EmptyObject();
            golem_wing = new EmptyObject();
            List<UObject> list = enemy.golem_core.Children;

            // Every child is cast to PlanarObject and copied, so the clone gets its own plane
            // objects.
            foreach (PlanarObject o in list)
            {
                PlanarObject n = new PlanarObject(o);
                golem_core.addChild(n);
            }

            list = enemy.golem_wing.Children;

            foreach (PlanarObject o in list)
            {
                PlanarObject n = new PlanarObject(o);
                golem_wing.addChild(n);
            }

            addChild(golem_core);
            addChild(golem_wing);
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
            // At livedTime 0.25 the wing has turned π and the core π/2.
            golem_wing.Rotation = new Vector3(MathHelper.TwoPi * (livedTime / FLIP_CYCLE) * 2, 0, 0);
            golem_core.Rotation = new Vector3(0, 0, MathHelper.TwoPi * (livedTime / FLIP_CYCLE));
        }

        public override EnemyEntity Clone()
        {
            return new GolemEnemy(this);
        }

        public override void GetDamage(Vector3 point, int dam)
        {
 	        base.GetDamage(point, dam);
            // Health drops by the full dam on each hit, after the base handling runs.
            health -= dam;
        }
    }
}
