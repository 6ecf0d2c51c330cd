/*
 * Builds an enemy from a body plane and two wing planes, each hung on its own pivot, so the wings
 * can flap in opposite directions around Y. Meanwhile the base class moves the whole bird along
 * its IEnemyControl path. One constructor loads the textures. The copy constructor rebuilds the
 * three pivots from another falcon's planes, and Clone uses it to stamp out many enemies from one
 * loaded template.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Outer
{
    public class FalconEnemy : EnemyEntity
    {
        const float FLIP_CYCLE = 1f;
        protected EmptyObject falcon_core;
        protected EmptyObject falcon_left_wing;
        protected EmptyObject falcon_right_wing;
        

        public override BoundingBox Bouding
        {
            get
            {
                // The box is centered on Position and sized from width and length, which the
                // loading constructor takes from the right-wing plane.
                Vector3 center = Position - new Vector3(width/2, 0, length/2);
                return new BoundingBox(new Vector3(center.X, center.Y - 1f, center.Z), new Vector3(center.X + width, center.Y + 1f, center.Z + length));

            }
        }

        public FalconEnemy(ContentManager content, IEnemyControl control, Vector3 startPos) : base(control, startPos)
        {
            PlanarObject falcon = new PlanarObject(content.Load<Texture2D>("falcon_core"), new PlaneEffect(content));
            // Each plane is shifted by half its size so its center lies on its pivot, and rotating
            // the pivot then turns the plane in place.
            falcon.Position = new Vector3(- falcon.Width / 2, 0, -falcon.Length/2);
            falcon_core = new EmptyObject();
            falcon_core.addChild(falcon);
            falcon = new PlanarObject(content.Load<Texture2D>("falcon_wing"), new PlaneEffect(content));
            falcon.Position = new Vector3(-falcon.Width / 2, 0, -falcon.Length/2);
            falcon_left_wing = new EmptyObject();
            falcon_left_wing.addChild(falcon);
            // The right wing is a new plane copied from the left-wing plane rather than a second
            // texture load.
            falcon = new PlanarObject(falcon);
            falcon_right_wing = new EmptyObject();
            falcon_right_wing.addChild(falcon);

            addChild(falcon_core);
            addChild(falcon_left_wing);
            addChild(falcon_right_wing);
            power = 8;
            health = 10;
            width = falcon.Width;
            length = falcon.Length;
        }

        public FalconEnemy(FalconEnemy enemy) : base(enemy)
        {
            falcon_core = new EmptyObject();
            falcon_left_wing = new EmptyObject();
            falcon_right_wing = new EmptyObject();
            // The foreach casts each child of a pivot to PlanarObject, so a child of any other
            // type throws InvalidCastException.
            List<UObject> uobjects = enemy.falcon_core.Children;
            foreach(PlanarObject item in uobjects)
            {
                PlanarObject copy = new PlanarObject(item);
                falcon_core.addChild(copy);
            }
            uobjects = enemy.falcon_left_wing.Children;
            foreach (PlanarObject item in uobjects)
            {
                PlanarObject copy = new PlanarObject(item);
                falcon_left_wing.addChild(copy);
            }
            uobjects = enemy.falcon_right_wing.Children;
            foreach (PlanarObject item in uobjects)
            {
                PlanarObject copy = new PlanarObject(item);
                falcon_right_wing.addChild(copy);
            }
            addChild(falcon_core);
            addChild(falcon_left_wing);
            addChild(falcon_right_wing);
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

            // Both wings and the core complete one Y turn per FLIP_CYCLE second, the right wing in
            // the opposite sense; livedTime is inherited from the base class.
            falcon_left_wing.Rotation = new Vector3(0, MathHelper.TwoPi * (livedTime/FLIP_CYCLE), 0);
            falcon_right_wing.Rotation = new Vector3(0, - MathHelper.TwoPi * (livedTime / FLIP_CYCLE), 0);
            falcon_core.Rotation = new Vector3(0, MathHelper.TwoPi * (livedTime / FLIP_CYCLE), 0);
        }


        public override EnemyEntity Clone()
        {
            return new FalconEnemy(this);
        }

        public override void GetDamage(Vector3 point, int dam)
        {
            base.GetDamage(point, dam);
            // Health is reduced here after the base handler runs, and nothing in this class acts
            // when it reaches zero.
            health -= dam;
        }
    }
}
