using System;
using Startron.Draw;

namespace Startron
{
	/// <summary>
	/// Draws the bridge over the whole screen: space with the entity in view at the draw offset, the
	/// bridge chat and the ship's status at the top, and the commands, or the self-destruct panel,
	/// at the bottom.
	/// </summary>
	internal class BridgeRendering
	{
		private const string DESTRUCTION_CODE = "DEAD";

		public static void Draw()
		{
			System inSystem = GameUtil.GetCurrentSystem();
			Entity entity = GameUtil.GetCurrentEntity();

			SpaceDrawUtil.DrawBackdrop(inSystem, entity);
			if (entity != null)
			{
				DrawEntity(inSystem, entity, GameState.drawOffsetX, GameState.drawOffsetY);
			}
			if (GameState.drawRamLines)
			{
				// Streaks from the corners of the view in toward the rammed entity.
				GeneralDrawUtil.DrawLine(15, 0, 10, GameState.drawOffsetX - 12, GameState.drawOffsetY - 5);
				GeneralDrawUtil.DrawLine(15, GameState.screenWidth - 1, 10, GameState.drawOffsetX + 12, GameState.drawOffsetY - 5);
				GeneralDrawUtil.DrawLine(15, 0, GameState.screenHeight - 9, GameState.drawOffsetX - 12, GameState.drawOffsetY + 5);
				GeneralDrawUtil.DrawLine(15, GameState.screenWidth - 1, GameState.screenHeight - 9, GameState.drawOffsetX + 12, GameState.drawOffsetY + 5);
			}
			DrawStatus(inSystem, entity);
			DrawCommands();
			DrawUi();
		}

		/// <summary>
		/// Draws the entity as the system map does, larger; bodies are shaded only in a lit system.
		/// </summary>
		private static void DrawEntity(System inSystem, Entity entity, int x, int y)
		{
			bool lit = inSystem.type != 1 && inSystem.type != 7 && inSystem.type != 3;
			switch (entity.type)
			{
				case Constant.ENTITY_MOON:
					if (lit)
					{
						SpaceDrawUtil.DrawSphere(7, 8, x, y, 7, entity.angle);
					}
					else
					{
						SpaceDrawUtil.DrawFilledCircle(8, x, y, 7);
					}
					break;
				case Constant.ENTITY_PLANET:
					if (lit)
					{
						SpaceDrawUtil.DrawSphere(9, 1, x, y, 10, entity.angle);
						switch (entity.subType)
						{
							default:
								SpaceDrawUtil.DrawSphere(12, 4, x, y, 9, entity.angle);
								break;
							case 1:
								SpaceDrawUtil.DrawSphere(14, 6, x, y, 9, entity.angle);
								break;
							case 2:
								SpaceDrawUtil.DrawSphere(13, 5, x, y, 9, entity.angle);
								break;
							case 3:
								SpaceDrawUtil.DrawSphere(7, 8, x, y, 9, entity.angle);
								break;
							case 4:
								SpaceDrawUtil.DrawEgg(7, 14, x, y, 9, entity.angle);
								break;
						}
					}
					else
					{
						SpaceDrawUtil.DrawFilledCircle(1, x, y, 10);
						SpaceDrawUtil.DrawFilledCircle(4, x, y, 9);
					}
					break;
				case Constant.ENTITY_GAS_GIANT:
					if (lit)
					{
						SpaceDrawUtil.DrawSphere(10, 2, x, y, 11, entity.angle);
					}
					else
					{
						SpaceDrawUtil.DrawFilledCircle(2, x, y, 11);
					}
					SpaceDrawUtil.DrawCircle(15, GameState.wipeColour, x, y, 19, '≡');
					break;
				case Constant.ENTITY_SHIP:
					SpaceDrawUtil.DrawEgg(15, 8, x, y, 6, entity.angle);
					break;
				case Constant.ENTITY_WORM:
					// The worm of the system map at twice the size, its segments bobbing with
					// wormAngle.
					SpaceDrawUtil.DrawSphere(12, 4, x - 12, y, 6, entity.angle);
					for (int i = 1; i <= 4; i++)
					{
						SpaceDrawUtil.DrawSphere(12, 4, x - 12 + i * 6, (int)(y + Math.Sin((GameState.wormAngle + i * 30) * Constant.ANGLE_TO_RADIAN) * 2 + 0.5), 4, entity.angle);
					}
					break;
				case Constant.ENTITY_WHALE:
					// The whale of the system map at twice the size, its ☼ flashing.
					SpaceDrawUtil.DrawSphere(8, 5, x - 12, y, 4, entity.angle);
					SpaceDrawUtil.DrawSphere(8, 9, x - 6, (int)(y + Math.Sin((GameState.wormHoleAngle + 10) * Constant.ANGLE_TO_RADIAN) * 2 + 0.5), 6, entity.angle);
					SpaceDrawUtil.DrawSphere(8, 5, x, (int)(y + Math.Sin((GameState.wormHoleAngle + 20) * Constant.ANGLE_TO_RADIAN) * 2 + 0.5), 6, entity.angle);
					GeneralDrawUtil.DrawCharacter(GameState.flash ? (short)3 : (short)9, '☼', x - 6, (int)(y + Math.Sin((GameState.wormHoleAngle + 20) * Constant.ANGLE_TO_RADIAN) * 2 + 0.5));
					SpaceDrawUtil.DrawSphere(8, 9, x + 6, (int)(y + Math.Sin((GameState.wormHoleAngle + 30) * Constant.ANGLE_TO_RADIAN) * 2 + 0.5), 4, entity.angle);
					SpaceDrawUtil.DrawSphere(8, 5, x + 12, (int)(y + Math.Sin((GameState.wormHoleAngle + 40) * Constant.ANGLE_TO_RADIAN) * 2 + 0.5), 4, entity.angle);
					break;
				default:
					char symbol;
					Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out symbol);
					GeneralDrawUtil.DrawCharacter(15, symbol, x, y);
					break;
			}
		}

