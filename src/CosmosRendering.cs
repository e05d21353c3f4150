/*
 * Draws the galaxy map view. The ship sits at screen centre, and every world position is placed by
 * subtracting the camera position GameState.cosmosPosX/Y and adding the screen midpoint. Draw
 * paints its layers in a fixed order: background stars, galaxy and system links, system symbols,
 * flags, ship, then menu, so each later layer overwrites the cells of earlier ones. DrawSystems
 * starts the recursive DrawLines walk at system 0. Both methods choose line colours and route
 * arrows from GameState.inSystem and the current system's n, s, e and w neighbour indices. Apart
 * from the star field owned here, all state is read from GameState and GameUtil.
 */
using System;
using Startron.Draw;
namespace Startron
{
	class CosmosRendering
	{
		/// <summary>
		/// Generated once, when the class is first used, at the screen size of that moment;
		/// DrawStars indexes it as [x, y] across the full screenWidth by screenHeight.
		/// </summary>
		private static readonly byte[,] stars = InitialisationUtil.GenerateStarField(GameState.screenWidth, GameState.screenHeight);

		/// <summary>
		/// Order matters: the ship arrow must come after DrawSystems so it stays visible over the
		/// system symbol at centre, and DrawUi comes last so menus cover the map.
		/// </summary>
		public static void Draw()
		{
			DrawStars();
			DrawSystems();
			DrawFlags();
			DrawShip();
			DrawUi();
		}

		private static void DrawStars()
		{
			// The counter advances once per column and once per cell, so its value is a fixed
			// function of (x, y) and each star keeps the same look from frame to frame.
			int colourIndex = 0;
			for (short x = 0; x < GameState.screenWidth; x++)
			{
				colourIndex++;
				for (short y = 0; y < GameState.screenHeight; y++)
				{
					colourIndex++;
					if (stars[x, y] > 0)
					{
						// Only stars whose counter is a multiple of 13 are drawn. For example, in
						// column 0 the counter is 1 after the column step, so cell y = 11 brings
						// it to 13; that star gets galaxy colour 13 % 8 = 5 and character 13 % 10
						// = 3.
						if (colourIndex % 13 == 0)
						{
							// Stars scroll opposite to the camera and wrap around the screen
							// edges, so the field tiles endlessly. With a width of 80, x = 3 and
							// cosmosPosX = 10 give -7, which wraps to 73.
							int screenPosX = x - GameState.cosmosPosX;
							int screenPosY = y - GameState.cosmosPosY;
							while (screenPosX < 0) screenPosX += GameState.screenWidth;
							while (screenPosX >= GameState.screenWidth) screenPosX -= GameState.screenWidth;
							while (screenPosY < 0) screenPosY += GameState.screenHeight;
							while (screenPosY >= GameState.screenHeight) screenPosY -= GameState.screenHeight;
							GeneralDrawUtil.DrawCharacter(SpaceDrawUtil.GetGalaxyColour(colourIndex % 8), GameState.wipeColour, SpaceDrawUtil.GetGalaxyCharacter(colourIndex % 10), screenPosX, screenPosY);
						}
					}
				}
			}
		}

