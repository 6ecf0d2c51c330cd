/*
 * Checks how screens hand control to one another. Each case gets a ScreenManager from
 * GameHost.Run, advances simulated seconds with Step or StepUntil, and reads named fields through
 * GameHost.Field. The cases cover title-key navigation, stage-clear and game-over routes through
 * ScoreScreen, passing the player from Stage01 to Stage02, and the transition states of popups,
 * full screens and exiting screens.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Outer.Tests
{
    public class ScreenFlowTests
    {
        /// <summary>
        /// Each row pairs a title key with the single screen that must be left on the stack once
        /// that key is handled.
        /// </summary>
        [Theory]
        [InlineData(Keys.Enter, typeof(Stage01Screen))]
        [InlineData(Keys.B, typeof(BossScreen))]
        [InlineData(Keys.T, typeof(TerrainScreen))]
        [InlineData(Keys.X, typeof(BoxScreen))]
        public void TitleKeyOpensItsScreenOnce(Keys key, Type screen)
        {
            GameHost.Run(manager =>
            {
                manager.AddScreen(new TitleScreen());
                // The key goes down only after a first step, is held across a half-second step,
                // and ends with Press called with no keys.
                GameHost.Step(manager, 0.1);
                GameHost.Press(key);
                GameHost.Step(manager, 0.5);
                GameHost.Press();

                GameScreen[] screens = manager.GetScreens();
                // Exactly one screen means the title replaced itself rather than stacking, and
                // that holding the key opened one screen, not one per frame.
                Assert.Single(screens);
                Assert.IsType(screen, screens[0]);
                // Drawing one 1/30 s frame checks that the opened screen renders without throwing.
                manager.Draw(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 30.0)));
            });
        }

        [Fact]
        public void Stage01ClearedCountsTheScoreThenHandsThePlayerOnToStage02()
        {
            GameHost.Run(manager =>
            {
                // The player is read back here so the same object can be followed into Stage02
                // later.
                Stage01Screen stage = new Stage01Screen(null);
                manager.AddScreen(stage);
                PlayerEntity player = GameHost.Field<PlayerEntity>(stage, "player");

                // StepUntil returns the first ScoreScreen reached within 120 simulated seconds.
                ScoreScreen score = GameHost.StepUntil<ScoreScreen>(manager, 120);
                Assert.Equal("Stage 01 Complete!", GameHost.Field<string>(score, "title"));
                // Health above zero shows that the stage ended by being cleared, not through the
                // game-over path.
                Assert.True(player.Health > 0);
                GameHost.Step(manager, 1.5);
                // At 1.5 s into the score screen, caculatePos must lie between 0.4 and 0.6.
                Assert.InRange(GameHost.Field<float>(score, "caculatePos"), 0.4f, 0.6f);

                Stage02Screen next = GameHost.StepUntil<Stage02Screen>(manager, 5);
                // Assert.Same demands the identical PlayerEntity object, so health and state carry
                // over into Stage02.
                Assert.Same(player, GameHost.Field<PlayerEntity>(next, "player"));
                GameHost.Step(manager, 2);
                Assert.Single(manager.GetScreens());

                // The handed-on player's death ends Stage 02 too.
                GameHost.Step(manager, 2);
                // Damage equal to the remaining health brings it to zero, and no step is needed
                // before the Game Over screen is on top.
                player.GetDamage(player.Health);
                Assert.Equal("Game Over!", GameHost.Field<string>(manager.GetScreens().Last(), "title"));
            });
        }

        [Fact]
        public void Stage02ClearedShowsItsScoreThenTheTitle()
        {
            GameHost.Run(manager =>
            {
                manager.AddScreen(new Stage02Screen(null));
                ScoreScreen score = GameHost.StepUntil<ScoreScreen>(manager, 120);
                Assert.Equal("Stage 02 Complete!", GameHost.Field<string>(score, "title"));
                // A TitleScreen must follow the score screen within six seconds.
                GameHost.StepUntil<TitleScreen>(manager, 6);
            });
        }

        [Fact]
        public void BossStageEndsWithItsScoreThenStage01()
        {
            GameHost.Run(manager =>
            {
                manager.AddScreen(new BossScreen(null));
                ScoreScreen score = GameHost.StepUntil<ScoreScreen>(manager, 60);
                // The boss route titles its score "Boss Stage" and leads on to Stage01, not to the
                // title.
                Assert.Equal("Boss Stage", GameHost.Field<string>(score, "title"));
                GameHost.StepUntil<Stage01Screen>(manager, 6);
            });
        }

        [Fact]
        public void HealthAtZeroInStage01ShowsGameOverThenTheTitle()
        {
            GameHost.Run(manager =>
            {
                Stage01Screen stage = new Stage01Screen(null);
                manager.AddScreen(stage);
                GameHost.Step(manager, 0.1);
                // No step runs between the damage and the check below, so the Game Over screen
                // must be added as soon as 99 damage is taken.
                GameHost.Field<PlayerEntity>(stage, "player").GetDamage(99);

                // The cast throws if the top screen is anything but a ScoreScreen.
                ScoreScreen score = (ScoreScreen)manager.GetScreens().Last();
                Assert.Equal("Game Over!", GameHost.Field<string>(score, "title"));
                GameHost.StepUntil<TitleScreen>(manager, 6);
            });
        }

        [Fact]
        public void PopupLeavesTheScreenBelowShownAndAFullScreenHidesIt()
        {
            GameHost.Run(manager =>
            {
                TitleScreen below = new TitleScreen();
                manager.AddScreen(below);
                // The ScoreScreen acts as a popup over the title, and after 0.6 s the title below
                // must still be Active.
                manager.AddScreen(new ScoreScreen("popup", 0, new TitleScreen()));
                GameHost.Step(manager, 0.6);
                Assert.Equal(ScreenState.Active, below.ScreenState);

                // A full TerrainScreen on top must push the title down to Hidden.
                manager.AddScreen(new TerrainScreen());
                GameHost.Step(manager, 0.6);
                Assert.Equal(ScreenState.Hidden, below.ScreenState);
            });
        }

        [Fact]
        public void ExitingScreenTransitionsOffBeforeItIsRemoved()
        {
            GameHost.Run(manager =>
            {
                TerrainScreen screen = new TerrainScreen();
                manager.AddScreen(screen);
                // After 1.2 s the transition on has finished, so TransitionAlpha is exactly 1.
                GameHost.Step(manager, 1.2);
                Assert.Equal(1f, screen.TransitionAlpha);

                screen.ExitScreen();
                // At 0.5 s after ExitScreen the screen is still listed in TransitionOff. It must
                // be gone by 1.1 s, so the off-transition lasts between those times.
                GameHost.Step(manager, 0.5);
                Assert.Equal(ScreenState.TransitionOff, screen.ScreenState);
                Assert.Contains(screen, manager.GetScreens());
                GameHost.Step(manager, 0.6);
                Assert.DoesNotContain(screen, manager.GetScreens());
            });
        }
    }
}