		/// <summary>
		/// The bridge chat, oldest line first, and beside it what is in view, shields, action
		/// stations, petroop and chits.
		/// </summary>
		private static void DrawStatus(System inSystem, Entity entity)
		{
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 0, 1, GameState.screenWidth - 30, 9);
			// The newest line is at lastLeftBridgeChatIndex, so the oldest is the one after it.
			for (int i = 0; i < GameState.leftBridgeChat.Length; i++)
			{
				GeneralDrawUtil.DrawText(GameState.leftBridgeChat[(GameState.lastLeftBridgeChatIndex + 1 + i) % GameState.leftBridgeChat.Length], 1, 2 + i);
			}

			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, GameState.screenWidth - 30, 1, GameState.screenWidth, 9);
			int x = GameState.screenWidth - 29;
			GeneralDrawUtil.DrawText(GameState.text.GetText("bridge"), x, 2);
			if (entity != null)
			{
				GeneralDrawUtil.DrawText(entity.name, x, 3);
			}
			else
			{
				switch (inSystem.type)
				{
					case 7:
						GeneralDrawUtil.DrawText(inSystem.name + " " + GameState.text.GetText("nebula"), x, 3);
						break;
					case Constant.SYSTEM_WORMHOLE:
						GeneralDrawUtil.DrawText(inSystem.name + " " + GameState.text.GetText("wormHole"), x, 3);
						break;
					default:
						GeneralDrawUtil.DrawText(inSystem.name + " " + GameState.text.GetText("system"), x, 3);
						break;
				}
			}
			GeneralDrawUtil.DrawText(GameState.text.GetText("shields") + ": " + GameState.text.GetText(GameState.shields ? "on" : "off"), x, 4);
			GeneralDrawUtil.DrawText(GameState.text.GetText("actionStations") + ": " + GameState.text.GetText(GameState.actionStations ? "on" : "off"), x, 5, 't');
			GeneralDrawUtil.DrawText(GameState.text.GetText("petroop") + " " + GameState.petroop + "/" + GameState.maxPetroop, x, 6);
			GeneralDrawUtil.DrawText("¢" + GameState.chits, x, 7);
		}

		/// <summary>
		/// The actions while at action stations, each led by its key, or instead the self-destruct
		/// panel: the code with the letters entered so far, or the countdown, and b to cancel.
		/// </summary>
		private static void DrawCommands()
		{
			int y = GameState.screenHeight - 4;
			if (GameState.destructionSystemOn)
			{
				GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 18, GameState.screenHeight - 5, GameState.screenWidth - 16, GameState.screenHeight);
				GeneralDrawUtil.DrawText(GameState.text.GetText("selfDestruct"), 20, y);
				if (GameState.destructionCountdown > 0)
				{
					GeneralDrawUtil.DrawColouredText(GameState.destructionCountdown.ToString(), GameState.flash ? (short)12 : (short)4, 20, y + 1);
				}
				else
				{
					// Letters entered are dark red, the next one is highlighted and the rest are grey.
					for (int i = 0; i < DESTRUCTION_CODE.Length; i++)
					{
						short colour = i < GameState.destructionCode ? (short)4 : i == GameState.destructionCode ? (short)ColourCore.highlight : (short)8;
						GeneralDrawUtil.DrawCharacter(colour, DESTRUCTION_CODE[i], 20 + i * 2, y + 1);
					}
				}
				GeneralDrawUtil.DrawText("b " + GameState.text.GetText("cancel"), 20, y + 2, 'b');
			}
			else if (GameState.actionStations)
			{
				GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 18, GameState.screenHeight - 5, GameState.screenWidth - 16, GameState.screenHeight);
				DrawCommand('h', GameState.text.GetText("hail"), 0, 0);
				DrawCommand('j', GameState.text.GetText("jam"), 0, 1);
				DrawCommand('n', GameState.text.GetText("scan"), 0, 2);
				DrawCommand('l', GameState.text.GetText("shields"), 1, 0);
				DrawCommand('p', GameState.text.GetText("ram"), 1, 1);
				DrawCommand('k', GameState.text.GetText("backAway"), 1, 2);
				DrawCommand('s', GameState.text.GetText("evade"), 2, 0);
				DrawCommand('f', GameState.text.GetText("fireFutons"), 2, 1);
				DrawCommand('d', GameState.text.GetText("selfDestruct"), 2, 2);
				DrawCommand('i', GameState.text.GetText("notFitted"), 3, 0);
				DrawCommand('o', GameState.text.GetText("notFitted"), 3, 1);
				DrawCommand('z', GameState.text.GetText("notFitted"), 3, 2);
			}
		}

		/// <summary>
		/// One command in the panel's grid of four columns and three rows, led by its key.
		/// </summary>
		private static void DrawCommand(char key, string label, int column, int row)
		{
			GeneralDrawUtil.DrawText(key + " " + label, 20 + column * 21, GameState.screenHeight - 4 + row, key);
		}

		private static void DrawUi()
		{
			// Draw the menu box.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 0, GameState.screenHeight - 4, 16, GameState.screenHeight);
			if (ProgramUtil.isWindows)
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 3, 'm');
			}
			GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

			// Draw the log box; the room keys are suspended while the self-destruct system is on.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, GameState.screenWidth - 16, GameState.screenHeight - 8, GameState.screenWidth, GameState.screenHeight);
			GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 7, '`');
			if (!GameState.destructionSystemOn)
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 6, 'r');
				GeneralDrawUtil.DrawText(GameState.text.GetText("readyRoom"), GameState.screenWidth - 15, GameState.screenHeight - 5, 'a');
				GeneralDrawUtil.DrawText(GameState.text.GetText("overview"), GameState.screenWidth - 15, GameState.screenHeight - 4, 'v');
				GeneralDrawUtil.DrawText(GameState.text.GetText("cargoBay"), GameState.screenWidth - 15, GameState.screenHeight - 3, 'c');
				GeneralDrawUtil.DrawText(GameState.text.GetText("engineering"), GameState.screenWidth - 15, GameState.screenHeight - 2, 'e');
			}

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
				GeneralDrawUtil.DrawButton(GameState.warning, (short)ColourCore.warning, 18, GameState.screenHeight - 8);
			}
		}
	}
}
