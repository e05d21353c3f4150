using System.Collections.Generic;
using Xunit;

namespace Startron.Tests
{
    public class ViewJobsTests
    {
        /// <summary>
        /// A game on a 120 by 60 screen, in the overview of a system holding a station (0) and a
        /// moon (1), the ship at the station
        /// </summary>
        private static Game SetUpGame()
        {
            InitialisationUtil.ResetSettings();
            Game game = new Game(120, 60);
            GeneralDrawUtil.CreateScreen();
            GameUtil.ResetPlayer();

            System system = new System("Testa", 1, 0, 0, 2);
            system.entities[0] = new Entity("Dockyard", Constant.ENTITY_STATION, 0, 30, 0);
            system.entities[1] = new Entity("Moonie", Constant.ENTITY_MOON, 0, 60, 90);
            CosmosGenerator.GeneratePlanetMap(system.entities[0], false, false);
            CosmosGenerator.GeneratePlanetMap(system.entities[1], false, false);
            GameState.systems = new[] { system };
            GameState.systemCount = 1;
            GameState.inSystem = 0;
            GameState.inEntity = GameState.targetEntity = 0;
            GameState.mode = 4;
            GameState.location = 1;
            GameState.perspective = 0;
            GameState.transitionCinematics = false;
            GameState.transitionStage = 0;
            GameState.keyLock = false;
            GameState.captainsLogOpen = false;
            GameState.transmissionsOpen = false;
            GameState.transmissions = new List<Transmission>();
            GameState.message = null;
            GameState.warning = null;
            return game;
        }

        /// <summary>
        /// One frame: the key is processed, then the screen is drawn
        /// </summary>
        private static void Frame(Game game, Input input)
        {
            GameState.keyLock = false;
            game.Process(input, new Beeper());
            GeneralDrawUtil.ClearScreenBuffer();
            game.Draw();
        }

        private static string Screen()
        {
            char[] text = new char[121 * 60];
            for (int y = 0; y < 60; y++)
            {
                for (int x = 0; x < 120; x++)
                {
                    text[y * 121 + x] = GeneralDrawUtil.screen[x, y].Character;
                }
                text[y * 121 + 120] = '\n';
            }
            return new string(text);
        }

        [Fact]
        public void Scratch()
        {
            Game game = SetUpGame();
            GameState.chits = 10000;
            GameState.perspective = 5;
            foreach (byte room in new byte[] { 4, 8, 7, 6, 3, 1, 0, 5 })
            {
                GameState.room = room;
                GameState.menuChoice = 0;
                GameState.currentMenu = room == 8 ? Constant.PIRATE_MENU : room == 6 ? Constant.SCRAP_MENU : room == 3 ? Constant.PARTS_MENU : room == 1 ? Constant.BAR_MENU : null;
                Frame(game, new Input());
                Frame(game, new Input { downKey = true });
                Frame(game, new Input { enterKey = true });
                Frame(game, new Input());
                global::System.Console.WriteLine("ROOM " + room + " chits " + GameState.chits + " warn " + GameState.warning + " addons " + string.Join(",", GameState.addons));
                global::System.Console.WriteLine(Screen());
            }
            GameState.perspective = 1;
            GameState.damages[0] = Tile.COMMS;
            Frame(game, new Input());
            global::System.Console.WriteLine(Screen());
        }
    }
}
