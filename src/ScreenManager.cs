using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outer
{
    /// <summary>
    /// Holds the stack of screens, updates them top first and draws them bottom first.
    /// </summary>
    public class ScreenManager
    {
        private Game game;
        private GraphicsDevice graphicsDevice;
        private SpriteBatch spriteBatch;
        private List<GameScreen> screens = new List<GameScreen>();

        public Game Game { get { return game; } }
        public GraphicsDevice GraphicsDevice { get { return graphicsDevice; } }
        /// <summary>
        /// One SpriteBatch shared by every screen.
        /// </summary>
        public SpriteBatch SpriteBatch { get { return spriteBatch; } }

        public ScreenManager(Game game, GraphicsDevice graphicsDevice)
        {
            this.game = game;
            this.graphicsDevice = graphicsDevice;
            spriteBatch = new SpriteBatch(graphicsDevice);
        }

        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;
            screen.LoadContent();
            screens.Add(screen);
        }

        /// <summary>
        /// Takes the screen off the stack without unloading it: a stage's player, loaded through
        /// that stage's ContentManager, goes on into the next stage.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            screens.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Updates a copy of the stack top first, since screens add and exit screens while they
        /// update.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            List<GameScreen> screensToUpdate = new List<GameScreen>(screens);
            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            for (int i = screensToUpdate.Count - 1; i >= 0; i--)
            {
                GameScreen screen = screensToUpdate[i];
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    otherScreenHasFocus = true;
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        public void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }
    }
}
