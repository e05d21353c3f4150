/*
 * Draws only the overlay for the overview screen: the bottom-right navigation box with its log,
 * transmission, bridge, overview, cargo bay and engineering entries, plus the unseen-transmission
 * button and the message and warning buttons. Unlike the other screens here, it draws no scene and
 * no left command box.
 */
using Startron.Draw;

namespace Startron
{
	internal class OverviewRendering
	{
		public static void Draw()
		{
			// Draw the log box.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, GameState.screenWidth - 16, GameState.screenHeight - 8, GameState.screenWidth, GameState.screenHeight);

			// Draw the log box.
			GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 7, '`');

			// Draw the transmission box.
			GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 6, 'r');
			GeneralDrawUtil.DrawText(GameState.text.GetText("bridge"), GameState.screenWidth - 15, GameState.screenHeight - 5, 'b');
			GeneralDrawUtil.DrawText(GameState.text.GetText("overview"), GameState.screenWidth - 15, GameState.screenHeight - 4, 'v');
			GeneralDrawUtil.DrawText(GameState.text.GetText("cargoBay"), GameState.screenWidth - 15, GameState.screenHeight - 3, 'c');
			GeneralDrawUtil.DrawText(GameState.text.GetText("engineering"), GameState.screenWidth - 15, GameState.screenHeight - 2, 'e');

			// Draw the new transmission box.
			if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
			{
				// Shown only while the latest transmission is unseen, alternating between the full
				// and blank text with flashTransmission so it blinks.
				GeneralDrawUtil.DrawButton(GameState.flashTransmission ? GameState.text.GetText("incomingTransmission") : GameState.text.GetText("incomingTransmissionBlank"), (short)ColourCore.cursor, GameState.midScreenX - 13, -1, 2, 'r');
			}

			// Draw the message/warning boxes.
			if (GameState.message != null)
			{
				GeneralDrawUtil.DrawButton(GameState.message, (short)ColourCore.good, 18, GameState.screenHeight - 8);
			}
			if (GameState.warning != null)
			{
				// Drawn after the message at the same position, so a warning hides a message when
				// both are set.
				GeneralDrawUtil.DrawButton(GameState.warning, (short)ColourCore.warning, 18, GameState.screenHeight - 8);
			}
		}
	}
}
