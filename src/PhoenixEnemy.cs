/*
 * An enemy built from three textured planes, a core and two wings. Each plane is shifted by half
 * its size inside its own EmptyObject, so turning that node spins the plane around its centre.
 * Update turns the three nodes about Y at different rates that depend only on livedTime. The copy
 * constructor, used by Clone, builds new nodes and copies of each plane, so clones do not share
 * scene nodes. The bounding box is sized from the right wing texture, and damage is taken off
 * health after the base handling.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace Outer
{
    public class PhoenixEnemy : EnemyEntity
    {
        /// <summary>
        /// Pivot nodes, one per part; Update sets their rotations, while the child planes hold only
        /// the centring offset.
        /// </summary>
        protected EmptyObject phoenix_core, phoenix_left_wing, phoenix_right_wing;
        private const float FLIP_CYCLE = 1.0f;  // 1 second

        /// <summary>
        /// The box is centred on Position in X and Z and is 2 units thick in Y; for example width
        /// 128, length 64 at (500, 0, 0) gives a minimum of (436, −1, −32) and a maximum of (564,
        /// 1, 32).
        /// </summary>
        public override BoundingBox Bouding
        {
            get
            {
                Vector3 pos = Position - new Vector3(width / 2, 0, length / 2);
                return new BoundingBox(new Vector3(pos.X, pos.Y - 1, pos.Z),
                    new Vector3(pos.X + width, pos.Y + 1, pos.Z + length));
            }
        }

        public PhoenixEnemy(ContentManager content, IEnemyControl control, Vector3 startPos)
            : base(control, startPos)
        {
            PlanarObject phoenix_core_tex = new PlanarObject(content.Load<Texture2D>("phoenix_core"),
                new PlaneEffect(content));
            // A negative half-size offset puts the plane's centre on the node's origin, so the
            // rotation in Update turns the plane in place.
            phoenix_core_tex.Position = new Vector3(
                -phoenix_core_tex.Width / 2,
                0, -phoenix_core_tex.Length / 2);
            phoenix_core = new EmptyObject();
            phoenix_core.addChild(phoenix_core_tex);

            PlanarObject phoenix_left_wing_tex = new PlanarObject(
                content.Load<Texture2D>("phoenix_wing_one"),
                new PlaneEffect(content));
            phoenix_left_wing_tex.Position = new Vector3(
                -phoenix_left_wing_tex.Width / 2,
                0, -phoenix_left_wing_tex.Length / 2);
            phoenix_left_wing = new EmptyObject();
            phoenix_left_wing.addChild(phoenix_left_wing_tex);

            PlanarObject phoenix_right_wing_tex = new PlanarObject(
                content.Load<Texture2D>("phoenix_wing_two"),
                new PlaneEffect(content));
            phoenix_right_wing_tex.Position = new Vector3(
                -phoenix_right_wing_tex.Width / 2,
                0, -phoenix_right_wing_tex.Length / 2);
            phoenix_right_wing = new EmptyObject();
            phoenix_right_wing.addChild(phoenix_right_wing_tex);


            addChild(phoenix_core);
            addChild(phoenix_left_wing);
            addChild(phoenix_right_wing);

            // Starting values; the copy constructor sets them again.
            power = 8;
            health = 1000;

            // The collision size comes from the right wing only, not from the core or the left
            // wing.
            width = phoenix_right_wing_tex.Width;
            length = phoenix_right_wing_tex.Length;
        }

        /// <summary>
        /// Builds fresh pivot nodes and a PlanarObject copy of every child of the source's pivots;
        /// the foreach casts each child to PlanarObject, so a child of any other type throws
        /// InvalidCastException.
        /// </summary>
        public PhoenixEnemy(PhoenixEnemy enemy)
            : base(enemy)
        {
            phoenix_core = new EmptyObject();
            phoenix_left_wing = new EmptyObject();
            phoenix_right_wing = new EmptyObject();

            List<UObject> core = enemy.phoenix_core.Children;
            foreach (PlanarObject child in core)
            {
                PlanarObject planar = new PlanarObject(child);
                phoenix_core.addChild(planar);
            }

            List<UObject> left = enemy.phoenix_left_wing.Children;
            foreach (PlanarObject child in left)
            {
                PlanarObject planar = new PlanarObject(child);
                phoenix_left_wing.addChild(planar);
            }

            List<UObject> right = enemy.phoenix_right_wing.Children;
            foreach (PlanarObject child in right)
            {
                PlanarObject planar = new PlanarObject(child);
                phoenix_right_wing.addChild(planar);
            }

            addChild(phoenix_core);
            addChild(phoenix_left_wing);
            addChild(phoenix_right_wing);


            // Power and health are set to the starting values, not copied from the source's
            // current health.
            power = 8;
            health = 1000;
        }

        public override bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            return base.Draw(gameTime, device, world, camera);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Per FLIP_CYCLE the left wing makes two turns, the right wing one turn in reverse and
            // the core half a turn; at livedTime 0.25 the angles are π, −π/2 and π/4, and they
            // keep growing with livedTime.
            phoenix_left_wing.Rotation = new Vector3(0, MathHelper.TwoPi * (livedTime / FLIP_CYCLE) * 2, 0);
            phoenix_right_wing.Rotation = new Vector3(0, -MathHelper.TwoPi * (livedTime / FLIP_CYCLE), 0);
            phoenix_core.Rotation = new Vector3(0, MathHelper.TwoPi * (livedTime / FLIP_CYCLE) * 0.5f, 0);
        }

        /// <summary>
        /// Goes through the copy constructor, so each clone owns its own nodes and planes.
        /// </summary>
        public override EnemyEntity Clone()
        {
            return new PhoenixEnemy(this);
        }

        /// <summary>
        /// The base handles the hit first, then health drops by dam; the hit point is not used
        /// here.
        /// </summary>
        public override void GetDamage(Vector3 point, int dam)
        {
            base.GetDamage(point, dam);
            health -= dam;
        }
    }
}
