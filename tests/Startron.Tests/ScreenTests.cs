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
        public void CaptainsLogDrawsBoxAndText()
        {
            SetUpScreen();
            GameState.captainsLog = new string[16];
            GameState.captainsLog[2] = "hello";
            GameState.captainsLogLine = 0;
            GameState.typedString = "abc";
            GameState.flash = true;

            CaptainsLogRendering.Draw();

            Cell[,] screen = GeneralDrawUtil.screen;
            // The box (1,10)-(51,30) ends one cell short of its end coordinates, and is filled
            Assert.Equal('┌', screen[1, 10].Character);
            Assert.Equal('┘', screen[50, 29].Character);
            Assert.Equal('│', screen[50, 20].Character);
            Assert.Equal(' ', screen[30, 20].Character);
            Assert.Equal(8, screen[30, 20].BackColour);
            Assert.Equal(0, screen[51, 20].BackColour);
            Assert.Equal(0, screen[30, 30].BackColour);

            // Text keeps the box's background; the line being typed and the cursor after it
            Assert.Equal("hello", new string(new[] { screen[2, 15].Character, screen[3, 15].Character, screen[4, 15].Character, screen[5, 15].Character, screen[6, 15].Character }));
            Assert.Equal(8, screen[2, 15].BackColour);
            Assert.Equal(15, screen[2, 15].FrontColour);
            Assert.Equal('a', screen[2, 13].Character);
            Assert.Equal('▌', screen[5, 13].Character);
        }

        [Fact]
        public void SplashClipsAtBothEdges()
        {
            SetUpScreen();
            string credits = GameState.text.GetText("credits1");

            foreach (short xpos in new short[] { 3, 117 })
            {
                GeneralDrawUtil.ClearScreenBuffer();
                GameState.creditsSplashPosition2 = xpos;
                SplashRendering.Draw();

                // The box runs from xpos - 7 to xpos + 7 on rows 28 to 31, cut at the screen edge
                Cell[,] screen = GeneralDrawUtil.screen;
                for (int x = Math.Max(0, xpos - 6); x < Math.Min(120, xpos + 7); x++)
                {
                    Assert.Equal('─', screen[x, 28].Character);
                    Assert.Equal(9, screen[x, 28].BackColour);
                }
                Assert.Equal(xpos < 60 ? '┐' : '┌', screen[xpos < 60 ? xpos + 7 : xpos - 7, 28].Character);
                Assert.Equal(0, screen[xpos < 60 ? xpos + 8 : xpos - 8, 28].BackColour);

                for (int i = 0; i < credits.Length; i++)
                {
                    int x = xpos - credits.Length / 2 + i;
                    if (x >= 0 && x < 120)
                    {
                        Assert.Equal(credits[i], screen[x, 29].Character);
                    }
                }
            }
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

        [Fact]
        public void TypingInTheLogIsNoCommand()
        {
            SetUpScreen();
            Input input = new Input();
            GameState.captainsLogOpen = true;
            GameState.typedString = null;

            input.keys.Enqueue(Key('h', ConsoleKey.H));
            input.keys.Enqueue(Key('q', ConsoleKey.Q));
            input.keys.Enqueue(Key('\b', ConsoleKey.Backspace));
            input.keys.Enqueue(Key('i', ConsoleKey.I));
            input.keys.Enqueue(Key('\0', ConsoleKey.UpArrow));
            input.Reset();

            Assert.Equal("hi", GameState.typedString);
            Assert.False(input.qKey);
            Assert.False(input.backSpaceKey);
            Assert.True(input.upKey);

            // Closed, the same key is a command again
            GameState.captainsLogOpen = false;
            input.keys.Enqueue(Key('q', ConsoleKey.Q));
            input.Reset();
            Assert.True(input.qKey);
            Assert.Equal("hi", GameState.typedString);
        }
    }
}
