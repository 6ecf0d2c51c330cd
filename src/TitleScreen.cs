/*
 * Shows the menu text centred on an 800-pixel width and waits for one of four keys. The chosen
 * screen is built on the spot. With its off time left at zero, this screen leaves the stack in the
 * same update, and the new one is loaded through ScreenManager.AddScreen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Outer
{
    /// <summary>
    /// First screen: lists the keys and opens the screen the player picks.
    /// </summary>
    public class TitleScreen : GameScreen
    {
        private static readonly string[] lines =
        {
            "Enter  Stage 01",
            "B  Boss stage",
            "T  Terrain test",
            "X  Box test"
        };
        ContentManager content;
        SpriteFont font;
        TitleState state;

        public TitleScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // ScreenManager must already be set, which AddScreen does before it calls this.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            base.LoadContent();
            font = content.Load<SpriteFont>("score_font");
            state = TitleState.Working;
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            content.Unload();
        }

        /// <summary>
        /// On the first listed key it exits and adds the chosen screen, once.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (state != TitleState.Working)
                return;

            KeyboardState keyState = Keyboard.GetState();
            GameScreen next = null;
            // Tested in this order, so with several keys held Enter wins, then B, T, X.
            if (keyState.IsKeyDown(Keys.Enter))
                next = new Stage01Screen(null);
            else if (keyState.IsKeyDown(Keys.B))
                next = new BossScreen(null);
            else if (keyState.IsKeyDown(Keys.T))
                next = new TerrainScreen();
            else if (keyState.IsKeyDown(Keys.X))
                next = new BoxScreen();

            if (next != null)
            {
                // Done is set first, so any later update of this instance returns early.
                state = TitleState.Done;
                ExitScreen();
                ScreenManager.AddScreen(next);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            SpriteBatch sprites = ScreenManager.SpriteBatch;
            sprites.Begin();
            for (int i = 0; i < lines.Length; i++)
            {
                sprites.DrawString(font, lines[i], new Vector2((800 - font.MeasureString(lines[i]).X) / 2, 120 + 60 * i), Color.White * TransitionAlpha);
            }
            sprites.End();
        }
    }
}
