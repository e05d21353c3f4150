/*
 * Runs the rock-blaster game one frame at a time through RockBlasterProcessing's static fields.
 * Each test calls StartGame, puts rocks and bullets straight into its arrays, calls Process with
 * one input, and then reads the score, the rocks, the mode and the stored high score.
 */
using Startron.RockBlaster;
using Xunit;

namespace Startron.Tests
{
    public class RockBlasterTests
    {
        /// <summary> Starts a game on a 120 by 60 screen with no new rock due </summary>
        private static void StartGame()
        {
            GameState.midScreenX = 60;
            GameState.midScreenY = 30;
            GameState.captainsLogOpen = false;
            RockBlasterProcessing.Start();
            // Set after Start, so any value Start gives it is replaced.
            RockBlasterProcessing.spawnTicks = 100;
        }

        [Fact]
        public void ShotRockScoresAndSplits()
        {
            StartGame();
            RockBlasterProcessing.AddRock(60, 20, 4, 0);
            RockBlasterProcessing.bulletActive[0] = true;
            RockBlasterProcessing.bulletX[0] = 60;
            // The bullet at 60,22 is two rows below the rock's centre at 60,20, inside its radius
            // of 4.
            RockBlasterProcessing.bulletY[0] = 22;

            // Under the open captain's log the game waits
            GameState.captainsLogOpen = true;
            // With the log open, Process must return before it moves the ship or the bullet, so
            // shipX stays 60 despite the left key.
            RockBlasterProcessing.Process(new Input { leftKey = true });
            Assert.Equal(60, RockBlasterProcessing.shipX);
            Assert.True(RockBlasterProcessing.bulletActive[0]);

            GameState.captainsLogOpen = false;
            RockBlasterProcessing.Process(new Input());

            Assert.Equal(10, RockBlasterProcessing.score);
            Assert.False(RockBlasterProcessing.bulletActive[0]);
            // Every active rock is counted: the radius-4 rock must be gone and exactly two rocks
            // of radius 2 must be left.
            int halves = 0;
            for (int i = 0; i < RockBlasterProcessing.MAX_ROCKS; i++)
            {
                if (RockBlasterProcessing.rockActive[i])
                {
                    Assert.Equal(2, RockBlasterProcessing.rockRadius[i]);
                    halves++;
                }
            }
            Assert.Equal(2, halves);
        }

        [Fact]
        public void GameEndRaisesHighScore()
        {
            StartGame();
            GameState.rockBlasterHighScore = 30;
            RockBlasterProcessing.score = 50;
            // A rock about to reach the ship
            RockBlasterProcessing.AddRock(RockBlasterProcessing.shipX, RockBlasterProcessing.ShipY() - 1, 2, 0);

            RockBlasterProcessing.Process(new Input());

            // Mode 0 after the collision means the game ended, and the score of 50 beat the stored
            // 30 and replaced it.
            Assert.Equal(0, RockBlasterProcessing.mode);
            Assert.Equal(50, GameState.rockBlasterHighScore);

            // Leaving ends a game too, and a lower score keeps the high score
            StartGame();
            // StartGame leaves the high score alone, so the 50 from the first game is still stored
            // when this game ends.
            RockBlasterProcessing.score = 20;
            RockBlasterProcessing.Process(new Input { lKey = true });

            Assert.Equal(0, RockBlasterProcessing.mode);
            Assert.Equal(50, GameState.rockBlasterHighScore);
        }
    }
}
