/*
 * A test scene built from a perspective camera, a textured ground plane, a snow layer plane, a
 * sphere model and a set of drifting cloud planes. LoadContent builds it: each plane is wrapped in
 * an EmptyObject so that its position can be changed per draw to lay down repeated tiles without
 * losing the plane's own centring offset. Update moves the camera and the sphere from the
 * keyboard, and advances groundPos and each cloud's X by elapsed time. Draw only reads that state,
 * so LoadContent must run before the first Update or Draw. Clouds are sorted by Y once at load so
 * that they are always drawn in ascending Y order with alpha blending.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;

namespace Outer
{
    /// <summary>
    /// A test screen that scrolls a ground and a layer past a sphere,
    /// with clouds drifting in front of them.
    /// </summary>
    public class BoxScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Target world extents for each plane, in world units; LoadContent divides them by the
        /// plane's size to get both the scale and the texture repeat counts.
        /// </summary>
        const int WALL_HEIGHT = 512;
        const int WALL_LENGTH = 3 * 1024;
        /// <summary>
        /// Shared offset: it is the sphere's X and also the Y of the snow layer's control node.
        /// </summary>
        const int PLAYER_POS = -128;

        ContentManager content;
        PerspectiveCamera camera;
        
        EmptyObject groundControl;
        PlanarObject ground;

        EmptyObject layer1Control;
        PlanarObject layer1;

        EmptyObject cloudControl;

        PlaneEffect groundEffect;
        PlaneEffect layer1Effect;

        FBXObject sphere;
        PlanarObject cloud;
        PlaneEffect cloudEffect;

        /// <summary>
        /// Static, so it is shared by all BoxScreen instances, and it is replaced on every
        /// LoadContent.
        /// </summary>
        static Random random;

        float movingSpeed;
        /// <summary>
        /// X of the first of the eight tiles drawn each frame; Update lowers it and wraps it back
        /// by one tile width.
        /// </summary>
        float groundPos;

        /// <summary>
        /// Parallel arrays of length nCloud, filled in LoadContent; positions are relative to
        /// cloudControl, which adds one common offset to every cloud.
        /// </summary>
        Vector3[] cloudPos;
        int[] cloudSpeed;
        int nCloud;
        #endregion


        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public BoxScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);

        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // Only creates the manager on the first load, so a second LoadContent reuses the same
            // manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            base.LoadContent();

            camera = new PerspectiveCamera();
            // Eye at (-96, 218, 0) looking at the origin with -Z as up, a 90 degree field of view,
            // aspect 400/240 ≈ 1.67, near 1 and far 5000; Init builds both matrices at once.
            camera.Init(
                new Vector3(-96, 218, 0),
                Vector3.Zero,
                -Vector3.UnitZ,
                MathHelper.ToRadians(90),
                400.0f / 240.0f,
                1f, 
                5000.0f);

            ground = new PlanarObject(content.Load<Texture2D>("grass"), null);
            layer1 = new PlanarObject(content.Load<Texture2D>("snow"), null);

            // The Y scale of 0 flattens the plane; for example a plane with Length 256 gets X
            // scale 3072 / 256 = 12.
            ground.Scale = new Vector3(WALL_LENGTH / ground.Length, 0, WALL_HEIGHT / ground.Width);
            layer1.Scale = new Vector3(WALL_LENGTH / layer1.Length, 0, WALL_HEIGHT / layer1.Width);
            // Shifts each plane back by half its real size so it sits centred on its control node;
            // the ground then stands on its Y offset because it is turned 90 degrees about X.
            ground.Position = new Vector3(-ground.RealWidth / 2, ground.RealLength / 2, 0);
            layer1.Position = new Vector3(-layer1.RealWidth / 2, 0, -layer1.RealLength / 2);
            ground.Rotation = new Vector3(MathHelper.ToRadians(90), 0, 0);
            
            groundEffect = new PlaneEffect(content);
            layer1Effect = new PlaneEffect(content);
            cloudEffect = new PlaneEffect(content);
            groundEffect.PlaneTechnique = PlaneTechnique.TexturedNoShading;
            layer1Effect.PlaneTechnique = PlaneTechnique.TexturedNoShading;
            // The repeat counts equal the scale factors, so a plane scaled 12 times along X is
            // given 12 repeats along X.
            groundEffect.RepeatX = ground.Scale.X;
            groundEffect.RepeatY = ground.Scale.Z;
            layer1Effect.RepeatX = layer1.Scale.X;
            layer1Effect.RepeatY = layer1.Scale.Z;
            ground.PlaneEffect = groundEffect;
            layer1.PlaneEffect = layer1Effect;
            // Draw moves these control nodes, not the planes, so the centring offsets set above
            // stay unchanged.
            groundControl = new EmptyObject();
            layer1Control = new EmptyObject();
            groundControl.addChild(ground);
            layer1Control.addChild(layer1);
            groundControl.Position = new Vector3(0, 0, 256);
            layer1Control.Position = new Vector3(0, PLAYER_POS, 0);

            movingSpeed = 100f;
            // The start is one X-scale unit short of a full real width to the left of the origin.
            groundPos = -(ground.RealWidth - 1 * ground.Scale.X);

            sphere = new FBXObject(content.Load<Model>("sphere"));
            sphere.Position = new Vector3(PLAYER_POS, 0, 0);
            
            cloud = new PlanarObject(content.Load<Texture2D>("cloud1"), null);
            cloud.PlaneEffect = cloudEffect;
            nCloud = 25;
            cloudPos = new Vector3[nCloud];
            cloudSpeed = new int[nCloud];
            random = new Random();
            for (int i = 0; i < nCloud; i++)
            {
                cloudPos[i] = new Vector3();
                // Start X lies in [0, 2000), Y in [0, 128), Z in [0, 96) and speed in [30, 70)
                // units per second.
                cloudPos[i].X = random.Next(2000);
                // Draws Y again until it differs from the previous cloud's Y; only the adjacent
                // pair is compared, so clouds further apart can still share a Y.
                do
                {
                    cloudPos[i].Y = random.Next(128);
                } 
                while (i > 0 && cloudPos[i].Y == cloudPos[i - 1].Y);
                cloudPos[i].Z = random.Next(96);
                cloudSpeed[i] = 30 + random.Next(40);
            }
            cloudControl = new EmptyObject();
            cloudControl.addChild(cloud);
            // One offset for all clouds; Draw changes only the child cloud's position between
            // draws.
            cloudControl.Position = new Vector3(-512, -64, -218);

            // Exchange sort into ascending Y, O(n²) over 25 entries; it swaps only cloudPos, so
            // cloudSpeed[i] stays tied to the index, not to the moved position.
            for (int i = 0; i < nCloud; i++)
            {
                for (int j = i; j < nCloud; j++)
                {
                    if (cloudPos[i].Y > cloudPos[j].Y)
                    {
                        Vector3 t = cloudPos[i];
                        cloudPos[i] = cloudPos[j];
                        cloudPos[j] = t;
                    }
                }
            }
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            // Releases every asset loaded through this screen's manager.
            content.Unload();
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game.
        /// </summary>
        public override void Update(GameTime gameTime,
                                   bool otherScreenHasFocus,
                                   bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // The matrices are rebuilt before the key handling below, so a camera move made in
            // this frame shows in the next frame's view.
            camera.Update(gameTime);
            KeyboardState keybd = Keyboard.GetState();
            // Camera steps are 10 units per frame, not scaled by time; the target stays fixed, so
            // the camera keeps looking at the origin while it moves.
            if (keybd.IsKeyDown(Keys.Left))
            {
                camera.Position -= Vector3.UnitX * 10;
            }
            if (keybd.IsKeyDown(Keys.Right))
            {
                camera.Position += Vector3.UnitX * 10;
            }
           
            if (keybd.IsKeyDown(Keys.Up))
            {
                camera.Position += Vector3.UnitY * 10;
            }
            if (keybd.IsKeyDown(Keys.Down))
            {
                camera.Position -= Vector3.UnitY * 10;
            }

            // W and S move the sphere 2 units per frame along Z.
            if (keybd.IsKeyDown(Keys.W))
            {
                sphere.Position -= Vector3.UnitZ * 2;
            }
            if (keybd.IsKeyDown(Keys.S))
            {
                sphere.Position += Vector3.UnitZ * 2;
            }

            // At 100 units per second and a 1/60 s frame, groundPos drops by about 1.67.
            groundPos -= (float)(movingSpeed* gameTime.ElapsedGameTime.TotalSeconds);
            // Once groundPos is more than two tile widths (Width × Scale.X) to the left, it jumps
            // right by one tile width; with a 3072-wide tile the jump happens below -6144 and
            // lands near -3072.
            if (groundPos < -ground.Width * ground.Scale.X*2)
            {
                groundPos += ground.Width * ground.Scale.X;
            }
            for (int i = 0; i < nCloud; i++)
            {
                cloudPos[i].X -= (float)(cloudSpeed[i] * gameTime.ElapsedGameTime.TotalSeconds);
                // A cloud that passes X 0 is put back at 2000, keeping its Y and Z.
                if (cloudPos[i].X < 0)
                {
                    cloudPos[i].X = 2000;
                }
            }
        }


        /// <summary>
        /// Draws the game from background to foreground.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            ScreenManager.GraphicsDevice.Clear(Color.Black);
            // Culling is turned off so the flat planes are visible from either side.
            ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            // These two draws use the positions the control nodes kept from the end of the
            // previous frame, or their LoadContent positions on the first frame.
            groundControl.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);
            layer1Control.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);
            // Eight tiles per plane, each starting at groundPos and spaced by that plane's own
            // width times its X scale.
            for (int i = 0; i < 8; i++)
            {
                groundControl.Position = new Vector3(groundPos + i * ground.Width * ground.Scale.X,
                    groundControl.Position.Y, groundControl.Position.Z);
                groundControl.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);
                layer1Control.Position = new Vector3(groundPos + i * layer1.Width * layer1.Scale.X,
                    layer1Control.Position.Y, layer1Control.Position.Z);
                layer1Control.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);
            }
            
            // Alpha blending covers the sphere and the clouds; it is reset to Opaque at the end so
            // the next frame's planes draw opaque.
            ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            sphere.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);
            
            for (int i = 0; i < nCloud; i++)
            {
                // The sorted positions are drawn in order, lowest Y first.
                cloud.Position = cloudPos[i];
                cloudControl.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);
            }
            
            ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
        }


        #endregion
    }
}
