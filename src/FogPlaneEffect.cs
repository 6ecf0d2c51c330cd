/*
 * A plane effect that uses the "planeAnimate" effect with the FogTextureUp technique by default,
 * and adds a time value and a second fog texture to the parameters that PlaneEffect already sets.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Outer
{
    public class FogPlaneEffect : PlaneEffect
    {

        private Texture2D fogTexture;
        private float time;

        public Texture2D FogTexture
        {
            get { return fogTexture; }
            set { fogTexture = value; }
        }
        public float Time
        {
            get { return time; }
            set { time = value; }
        }


        /// <summary>
        /// Uses the protected base constructor, so it sets the defaults here instead of loading
        /// "plane2D".
        /// </summary>
        public FogPlaneEffect(ContentManager content)
        {
            Effect = content.Load<Effect>("planeAnimate");
            RepeatX = 1;
            RepeatY = 1;
            Alpha = 1.0f;
            PlaneTechnique = PlaneTechnique.FogTextureUp;
        }


        /// <summary>
        /// The base first sets the shared parameters and the technique; the loaded effect must
        /// define Time and FogTexture, because the parameter indexer gives null for a missing name.
        /// </summary>
        public override void PrepareRender()
        {
            base.PrepareRender();
            Effect.Parameters["Time"].SetValue(time);
            Effect.Parameters["FogTexture"].SetValue(fogTexture);
        }

    }
}
