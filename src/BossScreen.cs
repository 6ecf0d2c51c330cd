/*
 * Runs one side-scrolling stage. LoadContent builds the camera, the player, two particle engines
 * and an action layer, then fills a queue of waiting enemies through LoadLevel. Each Update
 * advances a travelled distance at MOVING_SPEED and moves every waiting enemy whose StartPos.X has
 * been passed into the active list and the layer. It then tests active enemies against player
 * bullets and against the player. When both lists are empty, the stage calls prepareEnd once and
 * marks itself done. prepareSample, prepareEnvironment and prepareEnd are virtual hooks for
 * subclasses, and the windsView list from prepareEnvironment is updated and drawn every frame
 * before the action layer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace Outer
{
    public class BossScreen : GameScreen
    {
        /// <summary>
        /// World units the stage travels per second; at 100, an enemy with StartPos.X 256 is
        /// released after about 2.56 seconds of play.
        /// </summary>
        protected const float MOVING_SPEED = 100.0f;
        private StageState state;
        protected Random random;
        protected ContentManager content;
        protected string levelName;
        protected Color backColor;
        ParticleEngine particleEngine;
        ParticleEngine sparkEngine;
        SpriteFont score_font;
        PerspectiveCamera camera;
        protected Vector3 cameraPos;
        protected Vector3 cameraTarget;
        protected Vector3 cameraUp;
        /// <summary>
        /// topLeft and bottomRight bound the play volume; with the constructor's values ViewHeight
        /// is 512, ViewWidth 3584 and ViewLength 512.
        /// </summary>
        protected Vector3 topLeft;
        protected Vector3 bottomRight;
        protected EnemyEntity[] enemiesSample;
        PlanarObject bulletSample;
        /// <summary>
        /// Travelled distance, reset to 0 in LoadContent and compared with each waiting enemy's
        /// StartPos.X to decide when it enters.
        /// </summary>
        float distance;
        protected PlayerEntity player;
        /// <summary>
        /// enemies holds enemies not yet released and activeEnemy those in play; release removes an
        /// enemy from the first list, so it is never in both.
        /// </summary>
        List<EnemyEntity> enemies;
        List<EnemyEntity> activeEnemy;
        List<BulletEntity> bullets;
        /// <summary>
        /// Parent node for the player, its bullets, both particle engines and released enemies, all
        /// drawn through its single Draw call.
        /// </summary>
        EmptyObject actionLayer;
        protected List<ScrollView> windsView;
        public float ViewHeight
        {
            get { return topLeft.Y - bottomRight.Y; }
        }
        public float ViewWidth
        {
            get { return bottomRight.X - topLeft.X; }
        }
        public float ViewLength
        {
            get { return bottomRight.Z - topLeft.Z; }
        }
        public BossScreen(PlayerEntity player)
        {
            TransitionOnTime = TimeSpan.FromSeconds(3.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
            this.player = player;
            topLeft = new Vector3(-512.0f, 512.0f, -256.0f);
            bottomRight = new Vector3(3072.0f, 0.0f, 256.0f);
            // ViewHeight reads topLeft and bottomRight, so they are set first; the camera sits at
            // height 256, halfway up the view.
            cameraPos = new Vector3(236, ViewHeight / 2, 256);
            cameraTarget = new Vector3(300, ViewHeight / 2, 0);
            cameraUp = Vector3.UnitY;
            backColor = new Color(0, 29, 6);
            levelName = "level07";
        }
        public override void LoadContent()
        {
            if (content == null)
        	{
                content = new ContentManager(ScreenManager.Game.Services, "Content"); 
        	}
            base.LoadContent();
            state = StageState.Playing;
            random = new Random();
            score_font = content.Load<SpriteFont>("score_font");
            camera = new PerspectiveCamera();
            // 90 degree field of view for an 800 by 480 screen, with near and far planes at 1 and
            // 5000.
            camera.Init(cameraPos, cameraTarget, cameraUp,
                MathHelper.ToRadians(90), 800.0f / 480.0f, 1.0f, 5000.0f);
            distance = 0;
            bulletSample = new PlanarObject(
                content.Load<Texture2D>("fireball4"),
                new PlaneEffect(content));
            // Loads through content, so it must follow the ContentManager creation above.
            prepareSample();
            actionLayer = new EmptyObject();
            actionLayer.Rotation = new Vector3(MathHelper.PiOver2, 0.0f, 0.0f);
            // A quarter turn about X, placed at (-512, 512, -128).
            actionLayer.Position = topLeft + Vector3.UnitZ * 128;
            // A player handed in from an earlier screen is reused with its state; otherwise a new
            // one starts 512 units along X and one unit down.
            if (player == null)
            {
                player = new PlayerEntity(content);
                player.Position += Vector3.UnitX * 512 - Vector3.UnitY ;
            }
            actionLayer.addChild(player);
            actionLayer.addChild(player.BulletControl);
            particleEngine = new ParticleEngine(content,
                content.Load<Texture2D>("fireball2"), 100);
            sparkEngine = new ParticleEngine(content,
                content.Load<Texture2D>("spark"), 100);
            actionLayer.addChild(particleEngine);
            actionLayer.addChild(sparkEngine);
            bullets = new List<BulletEntity>();
            enemies = new List<EnemyEntity>();
            activeEnemy = new List<EnemyEntity>();
            // LoadLevel adds to enemies, so the lists must exist first; prepareEnvironment must
            // run before any Update or Draw because both iterate windsView.
            LoadLevel();
            prepareEnvironment();
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
            // Releases everything loaded through this screen's own ContentManager.
            content.Unload();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (ScreenState == ScreenState.TransitionOn)
            {
                // Pulls the camera in during the opening transition: the factor 3 - 2 × alpha is 3
                // at alpha 0, giving (708, 768, 768), and 1 at alpha 1, giving cameraPos (236,
                // 256, 256); it overrides arrow-key moves while the transition lasts.
                camera.Position = (3.0f - TransitionAlpha * 2.0f)  * cameraPos;
            }
            KeyboardState keyState = Keyboard.GetState();
            // Arrow keys nudge the camera 10 units per frame, not scaled by elapsed time.
            if (keyState.IsKeyDown(Keys.Left))
            {
                camera.Position -= Vector3.UnitX * 10.0f;
            }
            if (keyState.IsKeyDown(Keys.Right))
            {
                camera.Position += Vector3.UnitX * 10.0f;
            }
            if (keyState.IsKeyDown(Keys.Up))
            {
                camera.Position += Vector3.UnitZ * 10.0f;
            }
            if (keyState.IsKeyDown(Keys.Down))
            {
                camera.Position -= Vector3.UnitZ * 10.0f;
            }
            // Bullets past X 1536 are destroyed; iterating a copy keeps the loop valid if the
            // player's bullet list changes during it.
            List<BulletEntity> duplicatedBullets = new List<BulletEntity>(player.ShootedBullet);
            foreach (BulletEntity bullet in duplicatedBullets)
            {
                if (bullet.Position.X > 1536.0f)
                {
                    player.DestroyBullet(bullet);
                }
            }

            List<EnemyEntity> duplicatedEnemies = new List<EnemyEntity>(enemies);
            foreach (EnemyEntity enemy in duplicatedEnemies)
            {
                // The loop stops at the first enemy not yet reached, so enemies must be kept in
                // ascending StartPos.X order; an enemy listed after a later-starting one waits for
                // it.
                if (enemy.StartPos.X < distance)
                {
                    // On release the original StartPos.X is dropped and every enemy starts at X
                    // 2500.
                    enemy.StartPos = new Vector3(2500, enemy.StartPos.Y, enemy.StartPos.Z);
                    activeEnemy.Add(enemy);
                    actionLayer.addChild(enemy);
                    enemies.Remove(enemy);
                }
                else
                {
                    break;
                }
            }
            duplicatedEnemies = new List<EnemyEntity>(activeEnemy);
            foreach (EnemyEntity enemy in duplicatedEnemies)
            {
                enemy.Update(gameTime);
                // Enemies that move past X 0 leave play without scoring.
                if (enemy.Position.X < 0)
                {
                    activeEnemy.Remove(enemy);
                    actionLayer.removeChild(enemy);
                }
                duplicatedBullets = new List<BulletEntity>(player.ShootedBullet);
                foreach (BulletEntity bullet in duplicatedBullets)
                {
                    // The break below lets at most one bullet hit an enemy per frame, and that
                    // bullet is destroyed whether or not the hit kills.
                    if (enemy.Bouding.Intersects(bullet.Bouding))
                    {
                        enemy.GetDamage(bullet.Position, bullet.Power);
                        if (!enemy.IsAlive)
                        {
                            activeEnemy.Remove(enemy);
                            actionLayer.removeChild(enemy);
                            particleEngine.Emit(gameTime, enemy.Position, 1000, 8, 4);
                            // Each kill adds 2 to the score.
                            player.Score += 2;
                        }
                        else
                        {
                            sparkEngine.Emit(gameTime, enemy.Position, 500, 8, 8);
                        }
                        player.DestroyBullet(bullet);
                        break;
                    }
                }
                duplicatedBullets.Clear();
                // Only enemies still alive after bullet hits can hurt the player; when GetDamage
                // returns true, the enemy is removed with a spark burst.
                if (enemy.IsAlive && enemy.Bouding.Intersects(player.Bouding))
                {
                    if (player.GetDamage(enemy.Power))
                    {
                        sparkEngine.Emit(gameTime, enemy.Position, 500, 8, 8);
                        activeEnemy.Remove(enemy);
                        actionLayer.removeChild(enemy);
                    }
                }
            }
            player.Update(gameTime);
            camera.Update(gameTime);
            // Advances by MOVING_SPEED times elapsed seconds, e.g. 100 × 0.02 = 2 units for a 20
            // ms frame.
            distance += (float)(MOVING_SPEED * gameTime.ElapsedGameTime.TotalSeconds);
            foreach (ScrollView wind in windsView)
            {
                wind.Update(gameTime);
            }
            // Checking state first makes prepareEnd run once; without it, a new ScoreScreen would
            // be added on every frame after the stage empties.
            if (state == StageState.Playing)
            {
                if (activeEnemy.Count == 0 && enemies.Count == 0)
                {
                    prepareEnd();
                    state = StageState.Done;
                }
            }
            particleEngine.Update(gameTime);
            sparkEngine.Update(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            ScreenManager.GraphicsDevice.Clear(backColor);
            ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullNone;
            // Alpha blending is set for the 3D layers and switched back to opaque once they are
            // drawn.
            ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            foreach (ScrollView wind in windsView)
            {
                wind.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);
            }
            actionLayer.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);
            ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
            SpriteBatch sprites = ScreenManager.SpriteBatch;
            sprites.Begin();
            // Health is drawn at the top left as a black copy, with a white copy 4 pixels right
            // and down drawn over it.
            sprites.DrawString(score_font, player.Health.ToString(), 
                new Vector2(8, 0), Color.Black);
            sprites.DrawString(score_font, player.Health.ToString(),
                new Vector2(8 + 4, 0 + 4), Color.White);
            // Score is right-aligned to an 800-pixel-wide screen: for a string 40 pixels wide, the
            // black copy starts at X 744, Y 4 and the white one at X 740, Y 0.
            sprites.DrawString(score_font, player.Score.ToString(),
                new Vector2(800 - score_font.MeasureString(player.Score.ToString()).X - 16, 0 + 4),
                Color.Black);
            sprites.DrawString(score_font, player.Score.ToString(),
                new Vector2(800 - score_font.MeasureString(player.Score.ToString()).X-4 - 16, 0),
                Color.White);
            sprites.End();
        }
        protected void LoadLevel()
        {
            
            // The only enemy of this stage, released once distance passes 256.
            EnemyEntity enemy = new PhoenixEnemy(content,
                new EnemyMovingForward(), Vector3.Zero);
            enemy.StartPos = new Vector3(256, 0, 0);
            enemies.Add(enemy);
        }
        protected virtual void prepareSample()
        {
            // Two sample enemies are created here; subclasses override this with their own set.
            enemiesSample = new EnemyEntity[2];
            enemiesSample[0] = new FalconEnemy(content,
                new EnemyMovingZigzag(), Vector3.Zero);
            enemiesSample[1] = new FalconEnemy(content,
                new EnemyMovingZigzag(), Vector3.Zero);
        }
        protected virtual void prepareEnvironment()
        {
            // This stage has no scrolling layers; the list is left empty but non-null because
            // Update and Draw iterate it.
            windsView = new List<ScrollView>();
        }
        protected virtual void prepareEnd()
        {
            // Shows the score as a popup, which then opens a new Stage01Screen with the same
            // PlayerEntity.
            ScreenManager.AddScreen(new ScoreScreen("Boss Stage", player.Score, 
                new Stage01Screen(player)));
        }
    }
}
