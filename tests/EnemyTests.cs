/*
 * Checks enemies in the running game via GameHost: a clone's path, size and separate health, how
 * level map pixels become enemies, and a power-up touching the player. The zigzag and heart tests
 * call calcPosition directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Outer.Tests
{
    public class EnemyTests
    {
        /// <summary>
        /// Total time stays zero, since EnemyEntity.Update reads only ElapsedGameTime; each call
        /// adds s to livedTime.
        /// </summary>
        static GameTime Seconds(double s)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(s));
        }

        [Fact]
        public void CloneFollowsItsPathAndDiesAfterEnoughHits()
        {
            GameHost.Run(manager =>
            {
                ContentManager content = new ContentManager(manager.Game.Services, "Content");
                EnemyEntity sample = new FalconEnemy(content, new EnemyMovingSin(), Vector3.Zero);
                EnemyEntity enemy = sample.Clone();
                enemy.StartPos = new Vector3(2500, 0, 128);

                // The copy constructor does not copy livedTime, so the clone starts at 0 and
                // reaches 1.5 after these two calls.
                enemy.Update(Seconds(1));
                enemy.Update(Seconds(0.5));
                Assert.Equal(new EnemyMovingSin().calcPosition(1.5f, enemy.StartPos), enemy.Position);
                Assert.Equal(sample.Bouding.Max - sample.Bouding.Min, enemy.Bouding.Max - enemy.Bouding.Min);

                // One hit of 5 must leave it alive and two must kill it, while the sample lives
                // on.
                enemy.GetDamage(enemy.Position, 5);
                Assert.True(enemy.IsAlive);
                enemy.GetDamage(enemy.Position, 5);
                Assert.False(enemy.IsAlive);
                Assert.True(sample.IsAlive);
            });
        }

        [Theory]
        [InlineData("level01", typeof(FalconEnemy), typeof(GolemEnemy), typeof(FalconEnemy), typeof(FalconEnemy))]
        [InlineData("level02", typeof(GolemEnemy), typeof(FalconEnemy), typeof(FalconEnemy), typeof(GolemEnemy))]
        public void LevelMapPixelsSpawnTheirSlotsInColumnOrder(string level, Type white, Type red, Type green, Type blue)
        {
            GameHost.Run(manager =>
            {
                StageScreen stage = level == "level01" ? new Stage01Screen(null) : new Stage02Screen(null);
                manager.AddScreen(stage);
                Texture2D map = GameHost.Field<ContentManager>(stage, "content").Load<Texture2D>(level);
                Color[] pixels = new Color[map.Width * map.Height];
                map.GetData(pixels);
                Dictionary<Color, Type> slots = new Dictionary<Color, Type>
                {
                    { Color.White, white }, { new Color(255, 0, 0), red }, { new Color(0, 255, 0), green },
                    { new Color(0, 0, 255), blue }, { new Color(255, 255, 0), typeof(PowerUpEntity) }
                };

                List<EnemyEntity> enemies = GameHost.Field<List<EnemyEntity>>(stage, "enemies");
                Assert.Equal(pixels.Count(p => slots.ContainsKey(p)), enemies.Count);
                foreach (Type type in slots.Values.Distinct())
                    Assert.Contains(enemies, e => e.GetType() == type);
                foreach (EnemyEntity e in enemies)
                {
                    // Maps a spawn point back to its pixel at 50 units per column and 64 per row:
                    // (2500, 0, 128) reads row 2, column 50.
                    Color pixel = pixels[(int)(e.StartPos.Z / 64) * map.Width + (int)(e.StartPos.X / 50)];
                    Assert.IsType(slots[pixel], e);
                }
                Assert.Equal(enemies.OrderBy(e => e.StartPos.X).ToList(), enemies);
            });
        }

        [Fact]
        public void TouchingAPowerUpGivesTheTwinGunAndCostsNoHealth()
        {
            GameHost.Run(manager =>
            {
                Stage01Screen stage = new Stage01Screen(null);
                manager.AddScreen(stage);
                PlayerEntity player = GameHost.Field<PlayerEntity>(stage, "player");
                EnemyEntity powerUp = GameHost.Field<EnemyEntity[]>(stage, "enemiesSample")[4].Clone();
                powerUp.StartPos = player.Position - new Vector3(32, 0, 0);
                GameHost.Field<List<EnemyEntity>>(stage, "activeEnemy").Add(powerUp);

                // 0.05 s in 1/30 s steps is two updates, at t 0 and about 0.033.
                GameHost.Step(manager, 0.05);

                Assert.IsType<TwinGun>(player.Weapon);
                Assert.Equal(99, player.Health);
                Assert.DoesNotContain(powerUp, GameHost.Field<List<EnemyEntity>>(stage, "activeEnemy"));

                player.Weapon.Update(Seconds(0.3));
                List<BulletEntity> bullets = player.Weapon.Shoot(Vector3.Zero);
                Assert.Equal(2, bullets.Count);
                Assert.Equal(16, Math.Abs(bullets[0].Position.Z - bullets[1].Position.Z));
            });
        }

        [Fact]
        public void Zigzag2RunsStraightLinesBetweenItsTurns()
        {
            IEnemyControl path = new EnemyMovingZigzag2();
            Vector3 start = new Vector3(2500, 0, 200);
            // Wave at each 1.25 s quarter: at 2.5 s the phase is 0.75, so 1 - 4 * |0.75 - 0.5| =
            // 0.
            float[] quarters = { 0, 1, 0, -1, 0 };
            for (int i = 0; i <= 4; i++)
            {
                Vector3 p = path.calcPosition(i * 1.25f, start);
                Assert.Equal(2500 - i * 1.25f * 200, p.X, 3);
                Assert.Equal(200 + 128 * quarters[i], p.Z, 3);
            }
            // Midway up the first rise the phase is 0.375 and the wave 0.5, so Z is 264; at 3.125
            // s the wave is -0.5, so Z is 136.
            Assert.Equal(200 + 64, path.calcPosition(0.625f, start).Z, 3);
            Assert.Equal(200 - 64, path.calcPosition(3.125f, start).Z, 3);
        }

        [Fact]
        public void HeartTracesAClosedSymmetricLoopPerCycle()
        {
            IEnemyControl path = new EnemyMovingHeart();
            Vector3 start = new Vector3(2500, 0, 200);
            // Adds back the drift of 200 per second and subtracts the start, leaving only the
            // heart offset.
            Func<float, Vector3> loop = t => path.calcPosition(t, start) + new Vector3(t * 200, 0, 0) - start;

            Assert.Equal(loop(0), loop(5));
            // At 0 the curve's y is 13 - 5 - 2 - 1 = 5, times 128 / 16 = 8 and negated, giving
            // -40. At 2.5 s the angle is pi and y = -17, so Z = 136 and x = 0.
            Assert.Equal(-40, loop(0).Z, 3);
            Assert.Equal(136, loop(2.5f).Z, 3);
            Assert.Equal(0, loop(2.5f).X, 3);
            // Times 0.9 s either side of the half cycle flip sin but keep cos, which mirrors X and
            // keeps Z.
            Vector3 left = loop(1.6f), right = loop(3.4f);
            Assert.Equal(-left.X, right.X, 3);
            Assert.Equal(left.Z, right.Z, 3);
            // At 1.25 s the angle is pi / 2, so x = 16 and X = 8 * 16 = 128.
            Assert.InRange(loop(1.25f).X, 127.9f, 128.1f);
        }
    }
}
