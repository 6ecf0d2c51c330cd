/*
 * Wraps a loaded effect with repeat counts, a texture, an alpha and a technique choice. The public
 * constructor loads "plane2D" with one repeat on each axis, full alpha and TexturedNoShading.
 * PrepareRender pushes the fields into the effect parameters and selects the technique, so it must
 * run after the values change and before drawing. The copy constructor shares the same Effect
 * object and copies the repeats and the technique, but resets alpha to 1 and leaves the texture
 * unset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Outer
{
    public class PlaneEffect : UEffect
    {
        private float repeatX;
        private float repeatY;
        private float alpha;
        private PlaneTechnique planeTechnique;
        private Texture2D texture;

        public float RepeatX
        {
            get { return repeatX; }
            set { repeatX = value; }
        }

        public float RepeatY
        {
            get { return repeatY; }
            set { repeatY = value; }
        }

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public PlaneTechnique PlaneTechnique
        {
            get { return planeTechnique;}
            set { planeTechnique = value; }
        }

        public float Alpha
        {
            get { return alpha; }
            set {alpha = value; }
        }


        /// <summary>
        /// Lets subclasses such as FogPlaneEffect load their own effect and set their own defaults.
        /// </summary>
        protected PlaneEffect()
        {

        }


        public PlaneEffect(ContentManager content)
        {
            Effect = content.Load<Effect>("plane2D");
            RepeatX = 1;
            RepeatY = 1;
            Alpha = 1.0f;
            planeTechnique = PlaneTechnique.TexturedNoShading;
        }

        /// <summary>
        /// The source's Texture is not copied, so it must be set again on the copy.
        /// </summary>
        public PlaneEffect(PlaneEffect effect)
        {
            Effect = effect.Effect;
            RepeatX = effect.RepeatX;
            RepeatY = effect.RepeatY;
            Alpha = 1.0f;
            PlaneTechnique = effect.PlaneTechnique;

        }
        public override void PrepareRender()
        {
            base.PrepareRender();
            // Each named parameter must exist in the loaded effect, since a missing name gives
            // null from the indexer.
            Effect.Parameters["RepeatX"].SetValue(repeatX);
            Effect.Parameters["RepeatY"].SetValue(repeatY);
            Effect.Parameters["Texture"].SetValue(texture);
            Effect.Parameters["Alpha"].SetValue(alpha);

            Effect.CurrentTechnique = getTechnique(planeTechnique);
        }
        /// <summary>
        /// Maps the enum to a technique name; any value without a case falls back to
        /// TexturedNoShading.
        /// </summary>
        private EffectTechnique getTechnique(PlaneTechnique plane)
        {
            switch (plane)
            {
                case PlaneTechnique.TexturedNoShading:
                    return Effect.Techniques["TexturedNoShading"];
                case PlaneTechnique.FogTextureUp:
                    return Effect.Techniques["FogTextureUp"];
                default:
                    return Effect.Techniques["TexturedNoShading"];
            }
        }

    }
}
