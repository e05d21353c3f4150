/*
 * Renders the engineering screen. DrawEngineering paints the scene and a panel listing the
 * installed addons, the damaged systems with a selection arrow, and a petroop gauge with its
 * upgrade and convert options. It also shows what repairing the selected damage would cost. Repair
 * costs are looked up in Constant.REPAIR_MENU, and held amounts are counted from
 * GameState.inventory through InventoryUtil. DrawUi then adds the command menu, the navigation box
 * and the pop-up buttons, listing the cargo bay in place of engineering.
 */
using Startron.Draw;

namespace Startron
{
	internal class EngineeringRendering
	{
		public static void Draw()
		{
			DrawEngineering();
			DrawUi();
		}

		private static void DrawEngineering()
		{
			// Draw the scene and the big box around it.
			ImageDrawUtil.DrawScene(Resource.engineeringScene);
			// The panel is 40 columns wide and runs from midScreenY - 10 to midScreenY + 16. Addon
			// rows start at midScreenY - 5, damage rows at midScreenY + 2, and the petroop block
			// at midScreenY + 7.
			GeneralDrawUtil.DrawBox((short)BoxStyle.blue, GameState.midScreenX - 20, GameState.midScreenY - 10, GameState.midScreenX + 20, GameState.midScreenY + 16);

			// Draw the headers.
			GeneralDrawUtil.DrawText(GameState.text.GetText("engineering"), GameState.midScreenX - 19, GameState.midScreenY - 9);
			GeneralDrawUtil.DrawText(GameState.text.GetText("addons"), GameState.midScreenX - 19, GameState.midScreenY - 7);

			// Draw the addons.
			for (short i = 0; i < GameState.addons.Length; i++)
			{
				GeneralDrawUtil.DrawText("[", GameState.midScreenX - 19, GameState.midScreenY + i - 5);
				GeneralDrawUtil.DrawText("]", GameState.midScreenX + 18, GameState.midScreenY + i - 5);
				// Only the grabber and the wormhole drive have their own labels; any other addon
				// value shows the no-addon text.
				switch (GameState.addons[i])
				{
					case AddonType.GRABBER:
						GeneralDrawUtil.DrawText(GameState.text.GetText("grabberAddon"), GameState.midScreenX - 17, GameState.midScreenY + i - 5);
						break;
					case AddonType.WORMHOLE_DRIVE:
						GeneralDrawUtil.DrawText(GameState.text.GetText("wormHoleAddon"), GameState.midScreenX - 17, GameState.midScreenY + i - 5);
						break;
					default:
						GeneralDrawUtil.DrawText(GameState.text.GetText("noAddon"), GameState.midScreenX - 17, GameState.midScreenY + i - 5);
						break;
				}
			}

			// Draw the damages.
			GeneralDrawUtil.DrawText(GameState.text.GetText("damage"), GameState.midScreenX - 19, GameState.midScreenY);
			// The damage rows use addons.Length as their count, so GameState.damages needs at
			// least as many entries as addons.
			for (short i = 0; i < GameState.addons.Length; i++)
			{
				GeneralDrawUtil.DrawText("[", GameState.midScreenX - 19, GameState.midScreenY + i + 2);
				GeneralDrawUtil.DrawText("]", GameState.midScreenX + 18, GameState.midScreenY + i + 2);

				// Damage entries are Tile values. Cosmos drive, system drive, comms and telepopper
				// have their own text, and every other value reads as no damage.
				switch (GameState.damages[i])
				{
					case Tile.COSMOS_DRIVE:
						GeneralDrawUtil.DrawText(GameState.text.GetText("cosmosDriveDamage"), GameState.midScreenX - 17, GameState.midScreenY + i + 2);
						break;
					case Tile.SYSTEM_DRIVE:
						GeneralDrawUtil.DrawText(GameState.text.GetText("systemDriveDamage"), GameState.midScreenX - 17, GameState.midScreenY + i + 2);
						break;
					case Tile.COMMS:
						GeneralDrawUtil.DrawText(GameState.text.GetText("communicationsDamage"), GameState.midScreenX - 17, GameState.midScreenY + i + 2);
						break;
					case Tile.TELEPOPPER:
						GeneralDrawUtil.DrawText(GameState.text.GetText("telepopperDamage"), GameState.midScreenX - 17, GameState.midScreenY + i + 2);
						break;
					default:
						GeneralDrawUtil.DrawText(GameState.text.GetText("noDamage"), GameState.midScreenX - 17, GameState.midScreenY + i + 2);
						break;
				}
			}
			// The arrow's row follows damageChoice, so damageChoice must stay within the drawn
			// damage rows.
			GeneralDrawUtil.DrawText("→", GameState.midScreenX - 20, GameState.midScreenY + GameState.damageChoice + 2);

			// Draw the petroop header, and the petroop bar.
			GeneralDrawUtil.DrawText(GameState.text.GetText("petroop"), GameState.midScreenX - 19, GameState.midScreenY + 7);
			// The gauge box grows by two columns per unit of maxPetroop. For maxPetroop 10 it
			// spans midScreenX - 19 to midScreenX + 1.
			GeneralDrawUtil.DrawBox((short)BoxStyle.black, GameState.midScreenX - 19, GameState.midScreenY + 9, GameState.midScreenX + GameState.maxPetroop * 2 - 19, GameState.midScreenY + 12);
			// Each petroop unit fills two cells on row midScreenY + 10. For example, petroop 4
			// fills columns midScreenX - 19 through midScreenX - 12.
			for (short i = 0; i < GameState.petroop * 2; i++)
			{
				GeneralDrawUtil.DrawCharacter((short)ColourCore.highlight, (short)ColourCore.darkBlue, '█', GameState.midScreenX + i - 19, GameState.midScreenY + 10);
			}
			// The "current/max" readout sits one column right of the box's right edge, so it moves
			// as maxPetroop grows.
			GeneralDrawUtil.DrawText(GameState.petroop + "/" + GameState.maxPetroop, GameState.midScreenX + GameState.maxPetroop * 2 - 18, GameState.midScreenY + 10);

			// Draw the petroop menues.
			if (GameState.maxPetroop < 15)
			{
				// The upgrade entry is hidden once maxPetroop reaches 15.
				GeneralDrawUtil.DrawText(GameState.text.GetText("upgradePetroop"), GameState.midScreenX - 19, GameState.midScreenY + 13, 'u');
			}
			if (GameState.petroop < GameState.maxPetroop)
			{
				// Conversion is offered only while the gauge is below full.
				GeneralDrawUtil.DrawText(GameState.text.GetText("convertFuel"), GameState.midScreenX - 19, GameState.midScreenY + 14, 'f');
			}

			// Draw the repair cost.
			BuildTemplate template = null;
			// Takes the first repair template whose tile matches the selected damage. If none
			// matches, template stays null and no cost block is drawn.
			foreach (BuildTemplate possibleRepair in Constant.REPAIR_MENU)
			{
				if (possibleRepair.tile == GameState.damages[GameState.damageChoice])
				{
					template = possibleRepair;
					break;
				}
			}
			if (template != null)
			{
				// The cost header is drawn at midScreenY + 6 and the cost lines below it, right of
				// the petroop header and above the fuel box.
				GeneralDrawUtil.DrawText(GameState.text.GetText("repairCost"), GameState.midScreenX - 3, GameState.midScreenY + 6);
				// Each template row holds a resource id and a required amount. A line shows the
				// name with held/required, so 2 held of 5 needed prints " (2/5)".
				for (int i = 0; i < template.resources.GetLength(0); i++)
				{
					GeneralDrawUtil.DrawText(GameState.text.GetResourceName(template.resources[i, 0]) + " (" + InventoryUtil.GetAmount(GameState.inventory, template.resources[i, 0]) + "/" + template.resources[i, 1] + ")", GameState.midScreenX - 3, GameState.midScreenY + 7 + i);
				}
			}
		}

