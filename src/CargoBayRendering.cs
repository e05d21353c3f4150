/*
 * Renders the cargo bay screen. DrawCargoBay paints the scene, a framed 32-row inventory list, a
 * preview of the selected slot and an arrow at that slot's row. DrawUi then adds the command
 * menus, the navigation box and any pop-up buttons. All layout is measured from GameState's screen
 * size and centre, and the data comes from GameState.inventory and cargoChoice.
 */
using Startron.Draw;

namespace Startron
{
	internal class CargoBayRendering
	{
		public static void Draw()
		{
			// The bay goes first so that the menus and the transmission and message buttons drawn
			// by DrawUi land on top of the scene.
			DrawCargoBay();
			DrawUi();
		}

		private static void DrawCargoBay()
		{
			// Draw the scene and the big box around it.
			ImageDrawUtil.DrawScene(Resource.cargoBayScene);
			// offset moves the whole panel up from the screen centre. With offset 16 the outer box
			// spans midScreenY - 16 to midScreenY + 20, and the 32 item rows run from midScreenY -
			// 13 to midScreenY + 18.
			int offset = 16;
			GeneralDrawUtil.DrawBox((short)BoxStyle.blue, GameState.midScreenX - 40, GameState.midScreenY - offset, GameState.midScreenX + 20, GameState.midScreenY + offset + 4);

			// Draw the box and text for the header and the highlighted item.
			GeneralDrawUtil.DrawBox((short)BoxStyle.black, GameState.midScreenX - 39, GameState.midScreenY + 3 - offset, GameState.midScreenX - 21, GameState.midScreenY + 11 - offset);
			// A slot counts as filled only when its item id (column 0) is non-zero and its amount
			// (column 1) is positive. Otherwise the preview box shows the no-cargo text instead of
			// an image.
			if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0)
			{
				// The item id indexes Resource.items directly, so every id that can sit in
				// inventory needs an image entry there.
				ImageDrawUtil.DrawImage(Resource.items[GameState.inventory[GameState.cargoChoice, 0]], GameState.midScreenX - 38, GameState.midScreenY + 4 - offset);
			}
			else
			{
				GeneralDrawUtil.DrawCentreText(GameState.text.GetText("noCargo"), GameState.midScreenX - 30, GameState.midScreenY + 6 - offset);
			}
			GeneralDrawUtil.DrawText(GameState.text.GetText("cargoBay"), GameState.midScreenX - 39, GameState.midScreenY + 1 - offset);

			// Draw items.
			for (int i = 0; i < 32; i++)
			{
				// Brackets are drawn for all 32 rows, so empty slots still show as blank bracketed
				// lines. The loop bound requires inventory to have at least 32 rows.
				GeneralDrawUtil.DrawText("[", GameState.midScreenX - 18, GameState.midScreenY + 3 + i - offset);
				GeneralDrawUtil.DrawText("]", GameState.midScreenX + 18, GameState.midScreenY + 3 + i - offset);
				if (GameState.inventory[i, 0] != 0 && GameState.inventory[i, 1] > 0)
				{
					// A filled slot prints its resource name and count, so an amount of 3 adds "
					// (x3)" after the name.
					GeneralDrawUtil.DrawText(GameState.text.GetResourceName((byte)GameState.inventory[i, 0]) + " (x" + GameState.inventory[i, 1] + ")", GameState.midScreenX - 17, GameState.midScreenY + 3 + i - offset);
				}
			}

			// Draw selection marker.
			GeneralDrawUtil.DrawText("→", GameState.midScreenX - 20, GameState.midScreenY + 3 + GameState.cargoChoice - offset);
		}

		/// <summary>
		/// Draws the left command box, the right navigation box and the transmission, message and
		/// warning buttons over the bay.
		/// </summary>
		private static void DrawUi()
		{
			// Draw the menu box.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 0, GameState.screenHeight - 5, 16, GameState.screenHeight);



			// Beam down text.
			if (GameState.location == (short)Constant.Location.SPACE)
			{
				// The beam-down line needs all of these: the ship is in space, the current entity
				// is a moon, planet, rocks or gas giant, inSystem or inEntity is non-zero, and the
				// selected slot is filled.
				Entity entity = GameUtil.GetCurrentEntity();
				if (entity.type == EntityType.MOON || entity.type == EntityType.PLANET || entity.type == EntityType.ROCKS || entity.type == EntityType.GAS_GIANT)
				{
					if (GameState.inSystem != 0 || GameState.inEntity != 0)
					{
						if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0)
						{
							GeneralDrawUtil.DrawText(GameState.text.GetText("beamDown"), 1, GameState.screenHeight - 4);
						}
					}
				}
			}
			// The music entry appears only on Windows, and its row stays empty elsewhere.
			if (ProgramUtil.isWindows)
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 3, 'm');
			}
			GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

			// Draw the log box.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, GameState.screenWidth - 16, GameState.screenHeight - 8, GameState.screenWidth, GameState.screenHeight);

			// Draw the log box.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, GameState.screenWidth - 16, GameState.screenHeight - 8, GameState.screenWidth, GameState.screenHeight);
			GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 7, '`');

			// Draw the transmission box.
			GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 6, 'r');
			// The navigation list leaves out the cargo bay itself, so the row at screenHeight - 3
			// stays empty here.
			GeneralDrawUtil.DrawText(GameState.text.GetText("bridge"), GameState.screenWidth - 15, GameState.screenHeight - 5, 'b');
			GeneralDrawUtil.DrawText(GameState.text.GetText("overview"), GameState.screenWidth - 15, GameState.screenHeight - 4, 'v');
			GeneralDrawUtil.DrawText(GameState.text.GetText("engineering"), GameState.screenWidth - 15, GameState.screenHeight - 2, 'e');

			// Draw the new transmission box.
			if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
			{
				// Shown only while the latest transmission exists and is unseen. The text switches
				// between the full and blank variants as flashTransmission toggles, which makes it
				// blink.
				GeneralDrawUtil.DrawButton(GameState.flashTransmission ? GameState.text.GetText("incomingTransmission") : GameState.text.GetText("incomingTransmissionBlank"), (short)ColourCore.cursor, GameState.midScreenX - 13, -1, 2, 'r');
			}

			// Draw the message/warning boxes.
			if (GameState.message != null)
			{
				GeneralDrawUtil.DrawButton(GameState.message, (short)ColourCore.good, 18, GameState.screenHeight - 8);
			}
			// Message and warning share one position and the warning is drawn second, so when both
			// are set the warning covers the message.
			if (GameState.warning != null)
			{
				GeneralDrawUtil.DrawButton(GameState.warning, (short)ColourCore.warning, 18, GameState.screenHeight - 8);
			}
		}
	}
}
