/*
 * Draws the view inside a single system around the ship, which is always at screen centre; world
 * positions become screen cells as world - GameState.systemPosX/Y + midScreen. Draw first sets
 * GameState.wipeColour from the system's spaceColour, and later draws reuse it as their
 * background, so that step must come first. The layers then follow in order: stars, dust and
 * corona, the central body, pirate target lines, entities, moving particles, the ship arrow and
 * the menus. Later layers overwrite earlier cells. Everything is read from GameState and the
 * current system, and this class writes only wipeColour.
 */
using System;
using Startron.Draw;

namespace Startron
{
	class SystemRendering
	{
		/// <summary>
		/// A star field separate from the one in CosmosRendering, generated once at first use, at
		/// the screen size of that moment.
		/// </summary>
		private static readonly byte[,] stars = InitialisationUtil.GenerateStarField(GameState.screenWidth, GameState.screenHeight);

		public static void Draw()
		{
			System inSystem = GameUtil.GetCurrentSystem();
			// Maps spaceColour to a background colour: 1 gives 1, 2 gives 8, 3 gives 5, and
			// anything else gives 0.
			switch (inSystem.spaceColour)
			{
				default:
					GameState.wipeColour = 0;
					break;
				case 1:
					GameState.wipeColour = 1;
					break;
				case 2:
					GameState.wipeColour = 8;
					break;
				case 3:
					GameState.wipeColour = 5;
					break;
			}
			// Pirate lines are drawn before entities, so entity symbols sit on top of the lines.
			// Particles come after entities, and the ship arrow comes after everything except the
			// UI.
			DrawStars();
			DrawBackgroundParticles();
			DrawCentre(inSystem);
			DrawEntityExtras(inSystem);
			DrawEntities(inSystem);
			DrawParticles();
			GeneralDrawUtil.DrawCharacter((short)15, GeneralDrawUtil.GetArrow12(GameState.shipDirection), GameState.midScreenX, GameState.midScreenY);
			DrawUi(inSystem);
		}

		private static void DrawStars()
		{
			for (short x = 0; x < GameState.screenWidth; x++)
			{
				for (short y = 0; y < GameState.screenHeight; y++)
				{
					if (stars[x, y] > 0)
					{
						// Adding the system index shifts the shared star field, so each system
						// shows its own arrangement. For example, inSystem 3 with systemPosX 0
						// moves a star at x = 10 to column 13, wrapping at the screen edges.
						int screenPosX = x + GameState.inSystem - GameState.systemPosX;
						int screenPosY = y + GameState.inSystem - GameState.systemPosY;
						while (screenPosX < 0) screenPosX += GameState.screenWidth;
						while (screenPosX >= GameState.screenWidth) screenPosX -= GameState.screenWidth;
						while (screenPosY < 0) screenPosY += GameState.screenHeight;
						while (screenPosY >= GameState.screenHeight) screenPosY -= GameState.screenHeight;
						// Star value 1 is drawn bright (15), 2 grey (7), and any other positive
						// value dark (8), all on the system's background colour.
						GeneralDrawUtil.DrawCharacter(stars[x, y] == 1 ? (short)15 : stars[x, y] == 2 ? (short)7 : (short)8, GameState.wipeColour, '·', screenPosX, screenPosY);
					}
				}
			}
		}

		private static void DrawBackgroundParticles()
		{
			foreach (DustParticle particle in GameState.dustParticles)
			{
				// Null slots and particles whose ticks have reached zero are skipped, so dead
				// particles can stay in the collection without being shown.
				if (particle != null && particle.ticks > 0)
				{
					// The float position is cast to int, which truncates toward zero, before it is
					// mapped to the screen.
					GeneralDrawUtil.DrawCharacter(particle.colour, '•', GameState.midScreenX + (int)particle.x - GameState.systemPosX, GameState.midScreenY + (int)particle.y - GameState.systemPosY);
				}
			}
			foreach (CoronaParticle particle in GameState.coronaParticles)
			{
				if (particle != null && particle.ticks > 0)
				{
					SpaceDrawUtil.DrawCircle(particle.colour, (short)0, GameState.midScreenX + particle.x - GameState.systemPosX, GameState.midScreenY + particle.y - GameState.systemPosY, (int)particle.radius, '≡', 20);
				}
			}
		}

