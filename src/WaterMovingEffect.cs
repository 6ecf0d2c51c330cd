/*
 * Holds the settings for the watermoving shader: animation time, tiling, height range, four
 * terrain textures, and ambient and diffuse lighting. PrepareRender copies them all into the
 * effect's parameters after the TerrainEffect base has set its own, then chooses the technique.
 * Callers may change properties freely but must call PrepareRender before each draw, since nothing
 * reaches the shader until then.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Outer
{
    public class WaterMovingEffect : TerrainEffect
    {
        /// <summary>
        /// Passed straight to the shader's Time parameter; nothing here advances it, so animation
        /// depends on the caller updating Time.
        /// </summary>
        float time;
        /// <summary>
        /// Tiling counts, kept as integers and sent with the int overload of SetValue.
        /// </summary>
        int repeatX;
        int repeatY;

        /// <summary>
        /// Height bounds sent to the shader; both stay 0 unless set.
        /// </summary>
        int minHeight;
        int maxHeight;

        WaterTechnique waterTechnique;

        /// <summary>
        /// Textures start null and are passed to the shader as they are.
        /// </summary>
        Texture2D waterTexture;
        Texture2D dirtTexture;
        Texture2D grassTexture;
        Texture2D snowTexture;

        /// <summary>
        /// Ambient and diffuse colours are RGBA vectors; the constructor makes both white at half
        /// intensity.
        /// </summary>
        float ambientIntensity;
        Vector4 ambientColor;

        float diffuseIntensity;
        Vector4 diffuseColor;
        /// <summary>
        /// Defaults to straight up, Vector3.UnitY.
        /// </summary>
        Vector3 lightDirection;

        #region Properties
        public float Time
        {
            get { return time; }
            set { time = value; }
        }

        public int RepeatX
        {
            get { return repeatX; }
            set { repeatX = value; }
        }

        public int RepeatY
        {
            get { return repeatY; }
            set { repeatY = value; }
        }

        public int MinHeight
        {
            get { return minHeight; }
            set { minHeight = value; }
        }

        public int MaxHeight
        {
            get { return maxHeight; }
            set { maxHeight = value; }
        }

        public Texture2D WaterTexture
        {
            get { return waterTexture; }
            set { waterTexture = value; }
        }
        public Texture2D DirtTexture
        {
            get { return dirtTexture; }
            set { dirtTexture = value; }
        }
        public Texture2D GrassTexture
        {
            get { return grassTexture; }
            set { grassTexture = value; }
        }
        public Texture2D SnowTexture
        {
            get { return snowTexture; }
            set { snowTexture = value; }
        }
        public float AmbientIntensity
        {
            get { return ambientIntensity; }
            set { ambientIntensity = value; }
        }
        public Vector4 AmbientColor
        {
            get { return ambientColor; }
            set { ambientColor = value; }
        }
        public float DiffuseIntensity
        {
            get { return diffuseIntensity; }
            set { diffuseIntensity = value; }
        }
        public Vector4 DiffuseColor
        {
            get { return diffuseColor; }
            set { diffuseColor = value; }
        }
        public Vector3 LightDirection
        {
            get { return lightDirection; }
            set { lightDirection = value; }
        }
        public WaterTechnique WaterTechnique
        {
            get
            {
                return waterTechnique;
            }
            set
            {
                waterTechnique = value;
            }
        }
        #endregion

        public WaterMovingEffect(ContentManager content)
        {
            // The parameter and technique names used in PrepareRender and getTechnique must exist
            // in this loaded effect.
            Effect = content.Load<Effect>("watermoving");

            Time = 0;

            RepeatX = 1;
            RepeatY = 1;

            AmbientIntensity = 0.5f;
            AmbientColor = new Vector4(1, 1, 1, 1);
            DiffuseIntensity = 0.5f;
            DiffuseColor = new Vector4(1, 1, 1, 1);
            // Set through the field; the property setter does the same.
            lightDirection = Vector3.UnitY;
        }

        public override void PrepareRender()
        {
            // Base parameters are written first, then the water-specific ones.
            base.PrepareRender();
            Effect.Parameters["Time"].SetValue(time);
            Effect.Parameters["RepeatX"].SetValue(repeatX);
            Effect.Parameters["RepeatY"].SetValue(repeatY);
            Effect.Parameters["MinHeight"].SetValue(minHeight);
            Effect.Parameters["MaxHeight"].SetValue(maxHeight);
            Effect.Parameters["WaterTexture"].SetValue(waterTexture);

            Effect.Parameters["DirtTexture"].SetValue(dirtTexture);
            Effect.Parameters["GrassTexture"].SetValue(grassTexture);
            Effect.Parameters["SnowTexture"].SetValue(snowTexture);

            Effect.Parameters["AmbientIntensity"].SetValue(ambientIntensity);
            Effect.Parameters["AmbientColor"].SetValue(ambientColor);
            Effect.Parameters["DiffuseIntensity"].SetValue(diffuseIntensity);
            Effect.Parameters["DiffuseColor"].SetValue(diffuseColor);
            Effect.Parameters["LightDirection"].SetValue(lightDirection);

            // The technique is chosen on every call, so a changed WaterTechnique applies from the
            // next render.
            Effect.CurrentTechnique = getTechnique(waterTechnique);
        }

        /// <summary>
        /// Get appropriate technique for the given water technique
        /// </summary>
        private EffectTechnique getTechnique(WaterTechnique water)
        {
            // Every case, default included, resolves to the MainMoving technique, so any
            // WaterTechnique value renders the same way.
            switch (water)
            {
                case WaterTechnique.MainMoving:
                    return Effect.Techniques["MainMoving"];
                default:
                    return Effect.Techniques["MainMoving"];
            }
        }
    }
}
