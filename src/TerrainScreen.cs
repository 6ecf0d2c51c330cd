/*
 * Shows a heightmap terrain with animated water that scrolls endlessly past a fixed camera.
 * LoadContent builds one terrain node and its effect. Update advances the water time and the
 * scroll offset. Draw renders the same node five times side by side, moving it one tile width
 * between draws, and the offset is wound back by exactly one tile so the strip never runs out. The
 * arrow keys move the camera.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace Outer
{
    public class TerrainScreen : GameScreen
    {
        public const float WATER_CYCLE = 100;

        ContentManager content;
        PerspectiveCamera camera;
        EmptyObject terrainControl;
        TerrainObject terrain;
        WaterMovingEffect terrainEffect;
        float movingSpeed;
        float time;
        float terrainPos;

        public TerrainScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }

        public override void LoadContent()
        {
            // A content manager kept from an earlier load is reused, and UnloadContent releases
            // everything it loaded.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            base.LoadContent();
            
            camera = new PerspectiveCamera();
            // The camera sits at height 218 and 72 units toward -X of the origin, looking at the
            // origin with -Z as up, a 90-degree field of view, a 5:3 aspect ratio and clip planes
            // at 1 and 5000.
            camera.Init(new Vector3(-72, 218, 0), Vector3.Zero, -Vector3.UnitZ, MathHelper.ToRadians(90f), 5f / 3f, 1.0f, 5000.0f);

            Texture2D heightMap = content.Load<Texture2D>("heightmap");

            terrain = new TerrainObject(heightMap, -4, 10);
            terrain.Scale = new Vector3(4, 1, 4);
            // Shifts the scaled terrain so its center lies at the node origin.
            terrain.Position = new Vector3(-terrain.RealWidth / 2, 0, -terrain.RealLength / 2);
            terrainEffect = new WaterMovingEffect(content);
            terrainEffect.RepeatX = 4;
            terrainEffect.RepeatY = 4;
            terrainEffect.MinHeight = terrain.MinHeight;
            terrainEffect.MaxHeight = terrain.MaxHeight;
            terrainEffect.WaterTexture = content.Load<Texture2D>("water");
            terrainEffect.DirtTexture = content.Load<Texture2D>("dirt");
            terrainEffect.GrassTexture = content.Load<Texture2D>("grass");
            terrainEffect.SnowTexture = content.Load<Texture2D>("snow");
            terrainEffect.WaterTechnique = WaterTechnique.MainMoving;
            terrainEffect.AmbientIntensity = 0.1f;
            terrainEffect.DiffuseIntensity = 1.0f;
            terrainEffect.LightDirection = new Vector3(-1, -4, -1);

            terrain.TerrainEffect = terrainEffect;

            terrainControl = new EmptyObject();
            terrainControl.addChild(terrain);

            terrainControl.Position = Vector3.Zero;

            time = 0;
            movingSpeed = 0.05f;

            terrainPos = -(terrain.RealWidth - 1 * terrain.Scale.X);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            camera.Update(gameTime);

            var keyboardState = Keyboard.GetState();

            if (keyboardState.IsKeyDown(Keys.Left))
                camera.Position -= Vector3.UnitX * 10;
            if (keyboardState.IsKeyDown(Keys.Right))
                camera.Position += Vector3.UnitX * 10;
            if (keyboardState.IsKeyDown(Keys.Up))
                camera.Position += Vector3.UnitY * 10;
            if (keyboardState.IsKeyDown(Keys.Down))
                camera.Position -= Vector3.UnitY * 10;

            // time is the fraction of a 100-second water cycle and wraps back to 0.
            time += (float)gameTime.ElapsedGameTime.TotalSeconds / WATER_CYCLE;
            if (time > 1) time = 0;
            terrainEffect.Time = time;

            // movingSpeed is per millisecond, so the terrain scrolls toward -X at 50 units per
            // second.
            terrainPos -= movingSpeed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            // Once the offset passes two tiles to the left, one tile width is added back. All five
            // copies are the same node, so the strip looks identical after the jump. For example,
            // with Width 129 and Scale.X 4 a tile is 512 units, so the wind-back happens below
            // -1024.
            if(terrainPos < -(terrain.Width-1)*terrain.Scale.X*2)
            {
                terrainPos += (terrain.Width-1) * terrain.Scale.X;
            }
            
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            ScreenManager.GraphicsDevice.Clear(Color.Black);
            // Culling is turned off so terrain faces draw whichever way they wind.
            ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullNone;
            for (int i = 0;i<5;i++)
            {
                // Copy i is drawn i tile widths to the right of terrainPos, where (Width - 1) ×
                // Scale.X is taken as one tile's extent.
                terrainControl.Position = new Vector3(terrainPos + i * ((terrain.Width - 1) * terrain.Scale.X), terrainControl.Position.Y, terrainControl.Position.Z);
                terrainControl.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);
            }
        }



    }

}
