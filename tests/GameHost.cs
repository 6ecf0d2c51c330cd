using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Outer;

namespace Outer.Tests
{
    /// <summary>
    /// One Game1 for all tests, on a thread of its own: MonoGame's OpenGL calls must come from
    /// the thread that made the device.
    /// </summary>
    public static class GameHost
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static Game1 game;

        static GameHost()
        {
            Thread thread = new Thread(() =>
            {
                game = new Game1();
                game.RunOneFrame();
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs the test body on the game's thread with a new ScreenManager, and rethrows what
        /// it throws.
        /// </summary>
        public static void Run(Action<ScreenManager> test)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        Press();
                        test(new ScreenManager(game, game.GraphicsDevice));
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        /// <summary>
        /// Sets the keys that Keyboard.GetState reports as held.
        /// </summary>
        public static void Press(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>
        /// Updates the screens for the given seconds of game time, in steps of 1/30 s.
        /// </summary>
        public static void Step(ScreenManager manager, double seconds)
        {
            TimeSpan step = TimeSpan.FromSeconds(1 / 30.0);
            for (double t = 0; t < seconds; t += step.TotalSeconds)
                manager.Update(new GameTime(TimeSpan.FromSeconds(t), step));
        }

        /// <summary>
        /// Steps until the top screen is of type T, at most the given seconds.
        /// </summary>
        public static T StepUntil<T>(ScreenManager manager, double seconds) where T : GameScreen
        {
            for (double t = 0; t < seconds; t += 0.5)
            {
                GameScreen[] screens = manager.GetScreens();
                if (screens[screens.Length - 1] is T top)
                    return top;
                Step(manager, 0.5);
            }
            throw new TimeoutException("no " + typeof(T).Name + " within " + seconds + " s");
        }

        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(name);
        }
    }
}
