/*
 * A popup that counts a score up from zero over three seconds, waits one more second, then exits
 * every screen and adds the next one. Update steps through the states CACULATE, COOLDOWN and DONE,
 * and Draw reads caculatePos to show the partial score under a centred title.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Outer
{
    public class ScoreScreen : GameScreen
    {
        /// <summary>
        /// How long the score count-up takes, in seconds.
        /// </summary>
        private const float CACULATE_TIME = 3.0f;
        /// <summary>
        /// Length of the pause after the count-up, in seconds.
        /// </summary>
        private const float COOL_TIME = 1.0f;
        /// <summary>
        /// Progress from 0 to 1 through the count-up and through the pause.
        /// </summary>
        private float caculatePos = 0.0f;
        private float coolPos = 0.0f;
        ScoreState state;
        ContentManager content;
        int score;
        string title;
        GameScreen nextScreen;
        SpriteFont font;
        protected ScoreScreen()
            : base()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
            IsPopup = true;
        }

        public ScoreScreen(string title, int score, GameScreen screen)
            : this()
        {
            this.score = score;
            this.nextScreen = screen;
            state = ScoreState.CACULATE;
            this.title = title;
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            base.LoadContent();
            font = content.Load<SpriteFont>("score_font");
        }

        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            content.Unload();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (state == ScoreState.CACULATE)
            {
                // Each second adds one third, so caculatePos reaches 1 after three seconds;
                // clamping it to 1 makes the final display equal the score.
                caculatePos += (float)gameTime.ElapsedGameTime.TotalSeconds / CACULATE_TIME;
                if (caculatePos >= 1.0f)
                {
                    state = ScoreState.COOLDOWN;
                    caculatePos = 1.0f;
                }
            }
            else if (state == ScoreState.COOLDOWN)
            {
                coolPos += (float)gameTime.ElapsedGameTime.TotalSeconds / COOL_TIME;
                if (coolPos >= 1.0f)
                {
                    // Every screen exits, this one included, before nextScreen is added; moving to
                    // DONE keeps this from repeating on later frames.
                    GameScreen[] screens = ScreenManager.GetScreens();
                    foreach (GameScreen screen in screens)
                    {
                        screen.ExitScreen();
                    }
                    ScreenManager.AddScreen(nextScreen);
                    state = ScoreState.DONE;
                }
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            SpriteBatch sprites = ScreenManager.SpriteBatch;
            sprites.Begin();
            // Truncated partial score: with 250 points and caculatePos 0.5 it shows 125.
            int s = (int)(score * caculatePos);
            sprites.DrawString(font, s.ToString(),
                new Vector2((800 - font.MeasureString(s.ToString()).X) / 2, 200), Color.Black);
            sprites.DrawString(font, title,
                new Vector2((800 - font.MeasureString(title).X) / 2, 100), Color.Black);
            sprites.End();
        }
    }
}