		private static void DrawCentre(System inSystem)
		{
			int systemScreenPosX = 0 - GameState.systemPosX + GameState.midScreenX;
			int systemScreenPosY = 0 - GameState.systemPosY + GameState.midScreenY;
			// The central body sits at world origin, so with systemPosX/Y at 0 it is centred on
			// the ship.
			SpaceDrawUtil.DrawCentre(inSystem.type, systemScreenPosX, systemScreenPosY, GameState.centreScale);
		}

		private static void DrawEntityExtras(System inSystem)
		{
			if (inSystem.entities.Length > 0)
			{
				for (int i = 0; i < inSystem.entities.Length; i++)
				{
					Entity entity = inSystem.entities[i];
					// Only pirates that have a target get a line, in colour 4, running from the
					// pirate to the target.
					if (entity != null && entity.type == Constant.ENTITY_PIRATE && entity.target != null)
					{
						int entityScreenPosX = entity.x - GameState.systemPosX + GameState.midScreenX;
						int entityScreenPosY = entity.y - GameState.systemPosY + GameState.midScreenY;
						int targetScreenPosX = entity.target.x - GameState.systemPosX + GameState.midScreenX;
						int targetScreenPosY = entity.target.y - GameState.systemPosY + GameState.midScreenY;

						GeneralDrawUtil.DrawLine((short)4, entityScreenPosX, entityScreenPosY, targetScreenPosX, targetScreenPosY);
					}
				}
			}
		}