		/// <summary>
		/// Uses the same layout as the other screens' UI, with a repair entry added at the top of
		/// the left box.
		/// </summary>
		private static void DrawUi()
		{
			// Draw the menu box.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 0, GameState.screenHeight - 5, 16, GameState.screenHeight);

			GeneralDrawUtil.DrawText(GameState.text.GetText("repair"), 1, GameState.screenHeight - 4, 'p');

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

			// Draw the new transmission box.
			if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
			{
				// Blinks between the full and blank text while the latest transmission is unseen.
				GeneralDrawUtil.DrawButton(GameState.flashTransmission ? GameState.text.GetText("incomingTransmission") : GameState.text.GetText("incomingTransmissionBlank"), (short)ColourCore.cursor, GameState.midScreenX - 13, -1, 2, 'r');
			}

			// Draw the message/warning boxes.
			if (GameState.message != null)
			{
				GeneralDrawUtil.DrawButton(GameState.message, (short)ColourCore.good, 18, GameState.screenHeight - 8);
			}
			if (GameState.warning != null)
			{
				// The warning is drawn after the message at the same spot, so it covers the
				// message when both are set.
				GeneralDrawUtil.DrawButton(GameState.warning, (short)ColourCore.warning, 18, GameState.screenHeight - 8);
			}
		}
	}
}