		private static void DrawSystems()
		{
			// The galaxy graphic is anchored at world origin (0, 0). When cosmosPosX and
			// cosmosPosY are 0, it lands exactly on the screen midpoint.
			SpaceDrawUtil.DrawGalaxy(0 - GameState.cosmosPosX + GameState.midScreenX, 0 - GameState.cosmosPosY + GameState.midScreenY, 120, GameState.galaxyAngle);
			// Walks the link graph outward from system 0. Passing 255 excludes no direction, as
			// long as 255 equals none of the DIRECTION_ constants, so the root's four links are
			// all drawn.
			DrawLines(0, 255);
			System currentSystem = GameUtil.GetCurrentSystem();

			bool viewCentred = false;
			for (int i = 0; i < GameState.systemCount; i++)
			{
				System system = GameState.systems[i];
				// World-to-screen mapping: a system at x = 50 with cosmosPosX = 50 lands on
				// midScreenX, the ship's column.
				int systemScreenPosX = system.x - GameState.cosmosPosX + GameState.midScreenX;
				int systemScreenPosY = system.y - GameState.cosmosPosY + GameState.midScreenY;
				// Only the system you are in sets viewCentred. While the view is panned away from
				// it, a line is drawn from screen centre to that system and the route arrows are
				// turned off.
				if (i == GameState.inSystem)
				{
					// viewCentred is carried across loop iterations, so the arrow branch below
					// only works for systems that come after inSystem in the array.
					if (systemScreenPosX == GameState.midScreenX && systemScreenPosY == GameState.midScreenY)
					{
						viewCentred = true;
					}
					else
					{
						viewCentred = false;
						GeneralDrawUtil.DrawLine((short)10, GameState.midScreenX, GameState.midScreenY, systemScreenPosX, systemScreenPosY);
					}
				}
				if (viewCentred)
				{
					// Each neighbour of the current system gets a colour 1 line and a colour 10
					// arrow one cell down and right, pointing in the direction of travel to reach
					// it.
					if (i == currentSystem.n)
					{
						GeneralDrawUtil.DrawLine((short)1, GameState.midScreenX, GameState.midScreenY, systemScreenPosX, systemScreenPosY, Constant.DIRECTION_NORTH);
						GeneralDrawUtil.DrawCharacter((short)10, '↑', systemScreenPosX + 1, systemScreenPosY + 1);
					}
					if (i == currentSystem.s)
					{
						GeneralDrawUtil.DrawLine((short)1, GameState.midScreenX, GameState.midScreenY, systemScreenPosX, systemScreenPosY, Constant.DIRECTION_SOUTH);
						GeneralDrawUtil.DrawCharacter((short)10, '↓', systemScreenPosX + 1, systemScreenPosY + 1);
					}
					if (i == currentSystem.e)
					{
						GeneralDrawUtil.DrawLine((short)1, GameState.midScreenX, GameState.midScreenY, systemScreenPosX, systemScreenPosY, Constant.DIRECTION_EAST);
						GeneralDrawUtil.DrawCharacter((short)10, '→', systemScreenPosX + 1, systemScreenPosY + 1);
					}
					if (i == currentSystem.w)
					{
						GeneralDrawUtil.DrawLine((short)1, GameState.midScreenX, GameState.midScreenY, systemScreenPosX, systemScreenPosY, Constant.DIRECTION_WEST);
						GeneralDrawUtil.DrawCharacter((short)10, '←', systemScreenPosX + 1, systemScreenPosY + 1);
					}
				}
				char symbol;
				// If the type has no entry, TryGetValue leaves symbol as '\0'.
				Constant.CENTRE_CHARACTERS.TryGetValue(system.type, out symbol);
				// The system that sent the last transmission is drawn on background colour 1;
				// every other system is drawn on background 0.
				if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == i)
				{
					GeneralDrawUtil.DrawCharacter((short)15, (short)1, symbol, systemScreenPosX, systemScreenPosY);
				}
				else
				{
					GeneralDrawUtil.DrawCharacter((short)15, (short)0, symbol, systemScreenPosX, systemScreenPosY);
				}
			}

			// viewCentred now holds whatever the inSystem iteration set, so the name label appears
			// only when the camera is not panned away.
			if (viewCentred)
			{
				currentSystem = GameUtil.GetCurrentSystem();
				int currentSystemScreenPosX = currentSystem.x - GameState.cosmosPosX + GameState.midScreenX;
				int currentSystemScreenPosY = currentSystem.y - GameState.cosmosPosY + GameState.midScreenY;
				GeneralDrawUtil.DrawText(currentSystem.name, currentSystemScreenPosX + 1, currentSystemScreenPosY + 1);
			}
		}

