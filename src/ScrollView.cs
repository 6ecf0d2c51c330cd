/*
 * Scrolls each plane to the left along X at its own speed; when a plane has moved more than its X
 * scale past zero, it is put back at viewWidth with its Y and Z unchanged. The planes and their
 * speeds are parallel arrays that share an index, so planarSpeed needs at least as many entries as
 * planars. Update must be called once per frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Outer.GameObject;

namespace Outer
{
    public class ScrollView : GameObject.GameObject
    {
        private float viewWidth;
        private PlanarObject[] planars;
        private float[] planarSpeed;

        public ScrollView(float width, PlanarObject[] planars, float[] planarSpeed)
        {
            viewWidth = width;
            this.planars = planars;
            this.planarSpeed = planarSpeed;

            foreach (PlanarObject planar in planars)
            {
                addChild(planar);
            }
        }

        public void Update(GameTime gameTime)
        {
            for (int i = 0, n = planars.Length; i < n; i++)
            {
                PlanarObject planar = planars[i];
                planar.Position -= Vector3.UnitX * planarSpeed[i] * (float)gameTime.ElapsedGameTime.TotalSeconds;

                // For example, at a speed of 50 and a 0.02 s frame a plane moves 1 unit; with
                // Scale.X 256 it is put back at viewWidth once its X falls below −256.
                if (planar.Position.X < -planar.Scale.X)
                {
                    planar.Position = new Vector3(viewWidth, planar.Position.Y, planar.Position.Z);
                }
            }
        }
    }
}
