using System;
using Xunit;

namespace Startron.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Sets up a 120 by 60 screen and the settings and texts, as Program does
        /// </summary>
        private static void SetUpScreen()
        {
            InitialisationUtil.ResetSettings();
            GameState.screenWidth = 120;
            GameState.screenHeight = 60;
            GameState.midScreenX = 60;
            GameState.midScreenY = 30;
            GameState.wipeColour = 0;
            GeneralDrawUtil.CreateScreen();
        }

        private static ConsoleKeyInfo Key(char character, ConsoleKey key)
        {
            return new ConsoleKeyInfo(character, key, false, false, false);
        }

        [Fact]
        public void KeyActsForOneFrameOnly()
        {
            SetUpScreen();
            Game game = new Game(120, 60);
            Input input = new Input();
            Beeper beeper = new Beeper();
            GameState.mode = 3;
            GameState.menuMode = 2;
            GameState.optionsChoice = 0;
            GameState.keyLock = false;

            // The press reaches the frame after the one it arrives in, and acts there only; a
            // second press in the very next frame is held off by the key lock
            input.keys.Enqueue(Key('\0', ConsoleKey.DownArrow));
            game.Process(input, beeper);
            Assert.Equal(0, GameState.optionsChoice);

            input.keys.Enqueue(Key('\0', ConsoleKey.DownArrow));
            game.Process(input, beeper);
            Assert.Equal(1, GameState.optionsChoice);

            game.Process(input, beeper);
            game.Process(input, beeper);
            Assert.Equal(1, GameState.optionsChoice);
            Assert.False(GameState.keyLock);
        }
    }
}
