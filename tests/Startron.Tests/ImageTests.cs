using System.Collections.Generic;
using Xunit;

namespace Startron.Tests
{
    public class ImageTests
    {
        /// <summary>
        /// Starts a game on a 120 by 60 screen, which loads the resources and builds the arena map.
        /// </summary>
        private static Game NewGame()
        {
            InitialisationUtil.ResetSettings();
            Game game = new Game(120, 60);
            GeneralDrawUtil.CreateScreen();
            return game;
        }

        /// <summary>
        /// Places the camera for the angle as the promenade handler does, then draws a frame.
        /// </summary>
        private static Cell[,] DrawPromenade(Game game, double angle)
        {
            GameState.cam3DAY = angle;
            StationProcessing.Process(new Input(), new Beeper());
            GeneralDrawUtil.ClearScreenBuffer();
            game.Draw();
            return (Cell[,])GeneralDrawUtil.screen.Clone();
        }

        [Fact]
        public void PromenadeTurnsWithTheCamera()
        {
            Game game = NewGame();
            System system = new System("Test", 12, 0, 0, 1);
            system.entities[0] = new Entity("Test Station", 7, 0, 10, 0);
            GameState.systems = new System[] { system };
            GameState.transmissions = new List<Transmission>();
            GameState.inSystem = 0;
            GameState.inEntity = 0;
            GameState.mode = 4;
            GameState.perspective = 5;
            GameState.room = Constant.OUTSIDE;
            GameState.captainsLogOpen = false;
            GameState.transmissionsOpen = false;

            Cell[,] ahead = DrawPromenade(game, 0);
            Cell[,] turned = DrawPromenade(game, 120);

            // Only the rows between the name tab and the door labels count, above the floor: the
            // wall tops and light strips. Stars move with the angle too, so star cells are skipped.
            int drawnCells = 0;
            int changed = 0;
            for (int x = 0; x < 120; x++)
            {
                for (int y = 3; y < 30; y++)
                {
                    if (ahead[x, y].Character == '▀' || ahead[x, y].Character == '▄') drawnCells++;
                    if (ahead[x, y].Character != '.' && turned[x, y].Character != '.'
                        && (ahead[x, y].Character != turned[x, y].Character || ahead[x, y].FrontColour != turned[x, y].FrontColour || ahead[x, y].BackColour != turned[x, y].BackColour))
                    {
                        changed++;
                    }
                }
            }

            Assert.True(drawnCells > 0);
            Assert.True(changed > 0);
        }
    }
}