		private static void DrawEntities(System inSystem)
		{
			// In systems of type 1, type 7 (labelled with the "nebula" text in DrawUi) and
			// wormholes, bodies are drawn as flat filled circles instead of shaded spheres.
			bool inSpace = inSystem.type != 1 && inSystem.type != 7 && inSystem.type != Constant.SYSTEM_WORMHOLE;
			if (inSystem.entities.Length > 0)
			{
				for (int i = 0; i < inSystem.entities.Length; i++)
				{
					Entity entity = inSystem.entities[i];
					if (entity != null)
					{
						int entityScreenPosX = entity.x - GameState.systemPosX + GameState.midScreenX;
						int entityScreenPosY = entity.y - GameState.systemPosY + GameState.midScreenY;
						if (i == GameState.targetEntity)
						{
							// The targeting line is skipped when the target is at the exact
							// centre, where it would have no length.
							if (entityScreenPosX != GameState.midScreenX || entityScreenPosY != GameState.midScreenY)
							{
								GeneralDrawUtil.DrawLine((short)10, GameState.midScreenX, GameState.midScreenY, entityScreenPosX, entityScreenPosY);
							}
						}
						switch (entity.type)
						{
							case Constant.ENTITY_MOON:
								// The highlight is a disc of radius 9 behind the radius-7 moon, so
								// a ring two cells wide shows around the moon.
								if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
								{
									SpaceDrawUtil.DrawFilledCircle(1, entityScreenPosX, entityScreenPosY, 9);
								}
								if (inSpace)
								{
									SpaceDrawUtil.DrawSphere(7, 8, entityScreenPosX, entityScreenPosY, 7, entity.angle);
								}
								else
								{
									SpaceDrawUtil.DrawFilledCircle(8, entityScreenPosX, entityScreenPosY, 7);
								}
								GeneralDrawUtil.DrawColouredText(entity.name, 10, entityScreenPosX + 1, entityScreenPosY + 1);
								break;
							case Constant.ENTITY_PLANET:
								if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
								{
									SpaceDrawUtil.DrawSphere(1, 9, entityScreenPosX, entityScreenPosY, 11, entity.angle);
								}
								if (inSpace)
								{
									SpaceDrawUtil.DrawSphere(9, 1, entityScreenPosX, entityScreenPosY, 10, entity.angle);
									// Sub-types 1 to 4 pick the inner sphere's colours, and
									// sub-type 4 draws an egg shape. Any other value uses the
									// colour 12/4 default.
									switch (entity.subType)
									{
										default:
											SpaceDrawUtil.DrawSphere(12, 4, entityScreenPosX, entityScreenPosY, 9, entity.angle);
											break;
										case 1:
											SpaceDrawUtil.DrawSphere(14, 6, entityScreenPosX, entityScreenPosY, 9, entity.angle);
											break;
										case 2:
											SpaceDrawUtil.DrawSphere(13, 5, entityScreenPosX, entityScreenPosY, 9, entity.angle);
											break;
										case 3:
											SpaceDrawUtil.DrawSphere(7, 8, entityScreenPosX, entityScreenPosY, 9, entity.angle);
											break;
										case 4:
											SpaceDrawUtil.DrawEgg(7, 14, entityScreenPosX, entityScreenPosY, 9, entity.angle);
											break;
									}
								}
								else
								{
									SpaceDrawUtil.DrawFilledCircle(1, entityScreenPosX, entityScreenPosY, 10);
									SpaceDrawUtil.DrawFilledCircle(4, entityScreenPosX, entityScreenPosY, 9);
								}
								GeneralDrawUtil.DrawColouredText(entity.name, 10, entityScreenPosX + 1, entityScreenPosY + 1);
								break;
							case Constant.ENTITY_GAS_GIANT:
								if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
								{
									SpaceDrawUtil.DrawFilledCircle(1, entityScreenPosX, entityScreenPosY, 13);
								}
								if (inSpace)
								{
									SpaceDrawUtil.DrawSphere(10, 2, entityScreenPosX, entityScreenPosY, 11, entity.angle);
								}
								else
								{
									SpaceDrawUtil.DrawFilledCircle(2, entityScreenPosX, entityScreenPosY, 11);
								}
								// The ring of radius 19 is drawn on wipeColour, so its gaps blend
								// with the system background.
								SpaceDrawUtil.DrawCircle((short)15, GameState.wipeColour, entityScreenPosX, entityScreenPosY, 19, '≡');
								GeneralDrawUtil.DrawColouredText(entity.name, 15, entityScreenPosX + 1, entityScreenPosY + 1);
								break;
							case Constant.ENTITY_WORM:
								if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
								{
									// The worm and whale bodies stretch about 12 cells to the
									// right, so the highlight markers are placed wider than the
									// single-cell markers in the default case.
									GeneralDrawUtil.DrawCharacter((short)1, '►', entityScreenPosX - 5, entityScreenPosY);
									GeneralDrawUtil.DrawCharacter((short)1, '◄', entityScreenPosX + 16, entityScreenPosY);
									GeneralDrawUtil.DrawCharacter((short)1, '▼', entityScreenPosX, entityScreenPosY - 3);
									GeneralDrawUtil.DrawCharacter((short)1, '▲', entityScreenPosX, entityScreenPosY + 3);
								}
								SpaceDrawUtil.DrawSphere(12, 4, entityScreenPosX, entityScreenPosY, 3, entity.angle);
								// Each body segment sits 3 cells right of the previous one, raised
								// or lowered by the sine of wormAngle plus 30 per segment, so the
								// body forms a wave as wormAngle changes. Adding 0.5 before the
								// int cast rounds positive values to the nearest cell. If
								// ANGLE_TO_RADIAN converts degrees and wormAngle is 60, the first
								// segment uses sin 90 = 1, and y + 1.5 becomes y + 1.
								SpaceDrawUtil.DrawSphere(12, 4, entityScreenPosX + 3, (int)(entityScreenPosY + Math.Sin((GameState.wormAngle + 30) * Constant.ANGLE_TO_RADIAN) + 0.5), 2, entity.angle);
								SpaceDrawUtil.DrawSphere(12, 4, entityScreenPosX + 6, (int)(entityScreenPosY + Math.Sin((GameState.wormAngle + 60) * Constant.ANGLE_TO_RADIAN) + 0.5), 2, entity.angle);
								SpaceDrawUtil.DrawSphere(12, 4, entityScreenPosX + 9, (int)(entityScreenPosY + Math.Sin((GameState.wormAngle + 90) * Constant.ANGLE_TO_RADIAN) + 0.5), 2, entity.angle);
								SpaceDrawUtil.DrawSphere(12, 4, entityScreenPosX + 12, (int)(entityScreenPosY + Math.Sin((GameState.wormAngle + 120) * Constant.ANGLE_TO_RADIAN) + 0.5), 2, entity.angle);
								GeneralDrawUtil.DrawCharacter((short)7, GameState.wipeColour, '◄', entityScreenPosX - 3, entityScreenPosY - 1);
								GeneralDrawUtil.DrawCharacter((short)7, GameState.wipeColour, '◄', entityScreenPosX - 3, entityScreenPosY);
								break;
							case Constant.ENTITY_WHALE:
								if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
								{
									GeneralDrawUtil.DrawCharacter((short)1, '►', entityScreenPosX - 5, entityScreenPosY);
									GeneralDrawUtil.DrawCharacter((short)1, '◄', entityScreenPosX + 16, entityScreenPosY);
									GeneralDrawUtil.DrawCharacter((short)1, '▼', entityScreenPosX, entityScreenPosY - 3);
									GeneralDrawUtil.DrawCharacter((short)1, '▲', entityScreenPosX, entityScreenPosY + 3);
								}
								SpaceDrawUtil.DrawSphere(8, 5, entityScreenPosX, entityScreenPosY, 2, entity.angle);
								// The whale uses wormHoleAngle with a phase step of 10 per segment
								// and alternates the dark colours 5 and 9.
								SpaceDrawUtil.DrawSphere(8, 9, entityScreenPosX + 3, (int)(entityScreenPosY + Math.Sin((GameState.wormHoleAngle + 10) * Constant.ANGLE_TO_RADIAN) + 0.5), 3, entity.angle);
								SpaceDrawUtil.DrawSphere(8, 5, entityScreenPosX + 6, (int)(entityScreenPosY + Math.Sin((GameState.wormHoleAngle + 20) * Constant.ANGLE_TO_RADIAN) + 0.5), 3, entity.angle);
								// The symbol switches between colours 3 and 9 each time
								// GameState.flash toggles.
								GeneralDrawUtil.DrawCharacter(GameState.flash ? (short)3 : (short)9, '☼', entityScreenPosX + 3, (int)(entityScreenPosY + Math.Sin((GameState.wormHoleAngle + 20) * Constant.ANGLE_TO_RADIAN) + 0.5));
								SpaceDrawUtil.DrawSphere(8, 9, entityScreenPosX + 9, (int)(entityScreenPosY + Math.Sin((GameState.wormHoleAngle + 30) * Constant.ANGLE_TO_RADIAN) + 0.5), 2, entity.angle);
								SpaceDrawUtil.DrawSphere(8, 5, entityScreenPosX + 12, (int)(entityScreenPosY + Math.Sin((GameState.wormHoleAngle + 40) * Constant.ANGLE_TO_RADIAN) + 0.5), 2, entity.angle);
								break;
							default:
								if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
								{
									GeneralDrawUtil.DrawCharacter((short)1, '►', entityScreenPosX - 1, entityScreenPosY);
									GeneralDrawUtil.DrawCharacter((short)1, '◄', entityScreenPosX + 1, entityScreenPosY);
									GeneralDrawUtil.DrawCharacter((short)1, '▼', entityScreenPosX, entityScreenPosY - 1);
									GeneralDrawUtil.DrawCharacter((short)1, '▲', entityScreenPosX, entityScreenPosY + 1);
								}
								char symbol;
								// A type missing from ENTITY_CHARACTERS leaves symbol as '\0'.
								Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out symbol);
								GeneralDrawUtil.DrawCharacter((short)15, symbol, entityScreenPosX, entityScreenPosY);
								GeneralDrawUtil.DrawColouredText(entity.name, 10, entityScreenPosX + 1, entityScreenPosY + 1);
								break;
						}
					}
				}
			}
		}

