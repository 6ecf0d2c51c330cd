/*
 * Runs one playable stage. LoadContent creates the camera, the sample enemies and the rotated
 * action layer holding the player, bullets and two particle engines. It then turns the level
 * texture into a queue of enemies and builds the scrolling background. Each Update advances a
 * scroll distance, moves queued enemies whose start X has been passed into play, updates them,
 * resolves bullet hits and player contact, and ends the stage once no enemies remain. Subclasses
 * set bounds, camera and level name in their constructor and override prepareSample,
 * prepareEnvironment and prepareEnd.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Outer
{
    public class StageScreen : GameScreen
    {
        /// <summary>
        /// Scroll speed in units per second; distance grows at this rate, so an enemy with
        /// StartPos.X 500 enters play after 5 seconds.
        /// </summary>
        protected const float MOVING_SPEED = 100f;
        /// <summary>
        /// Leaving Playing stops prepareEnd and the game-over screen from being queued more than
        /// once.
        /// </summary>
        StageState state;

        /// <summary>
        /// With the default bounds these give a height of 512, a width of 3584 and a length of 512.
        /// </summary>
        public float ViewHeight { get { return topLeft.Y - bottomRight.Y; } }
        public float ViewWidth { get { return bottomRight.X - topLeft.X; } }
        public float ViewLength { get { return bottomRight.Z - topLeft.Z; } }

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
        protected Vector3 topLeft;
        protected Vector3 bottomRight;

        SoundEffect hit_sound;
        Song theme_song;
        protected EnemyEntity[] enemiesSample;
        float distance;
        protected PlayerEntity player;

        /// <summary>
        /// Enemies not yet in play. LoadLevel adds them column by column, so StartPos.X never
        /// decreases along the list, and Update's early break relies on that.
        /// </summary>
        List<EnemyEntity> enemies;
        /// <summary>
        /// Enemies in play, each also a child of actionLayer.
        /// </summary>
        List<EnemyEntity> activeEnemy;
        List<BulletEntity> bullets;
        EmptyObject actionLayer;
        protected List<ScrollView> windsView;

        public StageScreen(PlayerEntity player)
        {
            TransitionOnTime = TimeSpan.FromSeconds(3.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);

            this.player = player;
            topLeft = new Vector3(-512, 512, -256);
            bottomRight = new Vector3(3072, 0, 256);
            // ViewHeight depends on topLeft and bottomRight, so they are set first.
            cameraPos = new Vector3(236, ViewHeight / 2, 256);
            cameraTarget = new Vector3(300, ViewHeight / 2, 0);

            cameraUp = Vector3.UnitY;

            backColor = new Color(253, 29, 6);

            levelName = "level07";
        }

        public override void LoadContent()
        {
            // The ContentManager is made once and kept if LoadContent runs again; UnloadContent
            // frees everything it loaded.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            base.LoadContent();

            state = StageState.Playing;
            random = new Random();
            score_font = content.Load<SpriteFont>("score_font");

            camera = new PerspectiveCamera();
            // A 90-degree field of view, an 800/480 aspect ratio matching the 800-pixel width the
            // score layout assumes, a near plane of 1 and a far plane of 5000.
            camera.Init(cameraPos, cameraTarget, cameraUp, MathHelper.ToRadians(90), 800f / 480, 1, 5000);
            distance = 0;

            // prepareSample uses content and must run before LoadLevel, which clones from
            // enemiesSample.
            prepareSample();
            actionLayer = new EmptyObject();
            actionLayer.Rotation = new Vector3(MathHelper.PiOver2, 0, 0);
            actionLayer.Position = topLeft + Vector3.UnitZ * 128;

            // A player handed over from a previous stage keeps its state; only a fresh player is
            // moved 512 along X and 1 down.
            if (player == null)
            {
                player = new PlayerEntity(content);
                player.Position += Vector3.UnitX * 512 - Vector3.UnitY;
            }
            player.onDieEvent += new EventHandler(player_onDieEvent);

            actionLayer.addChild(player);
            actionLayer.addChild(player.BulletControl);

            particleEngine = new ParticleEngine(content, content.Load<Texture2D>("fireball2"), 100);
            sparkEngine = new ParticleEngine(content, content.Load<Texture2D>("spark"), 100);

            actionLayer.addChild(particleEngine);
            actionLayer.addChild(sparkEngine);

            bullets = new List<BulletEntity>();
            enemies = new List<EnemyEntity>();
            activeEnemy = new List<EnemyEntity>();

            // LoadLevel fills the enemies list created just above.
            LoadLevel();

            prepareEnvironment();

            hit_sound = content.Load<SoundEffect>("hit_sound");
            theme_song = content.Load<Song>("theme_song");

            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(theme_song);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (ScreenState == ScreenState.TransitionOn)
            {
                // With TransitionAlpha 0 the camera sits at 3 × cameraPos, and at 1 it reaches
                // cameraPos, so the view closes in as the screen appears.
                camera.Position = (3 - 2 * TransitionAlpha) * cameraPos;
            }

            KeyboardState keyState = Keyboard.GetState();
            // Copies are iterated so the loops are unaffected by changes made to the source lists
            // inside them.
            List<BulletEntity> pb = new List<BulletEntity>(player.ShootedBullet);

            foreach (BulletEntity b in pb)
            {
                // Player bullets past X 1536 are discarded.
                if (b.Position.X > 1536)
                    player.DestroyBullet(b);
            }

            List<EnemyEntity> enemyCopy = new List<EnemyEntity>(enemies);

            foreach (EnemyEntity e in enemyCopy)
            {
                // Because the queue is sorted by start X, the first enemy not yet reached ends the
                // scan; with distance 300, an enemy at 250 enters while one at 350 waits.
                if (e.StartPos.X >= distance)
                    break;

                // Every activated enemy restarts at X 2500, keeping its level Y and Z.
                e.StartPos = new Vector3(2500, e.StartPos.Y, e.StartPos.Z);
                activeEnemy.Add(e);
                actionLayer.addChild(e);
                enemies.Remove(e);
            }

            enemyCopy = new List<EnemyEntity>(activeEnemy);

            foreach (EnemyEntity e in enemyCopy)
            {
                e.Update(gameTime);

                if (e.Position.X < 0)
                {
                    activeEnemy.Remove(e);
                    actionLayer.removeChild(e);
                }

                pb = new List<BulletEntity>(player.ShootedBullet);

                // The break limits each enemy to one bullet hit per frame.
                foreach (BulletEntity b in pb)
                {
                    if (e.Bouding.Intersects(b.Bouding))
                    {
                        e.GetDamage(b.Position, b.Power);
                        hit_sound.Play(0.25f, 0, 0);
                        // A kill scores 2 and emits from the fireball engine; a hit the enemy
                        // survives only throws sparks.
                        if (!e.IsAlive)
                        {
                            activeEnemy.Remove(e);
                            actionLayer.removeChild(e);
                            particleEngine.Emit(gameTime, e.Position, 1000, 8, 4);
                            player.Score += 2;
                        }
                        else
                        {
                            sparkEngine.Emit(gameTime, e.Position, 500, 8, 8);
                        }
                        player.DestroyBullet(b);
                        break;
                    }
                }
                pb.Clear();

                // Contact counts only for a living enemy and only when player.GetDamage returns
                // true; the enemy then leaves play and hands over any ExtraWeapon it carries.
                if (e.IsAlive && e.Bouding.Intersects(player.Bouding) && player.GetDamage(e.Power))
                {
                    sparkEngine.Emit(gameTime, e.Position, 500, 8, 8);
                    activeEnemy.Remove(e);
                    actionLayer.removeChild(e);
                    if (e.ExtraWeapon != null)
                        player.Weapon = e.ExtraWeapon;
                }
            }

            player.Update(gameTime);

            camera.Update(gameTime);

            // distance grows after this frame's activation check, so newly reached enemies enter
            // on the next frame.
            distance += MOVING_SPEED * (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (ScrollView v in windsView)
                v.Update(gameTime);

            // The stage ends once nothing is queued or in play, and only while it is still
            // Playing.
            if (state == StageState.Playing && activeEnemy.Count == 0 && enemies.Count == 0)
            {
                prepareEnd();
                state = StageState.Done;
            }

            particleEngine.Update(gameTime);
            sparkEngine.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            ScreenManager.GraphicsDevice.Clear(backColor);

            // With no culling, planes show from either side; alpha blending lets textures with
            // transparency overlap.
            ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            // Background layers are drawn before the action layer.
            foreach (ScrollView v in windsView)
                v.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);
            
            actionLayer.Draw(gameTime, ScreenManager.GraphicsDevice, Matrix.Identity, camera);

            ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;

            SpriteBatch sb = ScreenManager.SpriteBatch;
            sb.Begin();
            // Each number is drawn twice, black and then white offset by 4 pixels, as a shadowed
            // label. Health sits at the top left, and the score is right-aligned 16 pixels from x
            // 800.
            sb.DrawString(score_font, player.Health.ToString(), new Vector2( 8, 0), Color.Black);
            sb.DrawString(score_font, player.Health.ToString(), new Vector2(12, 4), Color.White);
            sb.DrawString(score_font, player.Score.ToString(), new Vector2(800 - score_font.MeasureString(player.Score.ToString()).X - 16, 4), Color.Black);
            sb.DrawString(score_font, player.Score.ToString(), new Vector2(800 - score_font.MeasureString(player.Score.ToString()).X - 4 - 16, 0), Color.White);
            sb.End();
        }

        /// <summary>
        /// Each pixel of the level texture that exactly matches one of five colours adds a clone of
        /// that slot's sample, placed at X = column × 50 and Z = row × 64. For example, a red pixel
        /// at column 10, row 3 gives StartPos (500, 0, 192). Columns are the outer loop, which
        /// keeps the queue sorted by X.
        /// </summary>
        protected void LoadLevel()
        {
            Texture2D helperTexture = content.Load<Texture2D>(levelName);

            Color[] colorArray = new Color[helperTexture.Width * helperTexture.Height];
            helperTexture.GetData<Color>(colorArray);

            for (int i = 0; i < helperTexture.Width; ++i)
                for (int j = 0; j < helperTexture.Height; ++j)
                {
                    // GetData fills the array row by row, hence row × Width + column.
                    Color color = colorArray[j * helperTexture.Width + i];

                    if (color.Equals(Color.White))
                    {
                        EnemyEntity enemy = enemiesSample[0].Clone();
                        enemy.StartPos = new Vector3(i * 50, 0, j * 64);
                        enemies.Add(enemy);
                    }
                    else if (color.Equals(Color.Red))
                    {
                        EnemyEntity enemy = enemiesSample[1].Clone();
                        enemy.StartPos = new Vector3(i * 50, 0, j * 64);
                        enemies.Add(enemy);
                    }
                    else if (color.Equals(new Color(0, 255, 0)))
                    {
                        EnemyEntity enemy = enemiesSample[2].Clone();
                        enemy.StartPos = new Vector3(i * 50, 0, j * 64);
                        enemies.Add(enemy);
                    }
                    else if (color.Equals(new Color(0, 0, 255)))
                    {
                        EnemyEntity enemy = enemiesSample[3].Clone();
                        enemy.StartPos = new Vector3(i * 50, 0, j * 64);
                        enemies.Add(enemy);
                    }
                    else if (color.Equals(new Color(255, 255, 0)))
                    {
                        EnemyEntity enemy = enemiesSample[4].Clone();
                        enemy.StartPos = new Vector3(i * 50, 0, j * 64);
                        enemies.Add(enemy);
                    }
                }
        }

        /// <summary>
        /// The default samples are two zigzag FalconEnemy entries, for white and red pixels.
        /// </summary>
        protected virtual void prepareSample()
        {
            enemiesSample = new EnemyEntity[2];

            enemiesSample[0] = new FalconEnemy(content, new EnemyMovingZigzag(), Vector3.Zero);
            enemiesSample[1] = new FalconEnemy(content, new EnemyMovingZigzag(), Vector3.Zero);
        }

        /// <summary>
        /// Update and Draw iterate windsView, so any override must create the list.
        /// </summary>
        protected virtual void prepareEnvironment() 
        {
            windsView = new List<ScrollView>();
        }

        protected virtual void prepareEnd() 
        {
            // The default ending loops back to Stage01Screen with the same player.
            ScreenManager.AddScreen(new ScoreScreen("Stage Complete", player.Score, new Stage01Screen(player)));
        }

        void player_onDieEvent(object sender, EventArgs e)
        {
            // Game over is queued only while Playing and with health at or below zero; switching
            // to Done also blocks prepareEnd.
            if (state == StageState.Playing && player.Health <= 0)
            {
                state = StageState.Done;
                ScreenManager.AddScreen(new ScoreScreen("Game Over!", player.Score, new TitleScreen()));
            }
        }
    }
}
