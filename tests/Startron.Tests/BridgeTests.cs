using System.Collections.Generic;
using Xunit;
using static Startron.Tests.ScreenText;

namespace Startron.Tests
{
    public class BridgeTests
    {
        /// <summary>
        /// A 120 by 60 screen on the bridge, at action stations, facing a worm in a one-entity system
        /// </summary>
        private static void SetUpBridge()
        {
            InitialisationUtil.ResetSettings();
            GameState.screenWidth = 120;
            GameState.screenHeight = 60;
            GameState.midScreenX = 60;
            GameState.midScreenY = 30;
            GameState.drawOffsetX = 60;
            GameState.drawOffsetY = 30;
            GameState.wipeColour = 0;
            GeneralDrawUtil.CreateScreen();

            System system = new System("Testa", 12, 0, 0, 1);
            system.entities[0] = new Entity("Wiggles", Constant.ENTITY_WORM, 0, 10, 0);
            GameState.systems = new[] { system };
            GameState.inSystem = 0;
            GameState.inEntity = 0;
            GameState.location = 1;
            GameState.perspective = 4;
            GameState.transmissions = new List<Transmission>();
            GameState.leftBridgeChat = new string[6];
            GameState.lastLeftBridgeChatIndex = 0;
            GameState.keyLock = false;
            GameState.captainsLogOpen = false;
            GameState.actionStations = true;
            GameState.destructionSystemOn = false;
            GameState.destructionCode = 0;
            GameState.destructionCountdown = 0;
            GameState.message = null;
            GameState.warning = null;
        }

        /// <summary>
        /// One frame: the keys set in input are processed, then the screen is drawn
        /// </summary>
        private static void Frame(Input input)
        {
            BridgeProcessing.Process(input, new Beeper());
            GeneralDrawUtil.ClearScreenBuffer();
            BridgeRendering.Draw();
        }

        [Fact]
        public void ScanShowsItsReportInTheBridgeChat()
        {
            SetUpBridge();
            Frame(new Input { nKey = true });

            // The newest chat line is the last of the six, on row 7
            string report = GameState.text.GetText("scanWorm");
            Assert.StartsWith(report.Substring(0, global::System.Math.Min(report.Length, 80)), Row(7).Substring(1));
            Assert.Contains("Wiggles", Row(3));
        }

        [Fact]
        public void SelfDestructPanelReplacesTheCommandsAndMarksTheCode()
        {
            SetUpBridge();
            string hail = "h " + GameState.text.GetText("hail");
            Frame(new Input());
            Assert.Contains(hail, Row(56));

            Frame(new Input { dKey = true });
            Assert.True(GameState.destructionSystemOn);
            Assert.DoesNotContain(hail, Row(56));
            Assert.Contains(GameState.text.GetText("selfDestruct"), Row(56));

            // The code is D E A D: after the first D it is marked entered and E is next
            Frame(new Input { dKey = true });
            Assert.Equal('D', GeneralDrawUtil.screen[20, 57].Character);
            Assert.Equal(4, GeneralDrawUtil.screen[20, 57].FrontColour);
            Assert.Equal('E', GeneralDrawUtil.screen[22, 57].Character);
            Assert.Equal(14, GeneralDrawUtil.screen[22, 57].FrontColour);

            // Cancelling brings the commands back
            Frame(new Input { bKey = true });
            Assert.False(GameState.destructionSystemOn);
            Assert.Contains(hail, Row(56));
        }
    }
}
