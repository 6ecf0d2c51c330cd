/*
 * A second stage built on StageScreen. The constructor replaces the view box, camera placement,
 * background colour and level name. The overrides supply five sample enemies, a score popup that
 * leads to the title screen, and three scrolling background layers. Each layer is a ScrollView of
 * PlanarObject copies made from one loaded sample, placed on a grid and given per-plane speeds.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace Outer
{
    public class Stage02Screen : StageScreen
    {
        public Stage02Screen(PlayerEntity player)
            : base(player)
        {
            // The base constructor runs first, so these values replace its own; topLeft and
            // bottomRight are set before cameraPos because ViewHeight reads them.
            topLeft = new Vector3(-512.0f, 512.0f, -256.0f);
            bottomRight = new Vector3(3072.0f, 0.0f, 256.0f);
            cameraPos = new Vector3(236, ViewHeight / 2, 300);
            cameraTarget = new Vector3(300, ViewHeight / 2, 0);
            cameraUp = Vector3.UnitY;
            backColor = new Color(253, 29, 6);
            levelName = "level02";
        }
        protected override void prepareSample()
        {
            enemiesSample = new EnemyEntity[5];
            enemiesSample[0] = new GolemEnemy(content, new EnemyMovingSin(), Vector3.Zero);
            enemiesSample[1] = new FalconEnemy(content, new EnemyMovingZigzag2(), Vector3.Zero);
            enemiesSample[2] = new FalconEnemy(content, new EnemyMovingHeart(), Vector3.Zero);
            enemiesSample[3] = new GolemEnemy(content, new EnemyMovingHeart(), Vector3.Zero);
            enemiesSample[4] = new PowerUpEntity(content, new EnemyMovingForward(), Vector3.Zero);
        }
        protected override void prepareEnvironment()
        {
            // Layers are added in this order: first wind set, second wind set, wall.
            windsView = new List<ScrollView>();
            SetUpWind();
            SetUpWind2();
            SetUpWall();
        }
        protected override void prepareEnd()
        {
            ScreenManager.AddScreen(new ScoreScreen("Stage 02 Complete!", player.Score, new TitleScreen()));
        }


        private void SetUpWall()
        {
            PlaneEffect wallEffect = new PlaneEffect(content);
            wallEffect.PlaneTechnique = PlaneTechnique.TexturedNoShading;
            PlanarObject wallSample = new PlanarObject(
                content.Load<Texture2D>("stage02_wall"), wallEffect);
            // Each wall plane is 512 by 512; the repeat counts divide by the texture size, so a
            // 128-pixel texture tiles 4 times across.
            wallSample.Scale = new Vector3(512, 0, 512);
            wallSample.PlaneEffect.RepeatX = wallSample.Scale.X / wallSample.Width;
            wallSample.PlaneEffect.RepeatY = wallSample.Scale.Z / wallSample.Length;
            // Six walls at X 0, 512, up to 2560, all moving at MOVING_SPEED; 2560, the last wall's
            // X, is also passed to ScrollView.
            int num = 6;
            PlanarObject[] walls = new PlanarObject[num];
            float[] speeds = new float[num];
            for (int i = 0; i < num; i++)
            {
                walls[i] = new PlanarObject(wallSample);
                walls[i].Position = new Vector3(512 * i, 0, 0);
                speeds[i] = MOVING_SPEED;
            }
            ScrollView scroll = new ScrollView(
                (num - 1) * 512, walls, speeds);
            scroll.Rotation = new Vector3(MathHelper.Pi / 2, 0, 0);
            scroll.Position = topLeft;
            windsView.Add(scroll);
        }

        private void SetUpWind()
        {
            PlaneEffect windEffect = new PlaneEffect(content);
            windEffect.PlaneTechnique = PlaneTechnique.TexturedNoShading;
            PlanarObject windSample = new PlanarObject(
                content.Load<Texture2D>("stage02_windB"), windEffect);
            windSample.PlaneEffect.RepeatX = 1.0f;
            windSample.PlaneEffect.RepeatY = 1.0f;

            int num = 6;
            PlanarObject[] windB = new PlanarObject[num * 6];
            float[] speeds = new float[num * 6];
            for (int i = 0; i < num * 6; i++)
            {
                windB[i] = new PlanarObject(windSample);
                // Six columns by six rows: column i % 6 sits at X 512 × column and row i / 6 at Y
                // 1 + 2 × row, with Z from -100 to 599; speed is 100 × (1.5 + row), from 150 to
                // 650, so i = 13 gives X 512, Y 5, speed 350. random must exist before
                // prepareEnvironment runs.
                windB[i].Position = new Vector3(3072 / num * (i % num), 1 + i / num * 2, random.Next(700) - 100);
                speeds[i] = MOVING_SPEED * (1.5f + i / num);
            }
            ScrollView scroll = new ScrollView(
                (num - 1) * 512, windB, speeds);
            scroll.Rotation = new Vector3(MathHelper.Pi / 2, 0, 0);
            // Placed one unit off the wall layer's position along Z.
            scroll.Position = topLeft + Vector3.UnitZ;
            windsView.Add(scroll);
        }

        private void SetUpWind2()
        {
            PlaneEffect windEffect = new PlaneEffect(content);
            windEffect.PlaneTechnique = PlaneTechnique.TexturedNoShading;
            PlanarObject windSample = new PlanarObject(
                content.Load<Texture2D>("stage02_WindB2"), windEffect);
            windSample.PlaneEffect.RepeatX = 1.0f;
            windSample.PlaneEffect.RepeatY = 1.0f;

            int num = 6;
            PlanarObject[] windB = new PlanarObject[num * 6];
            float[] speeds = new float[num * 6];
            for (int i = 0; i < num * 6; i++)
            {
                windB[i] = new PlanarObject(windSample);
                // Same grid as SetUpWind without the +1, so these rows sit at even Y 0 to 10,
                // between the first set's odd Y 1 to 11.
                windB[i].Position = new Vector3(3072 / num * (i % num), i / num * 2, random.Next(700) - 100);
                speeds[i] = MOVING_SPEED * (1.5f + i / num);
            }
            ScrollView scroll = new ScrollView(
                (num - 1) * 512, windB, speeds);
            scroll.Rotation = new Vector3(MathHelper.Pi / 2, 0, 0);
            scroll.Position = topLeft + Vector3.UnitZ;
            windsView.Add(scroll);
        }
    }
}
