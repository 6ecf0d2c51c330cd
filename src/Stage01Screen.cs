/*
 * Sets up the first stage: its bounds, tilted camera, background colour and level texture, five
 * sample enemies matched to the level's pixel colours, and four scrolling background layers of
 * wall and wind. The base StageScreen calls prepareSample, prepareEnvironment and prepareEnd. When
 * the stage is cleared, it queues a score screen that leads on to Stage02Screen with the same
 * player.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outer
{
    public class Stage01Screen : StageScreen
    {
        public Stage01Screen(PlayerEntity player)
            : base(player)
        {
            topLeft = new Vector3(-512, 512, -256);
            bottomRight = new Vector3(3072, 0, 256);
            // ViewHeight reads topLeft and bottomRight, so it must follow their assignment; here
            // 512 - 0 gives a camera height of 256.
            cameraPos = new Vector3(268, ViewHeight / 2, 300);
            cameraTarget = new Vector3(300, ViewHeight / 2, 0);
            // An up vector of (1, 1.5, 0), in place of the base UnitY, tilts the view.
            cameraUp = new Vector3(1, 1.5f, 0);

            backColor = new Color(255, 219, 0);

            // Names the texture that LoadLevel reads pixel by pixel to place enemies.
            levelName = "level01";
        }

        protected override void prepareSample()
        {
            // Index order matters: LoadLevel clones slot 0 for white pixels, 1 for red, 2 for
            // green, 3 for blue and 4 for yellow.
            enemiesSample = new EnemyEntity[5];

            enemiesSample[0] = new FalconEnemy(content, new EnemyMovingZigzag(), Vector3.Zero);
            enemiesSample[1] = new GolemEnemy(content, new EnemyMovingForward(), Vector3.Zero);
            enemiesSample[2] = new FalconEnemy(content, new EnemyMovingLoopDown(), Vector3.Zero);
            enemiesSample[3] = new FalconEnemy(content, new EnemyMovingLoopDown(), Vector3.Zero);
            enemiesSample[4] = new PowerUpEntity(content, new EnemyMovingForward(), Vector3.Zero);
        }

        protected override void prepareEnvironment()
        {
            // The base Update and Draw walk windsView in the order it is filled here, so the wall
            // is drawn first and each wind layer after it.
            windsView = new List<ScrollView>();
            SetUpWall();
            SetUpWind();
            SetUpWind2();
            SetUpWindSmall();
        }

        protected override void prepareEnd()
        {
            // The same player object goes on to the next stage, carrying its score and health.
            ScreenManager.AddScreen(new ScoreScreen("Stage 01 Complete!", player.Score, new Stage02Screen(player)));
        }

        void SetUpWall()
        {
            PlaneEffect effect = new PlaneEffect(content);
            effect.PlaneTechnique = PlaneTechnique.TexturedNoShading;

            PlanarObject wall = new PlanarObject(content.Load<Texture2D>("stage01_wall"), effect);
            wall.Scale = new Vector3(512, 0, 512);
            // Tiling follows scale over plane size; if wall.Width were 128, the texture would
            // repeat 4 times across the 512-unit wall.
            wall.PlaneEffect.RepeatX = wall.Scale.X / wall.Width;
            wall.PlaneEffect.RepeatY = wall.Scale.Z / wall.Length;

            int count = 6;
            PlanarObject[] views = new PlanarObject[count];
            float[] speeds = new float[count];

            for (int i = 0; i < count; ++i)
            {
                views[i] = new PlanarObject(wall);
                // The six tiles sit 512 apart at X 0 to 2560, and (count - 1) * 512 passes that
                // same 2560 to the ScrollView.
                views[i].Position = new Vector3(512 * i, 0, 0);
                speeds[i] = MOVING_SPEED;
            }

            ScrollView view = new ScrollView((count - 1) * 512, views, speeds);
            // The wall is rotated π/2 about X, like the action layer, so the layers share its
            // orientation.
            view.Rotation = new Vector3(MathHelper.PiOver2, 0, 0);
            view.Position = topLeft;
            windsView.Add(view);
        }

        void SetUpWind()
        {
            PlaneEffect effect = new PlaneEffect(content);
            effect.PlaneTechnique = PlaneTechnique.TexturedNoShading;

            PlanarObject wind = new PlanarObject(content.Load<Texture2D>("wind3"), effect);
            wind.PlaneEffect.RepeatX = 1;
            wind.PlaneEffect.RepeatY = 1;

            int count = 6;
            PlanarObject[] views = new PlanarObject[count * 6];
            float[] speeds = new float[count * 6];

            for (int i = 0; i < count * 6; ++i)
            {
                views[i] = new PlanarObject(wind);
                // random.Next(3) yields 0 to 2, so each streak is 1, 2 or 3 plane widths long and
                // 1.5 plane lengths deep.
                views[i].Scale = new Vector3(views[i].Width * (1 + 1f * random.Next(3)), 1, views[i].Length * 1.5f);
                // i % count picks the column, 512 apart. The integer i / count picks the row,
                // giving Y values 1, 3 and so on up to 11, and speeds from 150 for row 0 to 650
                // for row 5.
                views[i].Position = new Vector3(3072 / count * (i % count), 1 + i / count * 2, random.Next(700) - 100);
                speeds[i] = MOVING_SPEED * (1.5f + i / count);
            }

            ScrollView view = new ScrollView((count - 1) * 512, views, speeds);
            view.Rotation = new Vector3(MathHelper.PiOver2, 0, 0);
            view.Position = topLeft + Vector3.UnitZ;
            windsView.Add(view);
        }

        void SetUpWind2()
        {
            PlaneEffect effect = new PlaneEffect(content);
            effect.PlaneTechnique = PlaneTechnique.TexturedNoShading;

            PlanarObject wind = new PlanarObject(content.Load<Texture2D>("wind2"), effect);
            wind.PlaneEffect.RepeatX = 1;
            wind.PlaneEffect.RepeatY = 1;

            int count = 6;
            PlanarObject[] views = new PlanarObject[count * 6];
            float[] speeds = new float[count * 6];

            for (int i = 0; i < count * 6; ++i)
            {
                views[i] = new PlanarObject(wind);
                // Widths here are 1, 1.5 or 2 plane widths; rows sit at Y 0 to 10, with Z from 0
                // to 499.
                views[i].Scale = new Vector3(views[i].Width * (1 + 0.5f * random.Next(3)), 1, views[i].Length);
                views[i].Position = new Vector3(3072 / count * (i % count), i / count * 2, random.Next(500));
                speeds[i] = MOVING_SPEED * (1.5f + i / count);
            }

            ScrollView view = new ScrollView((count - 1) * 512, views, speeds);
            view.Rotation = new Vector3(MathHelper.PiOver2, 0, 0);
            view.Position = topLeft + Vector3.UnitZ;
            windsView.Add(view);
        }

        void SetUpWindSmall()
        {
            PlaneEffect effect = new PlaneEffect(content);
            effect.PlaneTechnique = PlaneTechnique.TexturedNoShading;

            PlanarObject wind = new PlanarObject(content.Load<Texture2D>("stage01_windS"), effect);
            wind.PlaneEffect.RepeatX = 1;
            wind.PlaneEffect.RepeatY = 1;

            int count = 6;
            PlanarObject[] views = new PlanarObject[count * 6];
            float[] speeds = new float[count * 6];

            for (int i = 0; i < count * 6; ++i)
            {
                views[i] = new PlanarObject(wind);
                // These streaks span 2 to 5 plane widths, and their rows move faster, from 200 to
                // 700.
                views[i].Scale = new Vector3(views[i].Width * (2 + random.Next(4)), 1, views[i].Length);
                views[i].Position = new Vector3(3072 / count * (i % count), i / count * 2, random.Next(500));
                speeds[i] = MOVING_SPEED * (2 + i / count);
            }

            ScrollView view = new ScrollView((count - 1) * 512, views, speeds);
            view.Rotation = new Vector3(MathHelper.PiOver2, 0, 0);
            // 128 * 2.5 = 320 along Z, further out than the action layer's 128.
            view.Position = topLeft + Vector3.UnitZ * 128 * 2.5f;
            windsView.Add(view);
        }
    }
}