		private static void DrawParticles()
		{
			foreach (Particle particle in GameState.particles)
			{
				if (particle != null && particle.ticks > 0)
				{
					// Particles whose dir equals DIRECTION_COUNT switch to lowColour for their
					// last three ticks (ticks 1 to 3). All other particles always use colour.
					if (particle.dir == Constant.DIRECTION_COUNT)
					{
						GeneralDrawUtil.DrawCharacter(particle.ticks < 4 ? particle.lowColour : particle.colour, '■', GameState.midScreenX + particle.x - GameState.systemPosX, GameState.midScreenY + particle.y - GameState.systemPosY);
					}
					else
					{
						GeneralDrawUtil.DrawCharacter(particle.colour, '■', GameState.midScreenX + particle.x - GameState.systemPosX, GameState.midScreenY + particle.y - GameState.systemPosY);
					}
				}
			}
		}

		private static void DrawUi(System inSystem)
		{
			// The flag diamond takes the top-left cell, using the same colour mapping as the
			// galaxy map.
			switch (inSystem.flag)
			{
				case 1:
					GeneralDrawUtil.DrawCharacter((short)1, GameState.wipeColour, '♦', 0, 0);
					break;
				case 2:
					GeneralDrawUtil.DrawCharacter((short)2, GameState.wipeColour, '♦', 0, 0);
					break;
				case 3:
					GeneralDrawUtil.DrawCharacter((short)4, GameState.wipeColour, '♦', 0, 0);
					break;
				case 4:
					GeneralDrawUtil.DrawCharacter((short)3, GameState.wipeColour, '♦', 0, 0);
					break;
				case 5:
					GeneralDrawUtil.DrawCharacter((short)5, GameState.wipeColour, '♦', 0, 0);
					break;
				case 6:
					GeneralDrawUtil.DrawCharacter((short)6, GameState.wipeColour, '♦', 0, 0);
					break;
				case 7:
					GeneralDrawUtil.DrawCharacter((short)15, GameState.wipeColour, '♦', 0, 0);
					break;
			}

			switch (inSystem.type)
			{
				case 7:
					// With a flag set, the title starts at column 1 so it does not overwrite the
					// diamond at column 0.
					GeneralDrawUtil.DrawText(inSystem.name + " " + GameState.text.GetText("nebula"), inSystem.flag > 0 ? 1 : 0, 0);
					break;
				case Constant.SYSTEM_WORMHOLE:
					GeneralDrawUtil.DrawText(inSystem.name + " " + GameState.text.GetText("wormHole"), inSystem.flag > 0 ? 1 : 0, 0);
					break;
				default:
					GeneralDrawUtil.DrawText(inSystem.name + " " + GameState.text.GetText("system"), inSystem.flag > 0 ? 1 : 0, 0);
					break;
			}
			if (inSystem.entities.Length > 0)
			{
				// The minimum of 5 keeps the list box a usable width even when every name is
				// shorter.
				int longestNameLength = 5;
				foreach (Entity entity in inSystem.entities)
				{
					if (entity != null && entity.name.Length > longestNameLength)
					{
						longestNameLength = entity.name.Length;
					}
				}
				// The box covers rows 1 to entities.Length + 3, and entity i is listed on row 2 +
				// i. A null slot still takes its row and adds to the height. With a width of 80
				// and a longest name of 8, the box runs from column 65 to 79.
				GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, GameState.screenWidth - 7 - longestNameLength, 1, GameState.screenWidth - 1, inSystem.entities.Length + 3);
				for (int i = 0; i < inSystem.entities.Length; i++)
				{
					Entity entity = inSystem.entities[i];
					if (entity != null)
					{
						char symbol;
						Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out symbol);
						String label = symbol.ToString() + " " + entity.name;
						// The transmitting entity's label moves one column left to make room for
						// the ◄ at screenWidth - 4, and a ► is placed just before the label's
						// start.
						if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
						{
							GeneralDrawUtil.DrawCharacter((short)1, '►', GameState.screenWidth - 5 - label.Length, 2 + i);
							GeneralDrawUtil.DrawCharacter((short)1, '◄', GameState.screenWidth - 4, 2 + i);
							GeneralDrawUtil.DrawRightText(label, GameState.screenWidth - 5, 2 + i);
						}
						else
						{
							GeneralDrawUtil.DrawRightText(label, GameState.screenWidth - 4, 2 + i);
						}
						if (GameState.targetEntity == i)
						{
							// The target is marked by arrows just inside both box edges; in the
							// 80/8 example, these are at columns 66 and 77.
							GeneralDrawUtil.DrawCharacter((short)4, '→', GameState.screenWidth - 6 - longestNameLength, 2 + i);
							GeneralDrawUtil.DrawCharacter((short)4, '←', GameState.screenWidth - 3, 2 + i);
						}
					}
				}
				if (GameState.targetEntity > -1)
				{
					// targetEntity is used directly as an index, so it must be below
					// entities.Length whenever it is above -1.
					Entity entity = inSystem.entities[GameState.targetEntity];
					if (entity != null)
					{
						// The details panel appears only when at least one rating is positive.
						if (entity.ratingScience > 0 || entity.ratingTourism > 0 || entity.ratingProduction > 0)
						{
							GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 0, 2, 40, 10);
							GeneralDrawUtil.DrawText(entity.name, 1, 3);
							GeneralDrawUtil.DrawRightText(GameState.text.GetText("science"), 12, 5);
							GeneralDrawUtil.DrawRightText(GameState.text.GetText("tourism"), 12, 6);
							GeneralDrawUtil.DrawRightText(GameState.text.GetText("production"), 12, 7);

							GeneralDrawUtil.DrawBox((short)BoxStyle.black, 13, 4, 39, 9);
							// Each bar draws one square per started block of 10 points: a rating
							// of 25 steps i through 0, 10 and 20, which gives squares at columns
							// 13, 14 and 15.
							for (short i = 0; i < entity.ratingScience; i += 10)
							{
								GeneralDrawUtil.DrawCharacter((short)9, (short)0, '■', 13 + i / 10, 5);
							}
							for (short i = 0; i < entity.ratingTourism; i += 10)
							{
								GeneralDrawUtil.DrawCharacter((short)13, (short)0, '■', 13 + i / 10, 6);
							}
							for (short i = 0; i < entity.ratingProduction; i += 10)
							{
								GeneralDrawUtil.DrawCharacter((short)10, (short)0, '■', 13 + i / 10, 7);
							}
						}
					}
				}
			}

			// The command box spans the bottom nine rows. Each option keeps a fixed row, and
			// options that are unavailable leave that row blank.
			GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 0, GameState.screenHeight - 9, 16, GameState.screenHeight);
			if (AttributeUtil.Contains(GameState.addons, Constant.ADDON_GRAVITON_DRIVE))
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("wormHoleTravel"), 1, GameState.screenHeight - 8, 'h');
			}
			if (AttributeUtil.Contains(GameState.addons, Constant.ADDON_GRABBER))
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("grabber"), 1, GameState.screenHeight - 7, 'g');
			}
			GeneralDrawUtil.DrawText(GameState.text.GetText("flag"), 1, GameState.screenHeight - 6, 'f');
			if (GameState.bodyAvailable)
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("zoomIn"), 1, GameState.screenHeight - 5, 'i');
			}
			// Zoom-out is offered only once at least one transmission has been received.
			if (GameState.transmissions.Count > 0)
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("zoomOut"), 1, GameState.screenHeight - 4, 'o');
			}
			if (ProgramUtil.isWindows)
			{
				GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 3, 'm');
			}
			GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

			// A separate blue box to the right of the command box shows the selection hint and the
			// 'g' key for going to an entity.
			GeneralDrawUtil.DrawBox((short)BoxStyle.blue, 18, GameState.screenHeight - 4, 34, GameState.screenHeight);
			GeneralDrawUtil.DrawText(GameState.text.GetText("select"), 19, GameState.screenHeight - 3);
			GeneralDrawUtil.DrawText(GameState.text.GetText("goToEntity"), 19, GameState.screenHeight - 2, 'g');
		}
	}
}