		private static void DrawFlags()
		{
			for (int i = 0; i < GameState.systemCount; i++)
			{
				System system = GameState.systems[i];
				int systemScreenPosX = system.x - GameState.cosmosPosX + GameState.midScreenX;
				int systemScreenPosY = system.y - GameState.cosmosPosY + GameState.midScreenY;
				// Flag values 1 to 7 each draw a diamond one row above the system, and any other
				// value draws nothing. The colours are not the flag number itself: flags 3 and 4
				// use colours 4 and 3, and flag 7 uses 15.
				switch (system.flag)
				{
					case 1:
						GeneralDrawUtil.DrawCharacter((short)1, (short)0, '♦', systemScreenPosX, systemScreenPosY - 1);
						break;
					case 2:
						GeneralDrawUtil.DrawCharacter((short)2, (short)0, '♦', systemScreenPosX, systemScreenPosY - 1);
						break;
					case 3:
						GeneralDrawUtil.DrawCharacter((short)4, (short)0, '♦', systemScreenPosX, systemScreenPosY - 1);
						break;
					case 4:
						GeneralDrawUtil.DrawCharacter((short)3, (short)0, '♦', systemScreenPosX, systemScreenPosY - 1);
						break;
					case 5:
						GeneralDrawUtil.DrawCharacter((short)5, (short)0, '♦', systemScreenPosX, systemScreenPosY - 1);
						break;
					case 6:
						GeneralDrawUtil.DrawCharacter((short)6, (short)0, '♦', systemScreenPosX, systemScreenPosY - 1);
						break;
					case 7:
						GeneralDrawUtil.DrawCharacter((short)15, (short)0, '♦', systemScreenPosX, systemScreenPosY - 1);
						break;
				}
			}
		}

		/// <summary>
		/// Draws each link of systemIndex except the one in excludeDirection, then recurses into
		/// that neighbour, excluding the direction that leads back. A neighbour index of -1 means
		/// no link. The walk ends only if following links from system 0 never reaches a system by a
		/// second route.
		/// </summary>
		private static void DrawLines(int systemIndex, byte excludeDirection)
		{
			System system = GameState.systems[systemIndex];
			// Links leaving the occupied system are colour 1, and all others are colour 8.
			short lineColour = systemIndex == GameState.inSystem ? (short)1 : (short)8;
			int systemScreenPosX = system.x - GameState.cosmosPosX + GameState.midScreenX;
			int systemScreenPosY = system.y - GameState.cosmosPosY + GameState.midScreenY;
			if (excludeDirection != Constant.DIRECTION_NORTH && system.n > -1)
			{
				int neighbourScreenPosX = GameState.systems[system.n].x - GameState.cosmosPosX + GameState.midScreenX;
				int neighbourScreenPosY = GameState.systems[system.n].y - GameState.cosmosPosY + GameState.midScreenY;
				// When the neighbour is the occupied system, the link is highlighted and this
				// system gets an arrow pointing away from it. For example, a system whose north
				// neighbour is occupied lies south of it, so it gets '↓', the same arrow
				// DrawSystems gives a current system's south neighbour.
				if (system.n == GameState.inSystem)
				{
					GeneralDrawUtil.DrawLine((short)1, systemScreenPosX, systemScreenPosY, neighbourScreenPosX, neighbourScreenPosY, Constant.DIRECTION_NORTH);
					GeneralDrawUtil.DrawCharacter((short)10, '↓', systemScreenPosX + 1, systemScreenPosY + 1);
				}
				else
				{
					GeneralDrawUtil.DrawLine(lineColour, systemScreenPosX, systemScreenPosY, neighbourScreenPosX, neighbourScreenPosY, Constant.DIRECTION_NORTH);
				}
				// The neighbour is told to skip SOUTH, the link that points back here, so the pair
				// is not drawn twice and the recursion does not bounce between them.
				DrawLines(system.n, Constant.DIRECTION_SOUTH);
			}
			if (excludeDirection != Constant.DIRECTION_SOUTH && system.s > -1)
			{
				int neighbourScreenPosX = GameState.systems[system.s].x - GameState.cosmosPosX + GameState.midScreenX;
				int neighbourScreenPosY = GameState.systems[system.s].y - GameState.cosmosPosY + GameState.midScreenY;
				if (system.s == GameState.inSystem)
				{
					GeneralDrawUtil.DrawLine((short)1, systemScreenPosX, systemScreenPosY, neighbourScreenPosX, neighbourScreenPosY, Constant.DIRECTION_SOUTH);
					GeneralDrawUtil.DrawCharacter((short)10, '↑', systemScreenPosX + 1, systemScreenPosY + 1);
				}
				else
				{
					GeneralDrawUtil.DrawLine(lineColour, systemScreenPosX, systemScreenPosY, neighbourScreenPosX, neighbourScreenPosY, Constant.DIRECTION_SOUTH);
				}
				DrawLines(system.s, Constant.DIRECTION_NORTH);
			}
			if (excludeDirection != Constant.DIRECTION_EAST && system.e > -1)
			{
				int neighbourScreenPosX = GameState.systems[system.e].x - GameState.cosmosPosX + GameState.midScreenX;
				int neighbourScreenPosY = GameState.systems[system.e].y - GameState.cosmosPosY + GameState.midScreenY;
				if (system.e == GameState.inSystem)
				{
					GeneralDrawUtil.DrawLine((short)1, systemScreenPosX, systemScreenPosY, neighbourScreenPosX, neighbourScreenPosY, Constant.DIRECTION_EAST);
					GeneralDrawUtil.DrawCharacter((short)10, '←', systemScreenPosX + 1, systemScreenPosY + 1);
				}
				else
				{
					GeneralDrawUtil.DrawLine(lineColour, systemScreenPosX, systemScreenPosY, neighbourScreenPosX, neighbourScreenPosY, Constant.DIRECTION_EAST);
				}
				DrawLines(system.e, Constant.DIRECTION_WEST);
			}
			if (excludeDirection != Constant.DIRECTION_WEST && system.w > -1)
			{
				int neighbourScreenPosX = GameState.systems[system.w].x - GameState.cosmosPosX + GameState.midScreenX;
				int neighbourScreenPosY = GameState.systems[system.w].y - GameState.cosmosPosY + GameState.midScreenY;
				if (system.w == GameState.inSystem)
				{
					GeneralDrawUtil.DrawLine((short)1, systemScreenPosX, systemScreenPosY, neighbourScreenPosX, neighbourScreenPosY, Constant.DIRECTION_WEST);
					GeneralDrawUtil.DrawCharacter((short)10, '→', systemScreenPosX + 1, systemScreenPosY + 1);
				}
				else
				{
					GeneralDrawUtil.DrawLine(lineColour, systemScreenPosX, systemScreenPosY, neighbourScreenPosX, neighbourScreenPosY, Constant.DIRECTION_WEST);
				}
				DrawLines(system.w, Constant.DIRECTION_EAST);
			}
		}

