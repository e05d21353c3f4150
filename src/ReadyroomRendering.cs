/*
 * Renders the ready room. Draw paints the space backdrop for the current system and entity, then
 * DrawReadyroom lays sixteen shelf spots over the room scene, then DrawUi adds the menus and
 * pop-ups. Spot i stands for collectible id 240 + i. Spots 0 to 7 sit on the row at y 19 and spots
 * 8 to 15 on the row at y 10, ten columns apart. The first loop draws owned items and the blinking
 * cursor, and the second picks the caption for the spot being looked at.
 */
using Startron.Draw;

namespace Startron
{
	internal class ReadyroomRendering
	{
		public static void Draw()
		{
			SpaceDrawUtil.DrawBackdrop(GameUtil.GetCurrentSystem(), GameUtil.GetCurrentEntity());
			DrawReadyroom();
			DrawUi();
		}

		private static void DrawReadyroom()
		{
			// Set by the first loop and read by the second, so the two loops must run in this
			// order.
			bool hasCollectible = false;

			// Draw the scene and the big box around it.
			ImageDrawUtil.DrawScene(Resource.readyroomScene);

			for (byte i = 0; i < 16; i++)
			{
				// The cursor is drawn only on flash frames, so it blinks. It sits one row above
				// and five columns right of the spot's image; spot 10, for example, puts it at x
				// 65, y 9.
				if (GameState.lookingAtCollectible == i && GameState.flash)
				{
					if (i >= 8)
					{
						GeneralDrawUtil.DrawCharacter((short)ColourCore.cursor, '▼', 45 + ((i - 8) * 10), 9);
					}
					else
					{
						GeneralDrawUtil.DrawCharacter((short)ColourCore.cursor, '▼', 45 + (i * 10), 18);
					}
				}

				// Ids 240 to 255 are checked against GameState.collectibles, and 240 + i fits in a
				// byte for all sixteen spots.
				if (AttributeUtil.Contains(GameState.collectibles, (byte)(240 + i)))
				{
					hasCollectible = true;

					if (i >= 8)
					{
						ImageDrawUtil.DrawImage(Resource.items[240 + i], 40 + ((i - 8) * 10), 10);
					}
					else
					{
						ImageDrawUtil.DrawImage(Resource.items[240 + i], 40 + (i * 10), 19);
					}

					if (GameState.lookingAtCollectible == i)
					{
						// The name of an owned collectible under the cursor appears in a button at
						// a fixed point above the shelves.
						GeneralDrawUtil.DrawButton(GameState.text.GetTileName((byte)(240 + i)), (short)ColourCore.cursor, 40, 4);
					}
				}
			}

			for (byte i = 0; i < 16; i++)
			{
				if (hasCollectible)
				{
					// Once any collectible is owned, an empty spot under the cursor gets the
					// no-collectible caption.
					if (!AttributeUtil.Contains(GameState.collectibles, (byte)(240 + i)) && GameState.lookingAtCollectible == i)
					{
						GeneralDrawUtil.DrawButton(GameState.text.GetText("noCollectible"), (short)ColourCore.cursor, 40, 4);
					}
				}
				else
				{
					// With nothing owned, spots 2, 8 and 14 (where i % 6 == 2) show cobwebs and
					// the rest count as dust. Spot 2 lands at x 60 on the y 19 row, and spots 8
					// and 14 at x 40 and 100 on the y 10 row.
					if (i % 6 == 2)
					{
						if (i >= 8)
						{
							ImageDrawUtil.DrawImage(Resource.cobweb, 40 + ((i - 8) * 10), 10);
						}
						else
						{
							ImageDrawUtil.DrawImage(Resource.cobweb, 40 + (i * 10), 19);
						}
					}
					if (GameState.lookingAtCollectible == i)
					{
						GeneralDrawUtil.DrawButton(GameState.text.GetText(i % 6 == 2 ? "cobweb" : "dust"), (short)ColourCore.cursor, 40, 4);
					}
				}
			}
		}

		/// <summary>
		/// The left box is one row shorter than on the other screens because it holds only music
		/// and quit. A shelf-select hint box sits beside it.
		/// </summary>
		private static void DrawUi()
		{
			// Draw the menu box.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 0, GameState.screenHeight - 4, 16, GameState.screenHeight);
			if (ProgramUtil.isWindows)
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 3, 'm');
			}
			GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

			// Draw the log box.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, GameState.screenWidth - 16, GameState.screenHeight - 8, GameState.screenWidth, GameState.screenHeight);
			GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 7, '`');

			// Draw the transmission box.
			GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 6, 'r');
			GeneralDrawUtil.DrawText(GameState.text.GetText("bridge"), GameState.screenWidth - 15, GameState.screenHeight - 5, 'b');
			GeneralDrawUtil.DrawText(GameState.text.GetText("overview"), GameState.screenWidth - 15, GameState.screenHeight - 4, 'v');
			GeneralDrawUtil.DrawText(GameState.text.GetText("cargoBay"), GameState.screenWidth - 15, GameState.screenHeight - 3, 'c');
			GeneralDrawUtil.DrawText(GameState.text.GetText("engineering"), GameState.screenWidth - 15, GameState.screenHeight - 2, 'e');

			// Draw the shelf select box.
			GeneralDrawUtil.DrawBox((short)BoxStyle.blue, 18, GameState.screenHeight - 3, 34, GameState.screenHeight);
			GeneralDrawUtil.DrawText(GameState.text.GetText("shelfSelect"), 19, GameState.screenHeight - 2);

			// Draw the new transmission box.
			if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
			{
				GeneralDrawUtil.DrawButton(GameState.flashTransmission ? GameState.text.GetText("incomingTransmission") : GameState.text.GetText("incomingTransmissionBlank"), (short)ColourCore.cursor, GameState.midScreenX - 13, -1, 2, 'r');
			}

			// Draw the message/warning boxes.
			if (GameState.message != null)
			{
				GeneralDrawUtil.DrawButton(GameState.message, (short)ColourCore.good, 18, GameState.screenHeight - 8);
			}
			if (GameState.warning != null)
			{
				// Drawn after the message at the same spot, so the warning covers the message when
				// both are set.
				GeneralDrawUtil.DrawButton(GameState.warning, (short)ColourCore.warning, 18, GameState.screenHeight - 8);
			}
		}
	}
}
