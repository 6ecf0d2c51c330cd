/*
 * Draws scene nodes into offscreen targets on the game thread and checks the pixels: a plane's
 * texture, tiling and alpha, where parents' scale and translation place a child, and the terrain
 * screen's colours.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Outer.Tests
{
    public class RenderTests
    {
        /// <summary>
        /// Draws the node, seen from above, into a 64 x 64 target over black and returns the
        /// pixels.
        /// </summary>
        static Color[] Render(ScreenManager manager, UObject node, float size)
        {
            GraphicsDevice device = manager.GraphicsDevice;
            OrthographicCamera camera = new OrthographicCamera();
            // The camera sits over the middle of the square 0..size in X and Z, looking down with
            // -Z up. The tests take that square to fill the target, at size / 64 units per pixel.
            camera.Init(new Vector3(size / 2, 100, size / 2), new Vector3(size / 2, 0, size / 2), -Vector3.UnitZ, size, size, 1, 1000);
            using (RenderTarget2D target = new RenderTarget2D(device, 64, 64))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                // No culling, so the plane shows whichever way it faces.
                device.RasterizerState = RasterizerState.CullNone;
                device.BlendState = BlendState.AlphaBlend;
                node.Draw(new GameTime(), device, Matrix.Identity, camera);
                device.SetRenderTarget(null);
                Color[] pixels = new Color[64 * 64];
                target.GetData(pixels);
                return pixels;
            }
        }

        [Fact]
        public void PlaneTilesItsTextureAndFadesWithAlpha()
        {
            GameHost.Run(manager =>
            {
                ContentManager content = new ContentManager(manager.Game.Services, "Content");
                PlanarObject wall = new PlanarObject(content.Load<Texture2D>("stage01_wall"), new PlaneEffect(content));
                float size = wall.Width;
                // Pixel (32, 32) is the target's middle, and with size = wall.Width it is the
                // middle of the wall.
                Color centre = Render(manager, wall, size)[32 * 64 + 32];
                Assert.True(centre.R > 200 && centre.B < 50);

                wall.PlaneEffect.RepeatX = 2;
                wall.PlaneEffect.RepeatY = 2;
                // Tiled twice each way, the middle falls where four tiles meet and is expected
                // black, while (16, 16), the middle of the top-left tile, shows the old centre
                // colour.
                Assert.Equal(Color.Black, Render(manager, wall, size)[32 * 64 + 32]);
                Assert.Equal(centre, Render(manager, wall, size)[16 * 64 + 16]);

                wall.PlaneEffect.Alpha = 0.5f;
                Color faded = Render(manager, wall, size)[16 * 64 + 16];
                // At half alpha over black each channel is about half; ±3 allows for rounding.
                Assert.InRange(faded.R, centre.R / 2 - 3, centre.R / 2 + 3);
                Assert.InRange(faded.G, centre.G / 2 - 3, centre.G / 2 + 3);
            });
        }

        [Fact]
        public void ChildIsDrawnWhereItsParentsPlaceIt()
        {
            GameHost.Run(manager =>
            {
                ContentManager content = new ContentManager(manager.Game.Services, "Content");
                PlanarObject plane = new PlanarObject(content.Load<Texture2D>("dirt"), new PlaneEffect(content));
                EmptyObject inner = new EmptyObject();
                inner.addChild(new PlanarObject(plane));
                inner.Scale = new Vector3(0.5f, 1, 0.5f);
                EmptyObject outer = new EmptyObject();
                outer.addChild(inner);
                outer.Position = new Vector3(64, 0, 0);

                // At size 256 a pixel is 4 units. Each node's matrix applies before its parent's,
                // so the copy is halved and then moved 64 in X. The assertions need it to cover 64
                // × 64 units: columns 16 to 31, rows 0 to 15.
                Color[] pixels = Render(manager, outer, 256);
                bool[] lit = pixels.Select(p => p != Color.Black).ToArray();
                Assert.Equal(16 * 16, lit.Count(l => l));
                Assert.True(lit[0 * 64 + 16] && lit[15 * 64 + 31]);
                // Column 15, row 16 and column 32 are the first pixels past the left, lower and
                // right edges.
                Assert.False(lit[0 * 64 + 15] || lit[16 * 64 + 16] || lit[0 * 64 + 32]);
            });
        }

        [Fact]
        public void TerrainShowsWaterDirtGrassAndSnowByHeight()
        {
            GameHost.Run(manager =>
            {
                TerrainScreen screen = new TerrainScreen();
                manager.AddScreen(screen);
                GameHost.Step(manager, 1.2);
                TerrainObject terrain = GameHost.Field<TerrainObject>(screen, "terrain");
                Assert.All(GameHost.Field<VertexPositionNormalTexture[]>(terrain, "vertices"), v => Assert.True(v.Normal.Y > 0));
                GraphicsDevice device = manager.GraphicsDevice;
                // A 24-bit depth buffer is asked for here, unlike in Render.
                using (RenderTarget2D target = new RenderTarget2D(device, 800, 480, false, SurfaceFormat.Color, DepthFormat.Depth24))
                {
                    device.SetRenderTarget(target);
                    manager.Draw(new GameTime());
                    device.SetRenderTarget(null);
                    Color[] pixels = new Color[800 * 480];
                    target.GetData(pixels);

                    // Each check looks for at least one pixel in a colour band: blue water, green
                    // grass, brown dirt with R > G > B, and near-white snow.
                    Assert.Contains(pixels, p => p.B > 150 && p.B > p.R + 80 && p.B > p.G + 40);
                    Assert.Contains(pixels, p => p.G > 100 && p.G > p.R + 40 && p.G > p.B + 40);
                    Assert.Contains(pixels, p => p.R > 90 && p.R > p.G + 20 && p.G > p.B + 20);
                    Assert.Contains(pixels, p => p.R > 200 && p.G > 200 && p.B > 200);
                }
            });
        }
    }
}