		private static void DrawShip()
		{
			// The ship is always at screen centre because every other position is computed
			// relative to midScreen; only its 4-way heading changes.
			GeneralDrawUtil.DrawCharacter((short)15, GeneralDrawUtil.GetArrow4(GameState.shipDirection), GameState.midScreenX, GameState.midScreenY);
		}

		private static void DrawUi()
		{
			System currentSystem = GameUtil.GetCurrentSystem();
			char symbol;
			Constant.CENTRE_CHARACTERS.TryGetValue(currentSystem.type, out symbol);
			// The label is the system's type symbol followed by its name, for example "symbol
			// Name".
			String label = symbol.ToString() + " " + currentSystem.name;
			GeneralDrawUtil.DrawButton(label, (short)1, 0, 0);

			// The menu box spans the bottom six rows. Each option has a fixed row, so an option
			// that is hidden leaves a blank row instead of moving the others up.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 0, GameState.screenHeight - 6, 16, GameState.screenHeight);
			GeneralDrawUtil.DrawText(GameState.text.GetText("flag"), 1, GameState.screenHeight - 5, 'f');
			// Zoom-in is offered only while GameState.systemAvailable is set.
			if (GameState.systemAvailable)
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("zoomIn"), 1, GameState.screenHeight - 4, 'i');
			}
			if (ProgramUtil.isWindows)
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 3, 'm');
			}
			GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

			GeneralDrawUtil.DrawButton(GameState.text.GetText("pan"), (short)1, 18, GameState.screenHeight - 3);
		}
	}
}
