using System;
using Microsoft.Xna.Framework;

namespace Outer
{
    /// <summary>
    /// One screen of the ScreenManager's stack. It transitions on, stays active, and transitions
    /// off when it exits or a non-popup screen covers it.
    /// </summary>
    public abstract class GameScreen
    {
        private TimeSpan transitionOnTime = TimeSpan.Zero;
        private TimeSpan transitionOffTime = TimeSpan.Zero;
        /// <summary>
        /// Runs from 1 (fully off) to 0 (fully on).
        /// </summary>
        private float transitionPosition = 1;
        private ScreenState screenState = ScreenState.TransitionOn;
        private bool isPopup;
        private bool isExiting;
        private ScreenManager screenManager;

        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }
        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }
        /// <summary>
        /// 0 when the screen is fully off, 1 when it is fully on.
        /// </summary>
        public float TransitionAlpha
        {
            get { return 1f - transitionPosition; }
        }
        public ScreenState ScreenState
        {
            get { return screenState; }
        }
        /// <summary>
        /// A popup is drawn over the screens below it and does not make them transition off.
        /// </summary>
        public bool IsPopup
        {
            get { return isPopup; }
            protected set { isPopup = value; }
        }
        public bool IsExiting
        {
            get { return isExiting; }
        }
        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }

        public virtual void LoadContent() { }

        public virtual void UnloadContent() { }

        /// <summary>
        /// Moves the transition along: an exiting screen transitions off and is then removed, a
        /// covered one transitions off to Hidden, any other transitions on to Active.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (isExiting)
            {
                screenState = ScreenState.TransitionOff;
                if (!updateTransition(gameTime, transitionOffTime, 1))
                    screenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
            {
                screenState = updateTransition(gameTime, transitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            }
            else
            {
                screenState = updateTransition(gameTime, transitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
            }
        }

        /// <summary>
        /// Returns false once the position has reached the end it moves toward.
        /// </summary>
        private bool updateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = 1;
            if (time > TimeSpan.Zero)
                delta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            transitionPosition += delta * direction;
            if ((direction < 0 && transitionPosition <= 0) || (direction > 0 && transitionPosition >= 1))
            {
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Removes the screen at once when it has no off transition, else lets it transition off
        /// first.
        /// </summary>
        public void ExitScreen()
        {
            if (transitionOffTime == TimeSpan.Zero)
                screenManager.RemoveScreen(this);
            else
                isExiting = true;
        }
    }
}
