/*
 * Runs one frame of play on a body's surface: it finds the tiles under the ship, handles keys for
 * whichever interface is open, then advances several timed simulations on separate millisecond
 * timers. A body's map keeps the ground layer in the rows below halfHeight and the air layer in
 * the rows after them, so the air over ground (x, y) is at (x, y + halfHeight). Tile logic is
 * double-buffered: ProcessTiles copies map into tempMap, the pre-tick, main-tick and
 * superstructure passes read map and mostly write tempMap, and the result is copied back. The
 * helpers share the static halfWidth and halfHeight that Process sets first.
 */
using System;

namespace Startron
{
	class BodyProcessing
	{
		/// <summary>
		/// halfHeight is recomputed on every Process call as half the map height, and it is the row
		/// offset from a ground tile to the air tile above it. halfWidth is set only on moons (64)
		/// and planets (128). It is read only by CheckFlippers, which acts only on those two types,
		/// so a value left over from another body is never used there.
		/// </summary>
		private static int halfWidth, halfHeight;

		/// <summary>
		/// One shared generator drives hive outbreaks, trojan movement, terraforming, pollution,
		/// new entities and particle directions. Changing how often any of these draws a number
		/// therefore shifts the sequence that all the others see.
		/// </summary>
		private static readonly Random random = new Random();

		/// <summary>
		/// These hold the time in milliseconds when each timed stage last ran and are compared with
		/// ProgramUtil.GetMillis near the end of Process. A stage runs once its interval (30, 1000,
		/// 100, 50, 10 and 500 ms respectively) has passed. Because they are static, they carry
		/// over between calls and between bodies.
		/// </summary>
		private static long lastMovementUpdate = 0L;
		private static long lastSystemUpdate = 0L;
		private static long lastMineUpdate = 0L;
		private static long lastCosmosUpdate = 0L;
		private static long lastParticlesUpdate = 0L;
		private static long lastCloudsUpdate = 0L;

		// Method to process key events affecting ship
		public static void Process(Input input, Beeper beeper)
		{
			// Fetch data relating to the player and their position
			System inSystem = GameUtil.GetCurrentSystem();
			Entity inEntity = GameUtil.GetCurrentEntity(inSystem);
			
			// This must be set before any helper runs, because ProcessPreTick, ProcessMainTick,
			// ProcessSuperStructures, ClearArea and CheckFlippers all read this static field.
			// Example: a map 128 rows tall gives halfHeight 64, so ground row 5 has its air at row
			// 69.
			halfHeight = inEntity.height / 2;

			// Both flags are cleared at the start of every call.
			GameState.bodyHasTerraformer = GameState.bodyHasEnergyFunnel = false;

			// Tile under the ship and the size of one side of the surface
			int x, y, width, height;

			// Fetch tile data consistent with the ship
			switch (inEntity.type)
			{
				// The ship position is offset into map columns and rows; for rocks, bodyPosX -32
				// and bodyPosY -16 land on tile (0, 0). width and height are the size of one
				// side's ground area, and they later bound demolition and building.
				case Constant.ENTITY_ROCKS:
				{
					// Requires data for a tile at a specific point
					x = GameState.bodyPosX + 32;
					y = GameState.bodyPosY + 16;

					width = 64;
					height = 32;

					// Store the tile(s) that the ship is sat on
					if (x >= 0 && x < inEntity.width && y >= 0 && y < inEntity.height)
					{
						// airY picks the air-layer row directly above the ground tile; for
						// example, y 10 with halfHeight 32 gives airY 42.
						int airY = y + halfHeight;

						// If the air row falls outside the map, both levels read as 0, the value
						// the rest of the code treats as nothing there.
						if (x >= 0 && x < inEntity.width && airY >= 0 && airY < inEntity.height)
						{
							GameState.levelGround = inEntity.map[x, y];
							GameState.levelAir = inEntity.map[x, airY];
						}
						else
						{
							GameState.levelGround = 0;
							GameState.levelAir = 0;
						}
					}
					else
					{
						GameState.levelGround = 0;
						GameState.levelAir = 0;
					}
					
					break;
				}

				// Moons store two sides next to each other. flipSide shifts the column by one side
				// width, so bodyPosX -60 reads column 4 on the near side and column 68 on the far
				// side.
				case Constant.ENTITY_MOON:
				{
					// Requires data for a tile at a specific point
					x = GameState.bodyPosX + 64;
					if (GameState.flipSide)
					{
						x += 64;
					}

					y = GameState.bodyPosY + 16;

					width = 64;
					height = 32;

					// Store the tile(s) that the ship is sat on
					if ((x >= 0 && x < inEntity.width && y >= 0 && y < inEntity.height))
					{
						int airY = y + halfHeight;

						if ((x >= 0 && x < inEntity.width && airY >= 0 && airY < inEntity.height))
							
						{
							GameState.levelGround = inEntity.map[x, y];
							GameState.levelAir = inEntity.map[x, airY];
						}
						else
						{
							GameState.levelGround = 0;
							GameState.levelAir = 0;
						}
					}
					else
					{
						GameState.levelGround = 0;
						GameState.levelAir = 0;
					}

					// CheckFlippers uses this to jump the ship and camera by one side width plus
					// two.
					halfWidth = 64;

					break;
				}

				// This uses the same layout as the moon at twice the scale: 128 columns per side,
				// with the far side starting at column 128.
				case Constant.ENTITY_PLANET:
				{
					// Requires data for a tile at a specific point
					x = GameState.bodyPosX + 128;
					if (GameState.flipSide)
					{
						x += 128;
					}
					y = GameState.bodyPosY + 32;

					width = 128;
					height = 64;

					// Store the tile(s) that the ship is sat on
					if (x >= 0 && x < inEntity.width && y >= 0 && y < inEntity.height)
					{
						int airY = y + halfHeight;

						if (x >= 0 && x < inEntity.width && airY >= 0 && airY < inEntity.height)
						{
							GameState.levelGround = inEntity.map[x, y];
							GameState.levelAir = inEntity.map[x, airY];
						}
						else
						{
							GameState.levelGround = 0;
							GameState.levelAir = 0;
						}
					}
					else
					{
						GameState.levelGround = 0;
						GameState.levelAir = 0;
					}

					halfWidth = 128;

					break;
				}

				// Gas giants have only one side, so there is no flipSide shift and halfWidth is
				// left as it was. bodyPosX -64 gives column 0.
				case Constant.ENTITY_GAS_GIANT:
				{
					// Requires data for a tile at a specific point
					x = GameState.bodyPosX + 64;
					y = GameState.bodyPosY + 32;

					width = 128;
					height = 64;

					// Store the tile(s) that the ship is sat on
					if (x >= 0 && x < inEntity.width && y >= 0 && y < inEntity.height)
					{
						int airY = y + halfHeight;

						if (x >= 0 && x < inEntity.width && airY >= 0 && airY < inEntity.height)
						{
							GameState.levelGround = inEntity.map[x, y];
							GameState.levelAir = inEntity.map[x, airY];
						}
						else
						{
							GameState.levelGround = 0;
							GameState.levelAir = 0;
						}
					}
					else
					{
						GameState.levelGround = 0;
						GameState.levelAir = 0;
					}

					break;
				}

				// Any other entity type, such as a station, reads only the ground tile. levelAir
				// is forced to 0, so no air-layer action applies there.
				default:
				{
					// Requires data for a tile at a specific point
					x = GameState.bodyPosX + 16;
					y = GameState.bodyPosY + 8;

					width = 32;
					height = 16;

					// Store the tile that the ship is sat on
					if (x >= 0 && x < inEntity.width && y >= 0 && y < inEntity.height)
					{
						GameState.levelGround = inEntity.map[x, y];
						GameState.levelAir = 0; // Nothing
					}
					else
					{
						GameState.levelGround = 0;
						GameState.levelAir = 0;
					}

					break;
				}
			}

			// Respond to key presses depending on current game state
			switch (GameState.userInterface)
			{
				// Interface 0 is the normal surface view. Movement and actions are accepted only
				// while no mining countdown is running and the perspective is the overview, so
				// starting to mine freezes the ship until mineTick returns to 0.
				case 0:
				{
					if (GameState.mineTick == 0 && GameState.perspective == Constant.OVERVIEW)
					{
						if (!GameState.captainsLogOpen)
						{
							// Each held arrow key moves one unit in this frame, so two keys give a
							// diagonal step. shipDirection ends as the last key tested.
							// CheckFlippers runs after each single step because it only matches
							// exact positions.
							if (input.upKey)
							{
								GameState.bodyPosY -= 1;
								GameState.shipDirection = Constant.DIRECTION_NORTH;
								
								// Check flippers
								CheckFlippers(inEntity, beeper);
							}
							if (input.downKey)
							{
								GameState.bodyPosY += 1;
								GameState.shipDirection = Constant.DIRECTION_SOUTH;
								
								// Check flippers
								CheckFlippers(inEntity, beeper);
							}
							if (input.leftKey)
							{
								GameState.bodyPosX -= 1;
								GameState.shipDirection = Constant.DIRECTION_WEST;
								
								// Check flippers
								CheckFlippers(inEntity, beeper);
							}
							if (input.rightKey)
							{
								GameState.bodyPosX += 1;
								GameState.shipDirection = Constant.DIRECTION_EAST;
								
								// Check flippers
								CheckFlippers(inEntity, beeper);
							}

							// Always update this variable after moving
							inEntity.lastPlayerX = GameState.bodyPosX;
							inEntity.lastPlayerY = GameState.bodyPosY;
						}

						if (!GameState.keyLock && !GameState.captainsLogOpen)
						{
							if (inEntity.type == Constant.ENTITY_MOON || inEntity.type == Constant.ENTITY_PLANET || inEntity.type == Constant.ENTITY_ROCKS || inEntity.type == Constant.ENTITY_GAS_GIANT)
							{
								if (GameState.inSystem != 0 || GameState.inEntity != 0) // Not home system or Earth
								{
									// x and y were computed from the position before this frame's
									// movement. Demolition, building and pickups therefore all act
									// on the tile that was under the ship at the start of the
									// frame.
									if (input.tKey || input.backSpaceKey)
									{
										// We have a broken telepopper
										if (AttributeUtil.Contains(GameState.damages, Constant.COMPONENT_DISMANTLED_TELEPOPPER))
										{
											beeper.Beep(Constant.ARP_FAIL, 50);
											GameUtil.SetWarning(GameState.text.GetText("damagedTelepopper"));
										}
										else
										{
											beeper.Beep(392, 50);

											// Always default to the left
											int minX = 0;
											// This limits the action to the side being viewed. On
											// a planet's far side (width 128), x must lie in
											// 128..255, and y must fall within one side's ground
											// rows.
											int maxX = width;
										
											// Entities with two sides need care about the side we are on
											if (inEntity.type == Constant.ENTITY_MOON || inEntity.type == Constant.ENTITY_PLANET)
											{
												// On opposite side
												if (GameState.flipSide)
												{
													// Redefine the area
													minX = width;
													maxX = width + width;
												}
											}

											// Safety check - only act within the current side
											if (x >= minX && x < maxX && y >= 0 && y < height)
											{
												// Destroying a hive
												if (inEntity.map[x, y] == 205)
												{
													// Demolishing hive tile 205 costs 1000 chits, lowers
													// rating 0 of the entity by 150 and sends a
													// transmission. Chits are clamped at zero
													// afterwards, so 400 chits become 0, not -600.
													GameUtil.SendTransmission(0, GameState.inSystem, GameState.inEntity,
														GameState.text.GetText("primeDirective"));
													GameState.headline = GameState.text.GetText("eventHiveDestroy") + inEntity.name;
													GameState.chits -= 1000;
													GameUtil.ModifyEntityRating(inEntity, 0, -150);

													if (GameState.chits < 0)
													{
														GameState.chits = 0;
													}
												}

												// Particles
												if (inEntity.map[x, y] != 0 || inEntity.map[x, y + height] != 0)
												{
													// Debris is emitted only when there was something to
													// remove, judged by the ground tile and by the tile
													// height rows below it.
													for (int i = 0; i < 8; i++)
													{
														EmitParticle(GameState.bodyPosX, GameState.bodyPosY);
													}
												}

												// In all cases - deconstruct, clear supply
												TileUtil.DeconstructTile(inEntity, x, y, true);
												// Clearing the supply values and setting supplyTicks
												// to 8 restarts propagation in ProcessMainTick. That
												// pass spreads supply one tile per tile tick while
												// supplyTicks is above zero.
												TileUtil.ClearSupply(inEntity, x, y);
												GameState.supplyTicks = 8;
											}
										}
									}
									else if (input.nKey)
									{
										// Just play the beep
										beeper.Beep(392, 50);

										// May begin mining
										if (TileUtil.TileIsMinable(GameState.levelGround))
										{
											// Although we have a broken telepopper
											if (AttributeUtil.Contains(GameState.damages, Constant.COMPONENT_DISMANTLED_TELEPOPPER))
											{
												GameUtil.SetWarning(GameState.text.GetText("telepopperMiningDoubled"));
												GameState.mineTick = 40;
											}
											else
											{
												// The mine timer falls by one every 100 ms and pays
												// out when it reaches 1. So 20 ticks is about two
												// seconds and the doubled 40 about four, and input
												// stays blocked meanwhile.
												GameState.mineTick = 20;
											}
										}
									}
									else if (input.lKey)
									{
										// We have a broken telepopper
										if (AttributeUtil.Contains(GameState.damages, Constant.COMPONENT_DISMANTLED_TELEPOPPER))
										{
											beeper.Beep(Constant.ARP_FAIL, 50);
											GameUtil.SetWarning(GameState.text.GetText("damagedTelepopper"));
										}
										else
										{
											// Is there a collection yard?
											bool hasYard = false;

											// Don't quite trust nested for loops... break if that tile is found
											for (int j = 0; j < inEntity.width && hasYard == false; j++)
											{
												// The search starts at row halfHeight, so only
												// air-layer tiles count. The loop conditions and the
												// break stop both loops at the first collection yard
												// (109) found.
												for (int k = halfHeight; k < inEntity.height && hasYard == false; k++)
												{
													if (inEntity.map[j, k] == 109)
													{
														hasYard = true;
														break;
													}
												}
											}

											if (hasYard)
											{
												// Collect the loot from the surface
												for (int i = 0; i < inEntity.inventory.GetLength(0); i++)
												{
													// Each inventory row holds a resource id at index 0
													// and an amount at index 1. Only rows where both are
													// positive are transferred, but every row is zeroed.
													if (inEntity.inventory[i, 0] > 0 && inEntity.inventory[i, 1] > 0)
													{
														InventoryUtil.Give(GameState.inventory, (byte) inEntity.inventory[i, 0], inEntity.inventory[i, 1]);
													}

													// Always zero-out, save some written code
													inEntity.inventory[i, 0] = 0;
													inEntity.inventory[i, 1] = 0;
												}

												beeper.Beep(392, 50);

												GameUtil.SetMessage(GameState.text.GetText("collected"));
											}
											else
											{
												beeper.Beep(Constant.ARP_FAIL, 50);
												GameUtil.SetMessage(GameState.text.GetText("noYard"));
											}
										}
									}
									else if (input.iKey)
									{
										// Just play the beep
										beeper.Beep(Constant.ARP_ENTER, 50);

										// Terraformer
										if (GameState.levelAir == 215)
										{
											GameState.userInterface = 1;
										}
										// Energy funnel
										else if (GameState.levelAir == 216 || GameState.levelAir == 217)
										{
											GameState.energyFunnelAimSystem = GameState.inSystem;
											GameState.energyFunnelAimEntity = GameState.inEntity;
											GameState.userInterface = 2;
										}
									}
								}
							}
							else if (inEntity.type == Constant.ENTITY_STATION)
							{
								// On stations these keys always fail. The damage transmission is
								// sent only when the last transmission did not already come from
								// this station, so holding the key does not repeat it.
								if (input.tKey || input.backSpaceKey || input.nKey)
								{
									beeper.Beep(Constant.ARP_FAIL, 50);

									// We have a broken telepopper
									if (AttributeUtil.Contains(GameState.damages, Constant.COMPONENT_DISMANTLED_TELEPOPPER))
									{
										GameUtil.SetWarning(GameState.text.GetText("damagedTelepopper"));
									}
									else
									{
										if (GameState.GetLastTransmission() == null ||
										    GameState.GetLastTransmission().systemIndex != GameState.inSystem ||
										    GameState.GetLastTransmission().entityIndex != GameState.inEntity)
										{
											GameUtil.SendTransmission(5,
												GameState.inSystem, GameState.inEntity,
												GameState.text.GetText("spaceStationDamage"));
										}
									}
								}
							}
						}

						if (!GameState.keyLock && !GameState.captainsLogOpen)
						{
							if (inEntity.type == Constant.ENTITY_MOON || inEntity.type == Constant.ENTITY_PLANET || inEntity.type == Constant.ENTITY_ROCKS || inEntity.type == Constant.ENTITY_GAS_GIANT)
							{
								if (GameState.inSystem != 0 || GameState.inEntity != 0) // Not home system or Earth
								{
									if (input.uKey)
									{
										// U toggles the build menu, and the beep reflects the new
										// state.
										GameState.buildMenuOpen = !GameState.buildMenuOpen;
										beeper.Beep(GameState.buildMenuOpen ? Constant.ARP_ENTER : Constant.ARP_MODE_CHANGE, 50);
									}
									
									if (GameState.buildMenuOpen)
									{
										if (input.minusKey)
										{
											beeper.Beep(Constant.ARP_MODE_CHANGE, 50);
											
											// buildChoice wraps in both directions: on a six-entry
											// menu, minus from 0 gives 5 and plus from 5 gives 0.
											if (GameState.buildChoice > 0)
											{
												GameState.buildChoice--;
											}
											else
											{
												GameState.buildChoice = (byte) (Constant.BUILD_MENU.Length - 1);
											}
										}
										else if (input.plusKey)
										{
											beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

											if (GameState.buildChoice < Constant.BUILD_MENU.Length - 1)
											{
												GameState.buildChoice++;
											}
											else
											{
												GameState.buildChoice = 0;
											}
										}

										if (input.enterKey || input.spaceKey)
										{
											// Always default to the left
											int minX = 0;
											// These are the same side limits that demolition uses.
											int maxX = width;
										
											// Entities with two sides need care about the side we are on
											if (inEntity.type == Constant.ENTITY_MOON || inEntity.type == Constant.ENTITY_PLANET)
											{
												// On opposite side
												if (GameState.flipSide)
												{
													// Redefine the area
													minX = width;
													maxX = width + width;
												}
											}

											// Safety check - only build within the current side
											if (x >= minX && x < maxX && y >= 0 && y < height)
											{
												// Easier to work with, now.
												BuildTemplate buildTemplate = Constant.BUILD_MENU[GameState.buildChoice];
											
												// Resources at the ready?
												bool hasResources = true;
												// Each resources row is a resource id and a required
												// amount, and any shortfall clears hasResources.
												// With buildUnlimited the check is bypassed and
												// nothing is taken from the inventory afterwards.
												for (int i = 0; i < buildTemplate.resources.GetLength(0); i++)
												{
													if (InventoryUtil.GetAmount(GameState.inventory, buildTemplate.resources[i, 0]) < buildTemplate.resources[i, 1])
													{
														hasResources = false;
													}
												}

												// Check unlimited resources cheat
												if (hasResources || GameState.buildUnlimited)
												{
													bool groundClear;

													// Special case for the mine
													if (Constant.BUILD_MENU[GameState.buildChoice].tile == 105)
													{
														// The mine (tile 105) needs any non-empty ground.
														// Other tiles need ground 98 or 99, except that on
														// rocks and gas giants, tiles that
														// TileUtil.RequiresGround rejects may also go on
														// empty ground (0).
														groundClear = GameState.levelGround != 0;
													}
													else
													{
														// Some tiles require something from the ground
														if (inEntity.type == Constant.ENTITY_ROCKS || inEntity.type == Constant.ENTITY_GAS_GIANT)
														{
															if (TileUtil.RequiresGround(Constant.BUILD_MENU[GameState.buildChoice].tile))
															{
																groundClear = GameState.levelGround == 98 ||
																              GameState.levelGround == 99;
															}
															else
															{
																// These tiles are OK on both since they may replace things
																groundClear = GameState.levelGround == 0 ||
																              GameState.levelGround == 98 ||
																              GameState.levelGround == 99;
															}
														}
														else
														{
															groundClear = GameState.levelGround == 98 ||
															              GameState.levelGround == 99;
														}
													}

													// 0, 15 and 17 form the set of air values treated as
													// open throughout this file. Building, hive
													// outbreaks, trojan moves and conveyors all test the
													// same three values.
													bool airClear = GameState.levelAir == 0 || GameState.levelAir == 15 ||
													                GameState.levelAir == 17;

													if (groundClear && airClear)
													{
														// Add the tile and clear supply
														TileUtil.AddTile(inEntity, x, y, Constant.BUILD_MENU[GameState.buildChoice].tile);
														TileUtil.ClearSupply(inEntity, x, y);
														GameState.supplyTicks = 8;

														if (!GameState.buildUnlimited)
														{
															// Expend resources
															for (int i = 0; i < buildTemplate.resources.GetLength(0); i++)
															{
																InventoryUtil.Take(GameState.inventory, buildTemplate.resources[i, 0], buildTemplate.resources[i, 1]);
															}
														}
														
														// GUI credit
														beeper.Beep(392, 50);
														GameUtil.SetMessage(GameState.text.GetTileName(Constant.BUILD_MENU[GameState.buildChoice].tile) +
														                    GameState.text.GetText("built"));
													}
													else
													{
														beeper.Beep(Constant.ARP_FAIL, 50);
														GameUtil.SetWarning(GameState.text.GetText("buildWarningNotClear"));
													}
												}
												else
												{
													beeper.Beep(Constant.ARP_FAIL, 50);
													GameUtil.SetWarning(GameState.text.GetText("buildWarningInsufficient"));
												}
											}
											else
											{
												beeper.Beep(Constant.ARP_FAIL, 50);
												GameUtil.SetWarning(GameState.text.GetText("buildWarningInvalid"));
											}
										}
									}
									else if (input.enterKey || input.spaceKey)
									{
										if (AttributeUtil.Contains(GameState.damages, Constant.COMPONENT_DISMANTLED_TELEPOPPER))
										{
											beeper.Beep(Constant.ARP_FAIL, 50);
											GameUtil.SetWarning(GameState.text.GetText("damagedTelepopper"));
										}
										else
										{
											// Credit action with a boop
											beeper.Beep(392, 50);

											// Collectible
											if (GameState.levelAir >= 240)
											{
												// Enter or space outside the build menu picks up the
												// item in the air tile. Values of 240 and above are
												// collectibles, while 1–14, 16–97 and 128–144 are
												// resources; 15 and all other values are left alone.
												AttributeUtil.Add(GameState.collectibles, GameState.levelAir);

												GameUtil.SetMessage(GameState.text.GetText("collectedCollectible") + GameState.text.GetTileName(GameState.levelAir));

												GameState.headline = GameState.text.GetText("eventCollectible") + inEntity.name;

												// The emptied tile becomes Tile.air on planets and
												// Tile.emptiness elsewhere, the same rule
												// ProcessMainTick uses for its empty value.
												if (inEntity.type != Constant.ENTITY_PLANET)
												{
													inEntity.map[x, y + height] = Tile.emptiness;
												}
												else
												{
													inEntity.map[x, y + height] = Tile.air;
												}

											}
											// Mineable resource
											else if (GameState.levelAir >= 1 && GameState.levelAir <= 14 || (GameState.levelAir >= 16 && GameState.levelAir <= 97) || (GameState.levelAir >= 128 && GameState.levelAir <= 144))
											{
												byte resource = TileUtil.GetResourceFromTile(GameState.levelAir);
												InventoryUtil.Give(GameState.inventory, resource);

												// Message
												if (GameState.lastMessageResource == resource)
												{
													// messageQuantity counts consecutive pickups of the
													// same resource. Three of one resource in a row show
													// x3, and a different resource restarts the count at
													// 1.
													GameState.messageQuantity++;
												}
												else
												{
													GameState.lastMessageResource = 0;
													GameState.messageQuantity = 1;
												}

												GameState.lastMessageResource = resource;
												GameUtil.SetMessage(GameState.text.GetText("received") +
												                    GameState.text.GetResourceName(TileUtil.GetResourceFromTile(GameState.levelAir))
												                    + " (x" + GameState.messageQuantity.ToString() + ")");

												if (inEntity.type != Constant.ENTITY_PLANET)
												{
													inEntity.map[x, y + height] = Tile.emptiness;
												}
												else
												{
													inEntity.map[x, y + height] = Tile.air;
												}
											}
										}
									}
								}
							}
							
							// F flips only moons and planets. It heads an else-if chain, so
							// pressing F suppresses refuelling and departure in the same frame.
							if (input.fKey)
							{
								// Some entities have two sides
								if (inEntity.type == Constant.ENTITY_MOON || inEntity.type == Constant.ENTITY_PLANET)
								{
									beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

									GameState.flipSide = !GameState.flipSide;
								}
							}
							// Refuel if possible
							else if (input.gKey || input.spaceKey || input.iKey || input.kKey)
							{
								// On a station, standing on ground tile 104 with any of these keys
								// calls GameUtil.Transition with the current location and 5.
								// Elsewhere, ground 126 sells one petroop for 100 chits until
								// maxPetroop is reached. Space also triggers the build or pickup
								// above in the same frame.
								if (inEntity.type == Constant.ENTITY_STATION)
								{
									// On a valid tile
									if (GameState.levelGround == 104)
									{
										// Credit action with a boop
										beeper.Beep(Constant.ARP_ENTER, 50);

										// Do the thing
										GameUtil.Transition(GameState.location, 5);
									}
								}
								else
								{
									// On a valid tile
									if (GameState.levelGround == 126)
									{
										// Have we not got enough already?
										if (GameState.petroop < GameState.maxPetroop)
										{
											// Can we afford it?
											if (GameState.chits >= 100 || GameState.buildUnlimited)
											{
												beeper.Beep(392, 50);

												// Example: 250 chits and 3 of 5 petroop become 150
												// chits and 4 petroop.
												GameState.chits -= 100;
												GameState.petroop += 1;
												GameUtil.SetMessage(GameState.text.GetText("fuelPumpSuccess"));
											}
											else
											{
												beeper.Beep(Constant.ARP_FAIL, 50);

												GameUtil.SetWarning(GameState.text.GetText("fuelPumpWarning"));
											}
										}
										else
										{
											GameUtil.SetMessage(GameState.text.GetText("fuelPumpFull"));
										}
									}
								}
							}
							// Depart
							else if (input.oKey)
							{
								// This records where and when the ship left and places the ship at
								// the body's orbital coordinates for the system view. It also
								// clears both levels so no old tile is acted on, and it drains any
								// funnel animation.
								beeper.Beep(Constant.ARP_MODE_CHANGE, 50);


								GameState.lastSystem = GameState.inSystem;
								GameState.lastEntity = GameState.inEntity;
								inEntity.absentTime = GameState.cosmosClock;
								GameState.systemPosX = inEntity.x;
								GameState.systemPosY = inEntity.y;
								GameState.levelAir = 0;
								GameState.levelGround = 0;
								GameUtil.Transition(Constant.LOCATION_SYSTEM, GameState.perspective);

								// Deplete any energy funnel
								GameState.energyFunnelFired = 0;
							}
						}
					}
					break;
				}

				case 1:
				{
					if (!GameState.captainsLogOpen)
					{
						// Interface 1 is the terraformer. On planets, left and right cycle subType
						// through 0–3 with wrap-around.
						if (inEntity.type == Constant.ENTITY_PLANET)
						{
							if (input.leftKey)
							{
								beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

								if (inEntity.subType > 0)
								{
									inEntity.subType--;
								}
								else
								{
									inEntity.subType = 3;
								}
							}
							if (input.rightKey)
							{
								beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

								if (inEntity.subType < 3)
								{
									inEntity.subType++;
								}
								else
								{
									inEntity.subType = 0;
								}
							}
						}

						if (input.tKey)
						{
							beeper.Beep(392, 50);

							// T picks one random cell across the whole map width and the first
							// height rows. Ground 98 becomes 99 and 99 becomes 101, and anything
							// else is unchanged, so a press may do nothing. G below does the same
							// but turns 99 into 100.
							int xPos = random.Next(inEntity.map.GetLength(0));
							int yPos = random.Next(height);

							if (inEntity.map[xPos, yPos] == 98)
							{
								inEntity.map[xPos, yPos] = 99;
							}
							else if (inEntity.map[xPos, yPos] == 99)
							{
								inEntity.map[xPos, yPos] = 101;
							}
						}

						if (input.gKey)
						{
							beeper.Beep(392, 50);

							int xPos = random.Next(inEntity.map.GetLength(0));
							int yPos = random.Next(height);

							if (inEntity.map[xPos, yPos] == 98)
							{
								inEntity.map[xPos, yPos] = 99;
							}
							else if (inEntity.map[xPos, yPos] == 99)
							{
								inEntity.map[xPos, yPos] = 100;
							}
						}

						// L or O returns to the surface view.
						if (input.lKey || input.oKey)
						{
							beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

							GameState.userInterface = 0;
						}
					}
					break;
				}

				case 2:
				{
					// Charge the funnel from the local sun
					if (GameState.levelAir == 216)
					{
						// Interface 2 is the energy funnel. An uncharged funnel (216) in a system
						// with a sun charges on F: the system is downgraded and the tile becomes
						// 217. levelAir is only reread next frame, so aiming cannot begin in the
						// same frame.
						if (GameUtil.SystemHasSun(inSystem))
						{
							if (input.fKey)
							{
								inSystem.Downgrade();
								inEntity.map[x, y + halfHeight] = 217;
							}
						}
					}

					if (GameState.levelAir == 217)
					{
						// Zoomed out, aiming walks between systems; zoomed in, it walks through
						// the chosen system's entity slots.
						System system = GameState.systems[GameState.energyFunnelAimSystem];

						if (GameState.energyFunnelZoomedIn)
						{
							if (input.upKey)
							{
								beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

								// Up and down cycle the entity index with wrap-around; with 4
								// slots, up from 0 gives 3.
								if (GameState.energyFunnelAimEntity > 0)
								{
									GameState.energyFunnelAimEntity--;
								}
								else
								{
									GameState.energyFunnelAimEntity = system.entities.Length - 1;
								}
							}
							else if (input.downKey)
							{
								beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

								if (GameState.energyFunnelAimEntity < system.entities.Length - 1)
								{
									GameState.energyFunnelAimEntity += 1;
								}
								else
								{
									GameState.energyFunnelAimEntity = 0;
								}
							}
							
							// Zoom out
							if (input.oKey)
							{
								GameState.energyFunnelZoomedIn = false;
							}

							// Firing needs a non-null target slot and is refused when the target
							// is the body the ship is on.
							if (system.entities.Length != 0 && system.entities[GameState.energyFunnelAimEntity] != null &&
							    input.pKey)
							{
								// Can't fire at ourselves
								if (GameState.energyFunnelAimSystem == GameState.inSystem &&
								    GameState.energyFunnelAimEntity == GameState.inEntity)
								{
									GameUtil.SetWarning(GameState.text.GetText("energyFunnelSelf"));
								}
								else
								{
									// Burn
									system.entities[GameState.energyFunnelAimEntity] = null;

									// Update the tile
									inEntity.map[x, y + halfHeight] = 216;

									// Take control of the animation
									GameState.energyFunnelFired = 16;

									// The target has been removed by nulling its slot, and the
									// funnel is back to uncharged 216. energyFunnelFired counts
									// down once per second, so it lasts 16 seconds.
									// energyFunnelDrawToX climbs by one every 10 ms up to 255,
									// which takes about 2.5 seconds.
									GameState.energyFunnelFiredPosX = GameState.bodyPosX;
									GameState.energyFunnelFiredPosY = GameState.bodyPosY;

									GameState.energyFunnelDrawToX = 0;

									// Done
									GameState.userInterface = 0;
								}
							}
						}
						else
						{
							// Get direction to travel using n, e, s, w system index
							if (input.upKey)
							{
								// Zoomed out, the arrows follow the system's n, s, w and e links.
								// A value of -1 means there is no neighbour and gives a fail beep,
								// and a successful move resets the aim to entity 0.
								if (system.n > -1)
								{
									beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

									GameState.energyFunnelAimSystem = system.n;
									GameState.energyFunnelAimEntity = 0;
								}
								else
								{
									beeper.Beep(Constant.ARP_FAIL, 50);
								}
							}
							else if (input.downKey)
							{
								if (system.s > -1)
								{
									beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

									GameState.energyFunnelAimSystem = system.s;
									GameState.energyFunnelAimEntity = 0;
								}
								else
								{
									beeper.Beep(Constant.ARP_FAIL, 50);
								}
							}
							else if (input.leftKey)
							{
								if (system.w > -1)
								{
									beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

									GameState.energyFunnelAimSystem = system.w;
									GameState.energyFunnelAimEntity = 0;
								}
								else
								{
									beeper.Beep(Constant.ARP_FAIL, 50);
								}
							}
							else if (input.rightKey)
							{
								if (system.e > -1)
								{
									beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

									GameState.energyFunnelAimSystem = system.e;
									GameState.energyFunnelAimEntity = 0;
								}
								else
								{
									beeper.Beep(Constant.ARP_FAIL, 50);
								}
							}
							
							// Zoom in
							if (input.iKey)
							{
								GameState.energyFunnelZoomedIn = true;
							}
						}
					}

					// L leaves the funnel screen whether or not the funnel was charged or fired.
					if (!GameState.captainsLogOpen && input.lKey)
					{
						beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

						GameState.userInterface = 0;
					}
					break;
				}
			}

			// Now process the clock
			long millis = ProgramUtil.GetMillis();

			// Orbital movement
			if (millis >= lastMovementUpdate + 30L)
			{
				// Every 30 ms each body's position is recomputed from its angle and distance on an
				// ellipse half as tall as it is wide. With distance 100, angle 0 gives (0, -50)
				// and angle 90 gives (100, 0).
				if (inSystem.entities.Length > 0)
				{
					foreach (Entity entity in inSystem.entities)
					{
						if (entity != null)
						{
							entity.x = (int) (Math.Sin(entity.angle * Constant.ANGLE_TO_RADIAN) * entity.distance);
							entity.y = (int) (-Math.Cos(entity.angle * Constant.ANGLE_TO_RADIAN) * 0.5 * entity.distance);
						}
					}
				}

				lastMovementUpdate = millis;
			}

			// Once per second the funnel countdown drops by one and every body advances one
			// degree, so a full orbit takes 360 seconds.
			if (millis >= lastSystemUpdate + 1000L)
			{
				// Count down the energy funnel animation
				if (GameState.energyFunnelFired > 0)
				{
					GameState.energyFunnelFired--;
				}

				// Advance the orbits
				foreach (Entity entity in inSystem.entities)
				{
					if (entity != null)
					{
						entity.angle++;

						if (entity.angle >= 360) entity.angle -= 360;
					}
				}

				lastSystemUpdate = millis;
			}

			if (millis >= lastMineUpdate + 100L)
			{
				// Mining pays out when the countdown is at 1 and then drops to 0, which frees
				// input. The ground is checked again before paying out.
				if (GameState.mineTick > 0)
				{
					if (GameState.mineTick == 1)
					{
						// Safety
						if (TileUtil.TileIsMinable(GameState.levelGround))
						{
							// Credit action with a boop
							beeper.Beep(392, 50);

							// Take the resource to the inventory
							byte resource = TileUtil.GetResourceFromTile(GameState.levelGround);
							InventoryUtil.Give(GameState.inventory, resource);

							// Message
							if (GameState.lastMessageResource == resource)
							{
								GameState.messageQuantity++;
							}
							else
							{
								GameState.lastMessageResource = 0;
								GameState.messageQuantity = 1;
							}

							GameState.lastMessageResource = resource;
							GameUtil.SetMessage(GameState.text.GetText("received") + GameState.text.GetResourceName(TileUtil.GetResourceFromTile(GameState.levelGround)) + " (x" + GameState.messageQuantity.ToString() + ")");

							for (int i = 0; i < 8; i++)
							{
								EmitParticle(GameState.bodyPosX, GameState.bodyPosY);
							}
						}
					}

					// Advance the ticker no matter what
					GameState.mineTick--;
				}

				lastMineUpdate = millis;
			}

			// cosmosTick is decremented on every 50 ms pass. The cosmos update runs when it is 0
			// and resets it to COSMOS_UPDATE_RATE before that same decrement. With a rate of 4,
			// the update runs on every fourth pass, at least 200 ms apart.
			if (millis >= lastCosmosUpdate + 50L)
			{
				if (GameState.cosmosTick == 0)
				{
					if (inEntity.type == Constant.ENTITY_MOON || inEntity.type == Constant.ENTITY_PLANET || inEntity.type == Constant.ENTITY_ROCKS || inEntity.type == Constant.ENTITY_GAS_GIANT)
					{
						// Process tile-based game logic
						ProcessTiles(inSystem, inEntity);

						// Settle the inventory rates every few ticks
						GameState.deltaTicks++;

						// Rates are settled on every eleventh cosmos update on a surface body:
						// deltaTicks counts 1..11, fires on 11 and restarts at 0.
						if (GameState.deltaTicks > 10)
						{
							InventoryUtil.AffirmRates(inEntity.inventory);
							InventoryUtil.ResetRates(inEntity.inventory);
							GameState.deltaTicks = 0;
						}
					}

					GameState.cosmosTick = Constant.COSMOS_UPDATE_RATE;

					// Occasional hive outbreak
					if ((GameState.cosmosClock > 0L) && (GameState.cosmosClock % 700L == 0L))
					{
						// Outbreaks happen when cosmosClock is a positive multiple of 700, tested
						// before the clock is incremented below. On a moon or planet, a random
						// ground cell of 98–101 with open air above becomes a hive, and an
						// existing hive there is deconstructed instead. These writes go to map
						// after ProcessTiles has finished, so the next tick's copy keeps them.
						if ((GameState.inSystem != 0 || GameState.inEntity != 0)) // Not home system
						{
							if (inEntity.type == Constant.ENTITY_MOON || inEntity.type == Constant.ENTITY_PLANET)
							{
								// Random position on the ground
								int xPos = random.Next(inEntity.width);
								int yPos = random.Next(height);

								switch (inEntity.map[xPos, yPos])
								{
									case 98:
									case 99:
									case 100:
									case 101:
									{
										// Above ground
										byte air = inEntity.map[xPos, yPos + height];

										// Completely exposed
										if (air == 0 || air == 15 || air == 17)
										{
											inEntity.map[xPos, yPos] = 205;
										}

										break;
									}

									case 205:
									{
										TileUtil.DeconstructTile(inEntity, xPos, yPos, false);

										break;
									}
								}
							}
						}
					}

					GameUtil.CheckForDamage();

					// Planets move slowly...
					GameState.cosmosClock++;

					// The galaxy turns 0.1 degrees backwards per cosmos update and is kept within
					// 0–360.
					GameState.galaxyAngle += -0.1f;

					if (GameState.galaxyAngle > 360f)
					{
						GameState.galaxyAngle -= 360f;
					}
					if (GameState.galaxyAngle < 0f)
					{
						GameState.galaxyAngle += 360f;
					}
				}

				GameState.cosmosTick--;

				lastCosmosUpdate = millis;
			}

			// Update the particle positions
			if (millis >= lastParticlesUpdate + 10L)
			{
				// Energy funnel line draw animation
				if (GameState.energyFunnelDrawToX < 255)
				{
					GameState.energyFunnelDrawToX++;
				}

				// Add a trail particle if the ship is moving
				if (GameState.bodyPosX != GameState.lastBodyPosX || GameState.bodyPosY != GameState.lastBodyPosY)
				{
					// lastBodyPos is only updated here, so moving means the position changed since
					// the previous 10 ms pass. The trail particle gets DIRECTION_COUNT as its
					// direction. Unless that value equals a direction matched below, the particle
					// stays where it is and just counts down its 0–49 ticks.
					EmitParticle(Constant.DIRECTION_COUNT, GameState.bodyPosX, GameState.bodyPosY, random.Next(50), GameState.engineColour);
				}

				GameState.lastBodyPosX = GameState.bodyPosX;
				GameState.lastBodyPosY = GameState.bodyPosY;

				// Update all particles
				foreach (Particle particle in GameState.particles)
				{
					// Each live particle moves one unit per pass along its direction, and
					// diagonals move in both axes. Once its ticks reach 0 it is left alone, and
					// EmitParticle can reuse its slot.
					if (particle != null && particle.ticks > 0)
					{
						switch (particle.dir)
						{
							case Constant.DIRECTION_NORTH:
							{
								particle.y -= 1;
								break;
							}

							case Constant.DIRECTION_SOUTH:
							{
								particle.y += 1;
								break;
							}

							case Constant.DIRECTION_EAST:
							{
								particle.x += 1;
								break;
							}

							case Constant.DIRECTION_WEST:
							{
								particle.x -= 1;
								break;
							}

							case Constant.DIRECTION_NORTHEAST:
							{
								particle.x += 1;
								particle.y -= 1;
								break;
							}

							case Constant.DIRECTION_NORTHWEST:
							{
								particle.x -= 1;
								particle.y -= 1;
								break;
							}

							case Constant.DIRECTION_SOUTHEAST:
							{
								particle.x += 1;
								particle.y += 1;
								break;
							}

							case Constant.DIRECTION_SOUTHWEST:
							{
								particle.x -= 1;
								particle.y += 1;
								break;
							}
						}

						// Countdown
						particle.ticks--;
					}
				}

				lastParticlesUpdate = millis;
			}

			// Cloud behaviour
			if (inEntity.type == Constant.ENTITY_PLANET)
			{
				// Calculate the cloud limits (only happens if nulled by entry to the surface)
				if (GameState.cloudLimits == null)
				{
					// On a planet with no cloud limits yet, the limits are computed and Process
					// returns, skipping the cloud step for this frame only. This is the last step,
					// so nothing else is skipped.
					InitialisationUtil.CalculateCloudLimits(inEntity);
					return;
				}

				if (millis >= lastCloudsUpdate + 500L)
				{
					for (int i = 0; i < GameState.clouds.Length; i++)
					{
						Cloud cloud = GameState.clouds[i];

						if (cloud != null)
						{
							// Clouds drift one column left every 500 ms, and a cloud on row 0 or
							// beyond cloudLimits is removed. Wrap example: with a limit of 20 for
							// its row, a cloud passing below column 41 reappears at column 87.
							if (cloud.y > 0 && cloud.y < GameState.cloudLimits.Length)
							{
								cloud.x--;

								if (cloud.x < (64 - GameState.cloudLimits[cloud.y]) - 3)
								{
									cloud.x = 64 + GameState.cloudLimits[cloud.y] + 3;
								}
							}
							else
							{
								GameState.clouds[i] = null;
							}
						}
					}

					lastCloudsUpdate = millis;
				}
			}
		}

		/// <summary>
		/// Runs one tile tick. map is copied into tempMap, and the three passes read map as the
		/// start-of-tick state while writing results into tempMap (sometimes also into map so later
		/// checks in the same tick see them). supplyTicks then drops by one and tempMap is copied
		/// back. The copy loops assume tempMap is at least width by height.
		/// </summary>
		private static void ProcessTiles(System inSystem, Entity inEntity)
		{
			// For each tile, store the map somewhere safe for half a cycle (so there are no race conditions)
			for (int i = 0; i < inEntity.width; i++)
			{
				for (int j = 0; j < inEntity.height; j++)
				{
					// Copy tile
					inEntity.tempMap[i, j] = inEntity.map[i, j];
				}
			}

			// The pre-tick must run first, because it rewrites conveyor directions in both maps,
			// and the main tick reads them.
			ProcessPreTick(inSystem, inEntity);

			// Now mess around with the main map, using the map copy as information when needed
			ProcessMainTick(inSystem, inEntity);

			// Check for completed superstructures
			ProcessSuperStructures(inSystem, inEntity);

			// Decrement this if required
			if (GameState.supplyTicks > 0)
			{
				// supplyTicks falls once per tile tick, so a restart at 8 allows eight propagation
				// steps.
				GameState.supplyTicks--;
			}

			// Transfer over
			for (int i = 0; i < inEntity.width; i++)
			{
				for (int j = 0; j < inEntity.height; j++)
				{
					inEntity.map[i, j] = inEntity.tempMap[i, j];
				}
			}
		}

		/// <summary>
		/// Sets the direction of conveyors next to each junction (120) that carries an item. A
		/// neighbouring conveyor (116/117 to the west or east, 118/119 to the north or south) gets
		/// one value when it carries the same item as the junction and the other value when it does
		/// not. For example, a west neighbour holding the same item becomes 116, otherwise 117. The
		/// loops skip the outermost columns and ground rows so neighbours are always in range, and
		/// both maps are written so the main tick sees the change.
		/// </summary>
		private static void ProcessPreTick(System system, Entity inEntity)
		{
			for (int i = 1; i < inEntity.width - 1; i++)
			{
				for (int j = 1; j < halfHeight - 1; j++)
				{
					// Junction
					if (inEntity.tempMap[i, j] == 120)
					{
						// Junction carrying something
						if (inEntity.tempMap[i, j + halfHeight] != 0 &&
						    inEntity.tempMap[i, j + halfHeight] != 15 &&
						    inEntity.tempMap[i, j + halfHeight] != 17)
						{
							// West
							if (inEntity.tempMap[i - 1, j] == 116 ||
							    inEntity.tempMap[i - 1, j] == 117)
							{
								if (inEntity.tempMap[i - 1, j + halfHeight] == inEntity.tempMap[i, j + halfHeight])
								{
									// Match
									inEntity.tempMap[i - 1, j] = 116;
									inEntity.map[i - 1, j] = 116;
								}
								else
								{
									// Must flip
									inEntity.tempMap[i - 1, j] = 117;
									inEntity.map[i - 1, j] = 117;
								}
							}
						
							// East
							if (inEntity.tempMap[i + 1, j] == 116 ||
							    inEntity.tempMap[i + 1, j] == 117)
							{
								if (inEntity.tempMap[i + 1, j + halfHeight] == inEntity.tempMap[i, j + halfHeight])
								{
									// Match
									inEntity.tempMap[i + 1, j] = 117;
									inEntity.map[i + 1, j] = 117;
								}
								else
								{
									// Must flip
									inEntity.tempMap[i + 1, j] = 116;
									inEntity.map[i + 1, j] = 116;
								}
							}
						
							// North
							if (inEntity.tempMap[i, j - 1] == 118 ||
							    inEntity.tempMap[i, j - 1] == 119)
							{
								if (inEntity.tempMap[i, j + halfHeight - 1] == inEntity.tempMap[i, j + halfHeight])
								{
									// Match
									inEntity.tempMap[i, j - 1] = 119;
									inEntity.map[i, j - 1] = 119;
								}
								else
								{
									// Must flip
									inEntity.tempMap[i, j - 1] = 118;
									inEntity.map[i, j - 1] = 118;
								}
							}
						
							// South
							if (inEntity.tempMap[i, j + 1] == 118 ||
							    inEntity.tempMap[i, j + 1] == 119)
							{
								if (inEntity.tempMap[i, j + 1 + halfHeight] == inEntity.tempMap[i, j + halfHeight])
								{
									// Match
									inEntity.tempMap[i, j + 1] = 118;
									inEntity.map[i, j + 1] = 118;
								}
								else
								{
									// Must flip
									inEntity.tempMap[i, j + 1] = 119;
									inEntity.map[i, j + 1] = 119;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Visits every cell once, column by column. Ground rows handle supply propagation and
		/// hives; air rows handle building effects, trojans, and then items according to the ground
		/// tile beneath. Most reads come from map and writes go to tempMap, but the writes some
		/// cases make straight into map are seen by cells visited later in the same pass.
		/// </summary>
		private static void ProcessMainTick(System system, Entity inEntity)
		{
			// Power tile 110 only feeds wires when the system type is not 1, 3 or 7.
			bool systemLit = system.type != 1 && system.type != 7 && system.type != 3;

			// Clear type
			byte empty = inEntity.type == Constant.ENTITY_PLANET ? Tile.air : Tile.emptiness;

			// empty is Tile.air on planets and Tile.emptiness elsewhere; removed items and trojans
			// leave this value behind.
			for (int i = 0; i < inEntity.width; i++)
			{
				for (int j = 0; j < inEntity.height; j++)
				{
					if (j < halfHeight) // Ground layer
					{
						// Supply propagation
						if (GameState.supplyTicks > 0)
						{
							// While supplyTicks is positive, each monorail (185–191), road
							// (193–195) or wire (197–203) writes its own value minus one into each
							// neighbour that the matching TileUtil test accepts. The source is
							// read from map, so supply spreads one tile per tick. A wire at 200
							// makes an accepted neighbour 199 this tick, and that neighbour can
							// pass on 198 on the next tick.
							byte tile = inEntity.map[i, j];

							switch (tile)
							{
								// Monorails
								case 185:
								case 186:
								case 187:
								case 188:
								case 189:
								case 190:
								case 191:
								{
									// West
									if (TileUtil.IsLesserMonorail(inEntity, i - 1, j, inEntity.map[i, j]))
									{
										inEntity.tempMap[i - 1, j] = (byte)(inEntity.map[i, j] - 1);
									}

									// East
									if (TileUtil.IsLesserMonorail(inEntity, i + 1, j, inEntity.map[i, j]))
									{
										inEntity.tempMap[i + 1, j] = (byte)(inEntity.map[i, j] - 1);
									}

									// North
									if (TileUtil.IsLesserMonorail(inEntity, i, j - 1, inEntity.map[i, j]))
									{
										inEntity.tempMap[i, j - 1] = (byte)(inEntity.map[i, j] - 1);
									}

									// South
									if (TileUtil.IsLesserMonorail(inEntity, i, j + 1, inEntity.map[i, j]))
									{
										inEntity.tempMap[i, j + 1] = (byte)(inEntity.map[i, j] - 1);
									}
									break;
								}

								// Roads
								case 193:
								case 194:
								case 195:
								{
									// West
									if (TileUtil.IsLesserRoad(inEntity, i - 1, j, inEntity.map[i, j]))
									{
										inEntity.tempMap[i - 1, j] = (byte)(inEntity.map[i, j] - 1);
									}

									// East
									if (TileUtil.IsLesserRoad(inEntity, i + 1, j, inEntity.map[i, j]))
									{
										inEntity.tempMap[i + 1, j] = (byte)(inEntity.map[i, j] - 1);
									}

									// North
									if (TileUtil.IsLesserRoad(inEntity, i, j - 1, inEntity.map[i, j]))
									{
										inEntity.tempMap[i, j - 1] = (byte)(inEntity.map[i, j] - 1);
									}

									// South
									if (TileUtil.IsLesserRoad(inEntity, i, j + 1, inEntity.map[i, j]))
									{
										inEntity.tempMap[i, j + 1] = (byte)(inEntity.map[i, j] - 1);
									}
									break;
								}

								// Wires
								case 197:
								case 198:
								case 199:
								case 200:
								case 201:
								case 202:
								case 203:
								{
									// West
									if (TileUtil.IsLesserWire(inEntity, i - 1, j, inEntity.map[i, j]))
									{
										inEntity.tempMap[i - 1, j] = (byte)(inEntity.map[i, j] - 1);
									}

									// East
									if (TileUtil.IsLesserWire(inEntity, i + 1, j, inEntity.map[i, j]))
									{
										inEntity.tempMap[i + 1, j] = (byte)(inEntity.map[i, j] - 1);
									}

									// North
									if (TileUtil.IsLesserWire(inEntity, i, j - 1, inEntity.map[i, j]))
									{
										inEntity.tempMap[i, j - 1] = (byte)(inEntity.map[i, j] - 1);
									}

									// South
									if (TileUtil.IsLesserWire(inEntity, i, j + 1, inEntity.map[i, j]))
									{
										inEntity.tempMap[i, j + 1] = (byte)(inEntity.map[i, j] - 1);
									}
									break;
								}
							}
						}

						// Hives release trojans
						if (inEntity.map[i, j] == 205)
						{
							// Each hive has a 1 in 100 chance per tick to release a trojan (204).
							// It goes into an open air cell next to the air above the hive, in one
							// of four random directions, and each direction has its own edge
							// check. It is written into map directly, not into tempMap.
							if (random.Next(100) == 0)
							{
								int blastDir = random.Next(4);

								switch (blastDir)
								{
									case 0:
									{
										if (j > 0)
										{
											if (inEntity.map[i, (j + halfHeight) - 1] == 0
											|| inEntity.map[i, (j + halfHeight) - 1] == 15
											|| inEntity.map[i, (j + halfHeight) - 1] == 17)
											{
												inEntity.map[i, (j + halfHeight) - 1] = 204;
											}
										}

										break;
									}

									case 1:
									{
										if (i < inEntity.width - 1)
										{
											if (inEntity.map[i + 1, j + halfHeight] == 0
											|| inEntity.map[i + 1, j + halfHeight] == 15
											|| inEntity.map[i + 1, j + halfHeight] == 17)
											{
												inEntity.map[i + 1, j + halfHeight] = 204;
											}
										}

										break;
									}

									case 2:
									{
										if (j < halfHeight - 1)
										{
											if (inEntity.map[i, j + halfHeight + 1] == 0
											|| inEntity.map[i, j + halfHeight + 1] == 15
											|| inEntity.map[i, j + halfHeight + 1] == 17)
											{
												inEntity.map[i, j + halfHeight + 1] = 204;
											}
										}
										break;
									}

									case 3:
									{
										if (i > 0
										&& (inEntity.map[i - 1, j + halfHeight] == 0
										    || inEntity.map[i - 1, j + halfHeight] == 15
										    || inEntity.map[i - 1, j + halfHeight] == 17))
										{
											inEntity.map[i - 1, j + halfHeight] = 204;
										}
										
										break;
									}
								}
							}
						}
					}
					else // Air layer
					{
						// The air tiles listed first have their own handling and continue to the
						// next cell. Any other value is an item, and its behaviour depends on the
						// ground below.
						switch (inEntity.map[i, j])
						{
							// Some tiles have no dynamic behaviour
							case 0:
							case 15:
							case 17:
							case 95:
							case 103:
							case 104:
							case 107:
							case 108:
							case 124:
							case 125:
							case 126:
							case 212:
							case 214:
							case 215:
							case 216:
							case 217:
							{
								continue;
							}

							case 94:
							{
								if (j > 0)
								{
									// Tile 94 raises rating 1 of the entity by one on every tick.
									GameUtil.ModifyEntityRating(inEntity, 1, 1);
								}

								continue;
							}

							// Mine
							case 105:
							{
								// A mine (105) works only next to a populated road and a 198 wire,
								// with an empty tile at (i, j - 1). On each such tick it copies a
								// ground resource of 2–10 or 12–14 into that tile.
								if (j > 0 && TileUtil.IsAdjacentToPopulatedRoad(inEntity, i, j - halfHeight) &&
								    TileUtil.IsAdjacentToWire(198, inEntity, i, j - halfHeight) &&
								    TileUtil.TileIsEmpty(inEntity.map[i, j - 1]))
								{
									GameState.poweredMineFlag = true;

									byte resource = inEntity.tempMap[i, j - halfHeight];

									if ((resource >= 2 && resource <= 10) || (resource >= 12 && resource <= 14))
									{
										inEntity.tempMap[i, j - 1] = resource;
									}
								}

								continue;
							}

							case 106:
							{
								// Tile 106 with a 199 wire turns its ground into an item: 1 gives
								// 32, 11 gives 42, 16 gives 142 and 98 gives 46. On any other
								// ground it absorbs a trojan from one of its four neighbours,
								// emptying that cell and placing 128 at (i, j - 1).
								if (j > 0 && TileUtil.IsAdjacentToPopulatedRoad(inEntity, i, j - halfHeight) &&
								    TileUtil.IsAdjacentToWire(199, inEntity, i, j - halfHeight) &&
								    TileUtil.TileIsEmpty(inEntity.map[i, j - 1]))
								{
									byte ground = inEntity.tempMap[i, j - halfHeight];

									switch (ground)
									{
										case 1:
										{
											inEntity.tempMap[i, j - 1] = 32;
											break;
										}

										case 11:
										{
											inEntity.tempMap[i, j - 1] = 42;
											break;
										}

										case 16:
										{
											inEntity.tempMap[i, j - 1] = 142;
											break;
										}

										case 98:
										{
											inEntity.tempMap[i, j - 1] = 46;
											break;
										}

										default:
										{
											// Absorb adjacent trojans
											if (i > 0 && inEntity.tempMap[i - 1, j] == 204)
											{
												inEntity.tempMap[i - 1, j] = empty;
												inEntity.map[i - 1, j] = empty;

												inEntity.tempMap[i, j - 1] = 128;
											}

											if (i < inEntity.width - 1 && inEntity.tempMap[i + 1, j] == 204)
											{
												inEntity.tempMap[i + 1, j] = empty;
												inEntity.map[i + 1, j] = empty;

												inEntity.tempMap[i, j - 1] = 128;
											}
											
											// A trojan already at (i, j - 1) is replaced where it
											// stands rather than emptied.
											if (j > 0 && inEntity.tempMap[i, j - 1] == 204)
											{
												inEntity.map[i, j - 1] = 128;
												inEntity.tempMap[i, j - 1] = 128;
											}

											if (j < inEntity.height - 1 && inEntity.tempMap[i, j + 1] == 204)
											{
												inEntity.tempMap[i, j + 1] = empty;
												inEntity.map[i, j + 1] = empty;

												inEntity.tempMap[i, j - 1] = 128;
											}

											break;
										}
									}
								}

								continue;
							}

							// Collection Yard
							case 109:
							{
								if (j > 0)
								{
									if (TileUtil.IsAdjacentToPopulatedRoad(inEntity, i, j - halfHeight) &&
									    TileUtil.IsAdjacentToWire(198, inEntity, i, j - halfHeight))
									{
										// This flag is only ever set to true in this file.
										GameState.poweredYardFlag = true;
									}
								}

								continue;
							}

							case 110:
							{
								// In a lit system, tile 110 sets every adjacent wire to 200 on
								// each tick, making it a source for the propagation above. Tile
								// 111 below does the same with 203 whether the system is lit or
								// not.
								if (systemLit)
								{
									if (TileUtil.IsWire(inEntity, i - 1, j - halfHeight))
									{
										inEntity.tempMap[i - 1, j - halfHeight] = 200;
									}

									if (TileUtil.IsWire(inEntity, i + 1, j - halfHeight))
									{
										inEntity.tempMap[i + 1, j - halfHeight] = 200;
									}

									if (TileUtil.IsWire(inEntity, i, j - 1 - halfHeight))
									{
										inEntity.tempMap[i, j - 1 - halfHeight] = 200;
									}

									if (TileUtil.IsWire(inEntity, i, j + 1 - halfHeight))
									{
										inEntity.tempMap[i, j + 1 - halfHeight] = 200;
									}
								}

								continue;
							}

							case 111:
							{
								if (TileUtil.IsWire(inEntity, i - 1, j - halfHeight))
								{
									inEntity.tempMap[i - 1, j - halfHeight] = 203;
								}

								if (TileUtil.IsWire(inEntity, i + 1, j - halfHeight))
								{
									inEntity.tempMap[i + 1, j - halfHeight] = 203;
								}

								if (TileUtil.IsWire(inEntity, i, j - 1 - halfHeight))
								{
									inEntity.tempMap[i, j - 1 - halfHeight] = 203;
								}

								if (TileUtil.IsWire(inEntity, i, j + 1 - halfHeight))
								{
									inEntity.tempMap[i, j + 1 - halfHeight] = 203;
								}

								continue;
							}

							case 121:
							{
								// Tile 121 turns into 103 as soon as any neighbouring air cell
								// holds 17. Its supply is then cleared, propagation restarts and
								// rating 1 drops by 25. Otherwise it sets adjacent roads to 195
								// and adjacent monorails to 191 on each tick.
								bool pollute = false;
								
								// Possibly pollution nearby
								if ((i > 0 && inEntity.tempMap[i - 1, j] == 17)
								    || (i < inEntity.width - 1 && inEntity.tempMap[i + 1, j] == 17)
								    || (j > 0 && inEntity.tempMap[i, j - 1] == 17)
								    || (j < inEntity.height - 1 && inEntity.tempMap[i, j + 1] == 17))
								{
									pollute = true;
								}

								if (pollute)
								{
									inEntity.tempMap[i, j] = 103;
									
									TileUtil.ClearSupply(inEntity, i, j - halfHeight);
									TileUtil.ClearTempSupply(inEntity, i, j - halfHeight);
									GameState.supplyTicks = 8;
									
									GameUtil.ModifyEntityRating(inEntity, 1, -25);
									
									GameState.headline = GameState.text.GetText("eventPollution") + inEntity.name;
								}
								else
								{
									// Needs conversion
									if (TileUtil.IsRoad(inEntity, i - 1, j - halfHeight))
									{
										inEntity.tempMap[i - 1, j - halfHeight] = 195;
									}
									
									// Needs conversion
									if (TileUtil.IsRoad(inEntity, i + 1, j - halfHeight))
									{
										inEntity.tempMap[i + 1, j - halfHeight] = 195;
									}

									// Needs conversion
									if (TileUtil.IsRoad(inEntity, i, j - 1 - halfHeight))
									{
										inEntity.tempMap[i, j - 1 - halfHeight] = 195;
									}
									
									// Needs conversion
									if (TileUtil.IsRoad(inEntity, i, j + 1 - halfHeight))
									{
										inEntity.tempMap[i, j + 1 - halfHeight] = 195;
									}
									
									// Needs conversion
									if (TileUtil.IsMonorail(inEntity, i - 1, j - halfHeight))
									{
										inEntity.tempMap[i - 1, j - halfHeight] = 191;
									}
									
									// Needs conversion
									if (TileUtil.IsMonorail(inEntity, i + 1, j - halfHeight))
									{
										inEntity.tempMap[i + 1, j - halfHeight] = 191;
									}
									
									// Needs conversion
									if (TileUtil.IsMonorail(inEntity, i, j - 1 - halfHeight))
									{
										inEntity.tempMap[i, j - 1 - halfHeight] = 191;
									}
									
									// Needs conversion
									if (TileUtil.IsMonorail(inEntity, i, j + 1 - halfHeight))
									{
										inEntity.tempMap[i, j + 1 - halfHeight] = 191;
									}
								}

								continue;
							}

							case 122:
							{
								// Tile 122 next to a 198 wire raises ratings 0 and 1 by one per
								// tick, while 123 raises rating 1 only.
								if (j > 0)
								{
									if (TileUtil.IsAdjacentToWire(198, inEntity, i, j - halfHeight))
									{
										GameUtil.ModifyEntityRating(inEntity, 0, 1);
										GameUtil.ModifyEntityRating(inEntity, 1, 1);
									}
								}

								continue;
							}

							case 123:
							{
								if (j > 0)
								{
									if (TileUtil.IsAdjacentToWire(198, inEntity, i, j - halfHeight))
									{
										GameUtil.ModifyEntityRating(inEntity, 1, 1);
									}
								}

								continue;
							}

							case 213:
							{
								// Tile 213 places item 142 three rows up on each tick, overwriting
								// whatever was there.
								if (j > 2)
								{
									inEntity.tempMap[i, j - 3] = 142;
								}

								continue;
							}
							
							// Trojans
							case 204:
							{
								// A trojan (204) wrecks what lies under it. Tiles 100, 101 and
								// 112–119, and the line tiles 192–203, revert to ground 98 on
								// moons, 99 on planets, or empty elsewhere, and line tiles also
								// lose their supply values. A trojan standing over a hive is
								// removed.
								bool cleanse = false;

								switch (inEntity.tempMap[i, j - halfHeight])
								{
									case 100:
									case 101:
									case 112:
									case 113:
									case 114:
									case 115:
									case 116:
									case 117:
									case 118:
									case 119:
									{
										switch (inEntity.type)
										{
											case Constant.ENTITY_MOON:
											{
												inEntity.tempMap[i, j - halfHeight] = 98;
												break;
											}

											case Constant.ENTITY_PLANET:
											{
												inEntity.tempMap[i, j - halfHeight] = 99;
												break;
											}

											default:
											{
												inEntity.tempMap[i, j - halfHeight] = empty;
												break;
											}
										}

										break;
									}

									case 192:
									case 193:
									case 194:
									case 195:
									case 196:
									case 197:
									case 198:
									case 199:
									case 200:
									case 201:
									case 202:
									case 203:
									{
										switch (inEntity.type)
										{
											case Constant.ENTITY_MOON:
											{
												inEntity.tempMap[i, j - halfHeight] = 98;
												break;
											}

											case Constant.ENTITY_PLANET:
											{
												inEntity.tempMap[i, j - halfHeight] = 99;
												break;
											}

											default:
											{
												inEntity.tempMap[i, j - halfHeight] = empty;
												break;
											}
										}

										// Supply lines need data cleared
										TileUtil.ClearSupply(inEntity, i, j - halfHeight);
										TileUtil.ClearTempSupply(inEntity, i, j - halfHeight);

										break;
									}

									// Back at a hive
									case 205:
									{
										// Removes the Trojan itself
										cleanse = true;
										break;
									}
								}

								if (cleanse)
								{
									inEntity.tempMap[i, j] = empty;
								}
								else
								{
									// Otherwise the trojan tries one random step onto a cell with
									// non-empty ground and open air. The north step needs j above
									// halfHeight so it stays in the air rows. The moved value is
									// read from map, and a target already filled in tempMap this
									// tick blocks the move.
									switch (random.Next(4))
									{
										// North
										case 0:
										{
											if (j > halfHeight && inEntity.tempMap[i, j - halfHeight - 1] != 0)
											{
												if (inEntity.tempMap[i, j - 1] == 0 || inEntity.tempMap[i, j - 1] == 15 || inEntity.tempMap[i, j - 1] == 17)
												{
													inEntity.tempMap[i, j] = empty;
													inEntity.tempMap[i, j - 1] = inEntity.map[i, j];
												}
											}
											break;
										}
										
										// East
										case 1:
										{
											if (i < inEntity.width - 1 && inEntity.tempMap[i + 1, j - halfHeight] != 0)
											{
												if (inEntity.tempMap[i + 1, j] == 0 || inEntity.tempMap[i + 1, j] == 15 || inEntity.tempMap[i + 1, j] == 17)
												{
													inEntity.tempMap[i, j] = empty;
													inEntity.tempMap[i + 1, j] = inEntity.map[i, j];
												}
											}
											break;
										}
										
										// South
										case 2:
										{
											if (j < inEntity.height - 1 && inEntity.tempMap[i, j - halfHeight + 1] != 0)
											{
												if (inEntity.tempMap[i, j + 1] == 0 || inEntity.tempMap[i, j + 1] == 15 || inEntity.tempMap[i, j + 1] == 17)
												{
													inEntity.tempMap[i, j] = empty;
													inEntity.tempMap[i, j + 1] = inEntity.map[i, j];
												}
											}
											break;
										}
										
										// West
										case 3:
										{
											if (i > 0 && inEntity.tempMap[i - 1, j - halfHeight] != 0)
											{
												if (inEntity.tempMap[i - 1, j] == 0 || inEntity.tempMap[i - 1, j] == 15 || inEntity.tempMap[i - 1, j] == 17)
												{
													inEntity.tempMap[i, j] = empty;
													inEntity.tempMap[i - 1, j] = inEntity.map[i, j];
												}
											}
											break;
										}
									}
								}
								
								continue;
							}
						}

						// Remaining air tiles are items, handled by the ground beneath
						switch (inEntity.map[i, j - halfHeight])
						{
							// An item over empty ground is cleared to 0 rather than to the body's
							// empty value.
							case 0:
							{
								// Nothing to hold it up
								inEntity.tempMap[i, j] = 0;
								break;
							}

							// Conveyors
							case 116:
							{
								// Conveyors 116 and 117 swap every tick, as do 118 and 119, so
								// each of these alternates direction: 116 pushes by (0, -1), 117
								// by (0, 1), 118 by (-1, 0) and 119 by (1, 0). Conveyors 112–115
								// keep a single direction. Each call is guarded so the target
								// stays inside the air rows and the map columns.
								inEntity.tempMap[i, j - halfHeight] = 117;

								if (j > halfHeight)
								{
									ProcessConveyor(inEntity, i, j, 0, -1, halfHeight, empty);
								}
								break;
							}

							case 112:
							{
								if (j > halfHeight)
								{
									ProcessConveyor(inEntity, i, j, 0, -1, halfHeight, empty);
								}
								break;
							}

							case 117:
							{
								inEntity.tempMap[i, j - halfHeight] = 116;

								if (j < inEntity.height - 1)
								{
									ProcessConveyor(inEntity, i, j, 0, 1, halfHeight, empty);
								}
								break;
							}

							case 114:
							{
								if (j < inEntity.height - 1)
								{
									ProcessConveyor(inEntity, i, j, 0, 1, halfHeight, empty);
								}
								break;
							}

							case 118:
							{
								inEntity.tempMap[i, j - halfHeight] = 119;

								if (i > 0)
								{
									ProcessConveyor(inEntity, i, j, -1, 0, halfHeight, empty);
								}
								break;
							}

							case 115:
							{
								if (i > 0)
								{
									ProcessConveyor(inEntity, i, j, -1, 0, halfHeight, empty);
								}
								break;
							}

							case 119:
							{
								inEntity.tempMap[i, j - halfHeight] = 118;

								if (i < inEntity.width - 1)
								{
									ProcessConveyor(inEntity, i, j, 1, 0, halfHeight, empty);
								}
								break;
							}

							case 113:
							{
								if (i < inEntity.width - 1)
								{
									ProcessConveyor(inEntity, i, j, 1, 0, halfHeight, empty);
								}
								break;
							}

							// Refinery
							case 107:
							{
								// A refinery (107) needs a populated road, a 200 wire and an empty
								// tile at (i, j - 1). It consumes the item and writes the output
								// there. Item 7 or 12 with the other one at (i, j + 1) gives 64
								// and consumes both, and 6 with 2 gives 65 in the same way.
								if (j > 0 && TileUtil.IsAdjacentToPopulatedRoad(inEntity, i, j - halfHeight) &&
								    TileUtil.IsAdjacentToWire(200, inEntity, i, j - halfHeight) &&
								    TileUtil.TileIsEmpty(inEntity.map[i, j - 1]))
								{
									inEntity.tempMap[i, j] = empty;

									// poweredRefineryFlag is cleared only inside this powered
									// branch and is set for each recognised input. An unpowered
									// refinery therefore sees whatever value the last refinery
									// that ran left behind.
									GameState.poweredRefineryFlag = false;

									switch (inEntity.map[i, j])
									{
										case 7:
										{
											GameState.poweredRefineryFlag = true;

											if (j < inEntity.height - 1 && inEntity.map[i, j + 1] == 12)
											{
												inEntity.tempMap[i, j - 1] = 64;
												inEntity.tempMap[i, j + 1] = empty;
											}
											else
											{
												inEntity.tempMap[i, j - 1] = 38;
											}
											break;
										}

										case 12:
										{
											GameState.poweredRefineryFlag = true;

											if (j < inEntity.height - 1 && inEntity.map[i, j + 1] == 7)
											{
												inEntity.tempMap[i, j - 1] = 64;
												inEntity.tempMap[i, j + 1] = empty;
											}
											else
											{
												inEntity.tempMap[i, j - 1] = 43;
											}
											break;
										}

										case 6:
										{
											GameState.poweredRefineryFlag = true;

											if (j < inEntity.height - 1 && inEntity.map[i, j + 1] == 2)
											{
												inEntity.tempMap[i, j - 1] = 65;
												inEntity.tempMap[i, j + 1] = empty;
											}
											else
											{
												inEntity.tempMap[i, j - 1] = 37;
											}
											break;
										}

										case 2:
										{
											GameState.poweredRefineryFlag = true;

											if (j < inEntity.height - 1 && inEntity.map[i, j + 1] == 6)
											{
												inEntity.tempMap[i, j - 1] = 65;
												inEntity.tempMap[i, j + 1] = empty;
											}
											else
											{
												inEntity.tempMap[i, j - 1] = 33;
											}
											break;
										}

										case 3:
										{
											GameState.poweredRefineryFlag = true;
											inEntity.tempMap[i, j - 1] = 34;
											break;
										}

										case 4:
										{
											GameState.poweredRefineryFlag = true;
											inEntity.tempMap[i, j - 1] = 35;
											break;
										}

										case 5:
										{
											GameState.poweredRefineryFlag = true;
											inEntity.tempMap[i, j - 1] = 36;
											break;
										}

										case 8:
										{
											GameState.poweredRefineryFlag = true;
											inEntity.tempMap[i, j - 1] = 39;
											break;
										}

										case 9:
										{
											GameState.poweredRefineryFlag = true;
											inEntity.tempMap[i, j - 1] = 40;
											break;
										}

										case 10:
										{
											GameState.poweredRefineryFlag = true;
											inEntity.tempMap[i, j - 1] = 41;
											break;
										}

										case 13:
										{
											GameState.poweredRefineryFlag = true;
											inEntity.tempMap[i, j - 1] = 44;
											break;
										}

										case 14:
										{
											GameState.poweredRefineryFlag = true;
											inEntity.tempMap[i, j - 1] = 45;
											break;
										}
									}
								}

								// A working refinery pollutes its surroundings
								if (GameState.poweredRefineryFlag)
								{
									// Next(-2, 3) yields -2 to 2, so one random cell in the 5×5
									// block around the refinery is tested, and it must lie in the
									// air rows. A 15 there becomes 17 and lowers rating 1 by 2,
									// while a 17 becomes 15 and raises it by 2. Example: for a
									// refinery at (10, 40), the cell lies within columns 8–12 and
									// rows 38–42.
									int pollutionX = i + random.Next(-2, 3);
									int pollutionY = j + random.Next(-2, 3);

									if (pollutionX >= 0 && pollutionX < inEntity.width && pollutionY >= halfHeight && pollutionY < inEntity.height)
									{
										if (inEntity.tempMap[pollutionX, pollutionY] == 15)
										{
											inEntity.tempMap[pollutionX, pollutionY] = 17;
											GameUtil.ModifyEntityRating(inEntity, 1, -2);
										}
										else if (inEntity.tempMap[pollutionX, pollutionY] == 17)
										{
											inEntity.tempMap[pollutionX, pollutionY] = 15;
											GameUtil.ModifyEntityRating(inEntity, 1, 2);
										}
									}
								}

								break;
							}

							case 108:
							{
								// Tile 108 with a 198 wire turns items 32–45 into 128–141, 16 into
								// 142, 64 into 143 and 65 into 144. The input is removed even when
								// it has no listed output.
								if (j > 0 && TileUtil.IsAdjacentToPopulatedRoad(inEntity, i, j - halfHeight) &&
								    TileUtil.IsAdjacentToWire(198, inEntity, i, j - halfHeight) &&
								    TileUtil.TileIsEmpty(inEntity.map[i, j - 1]))
								{
									inEntity.tempMap[i, j] = empty;

									switch (inEntity.map[i, j])
									{
										case 32: inEntity.tempMap[i, j - 1] = 128; break;
										case 33: inEntity.tempMap[i, j - 1] = 129; break;
										case 34: inEntity.tempMap[i, j - 1] = 130; break;
										case 35: inEntity.tempMap[i, j - 1] = 131; break;
										case 36: inEntity.tempMap[i, j - 1] = 132; break;
										case 37: inEntity.tempMap[i, j - 1] = 133; break;
										case 38: inEntity.tempMap[i, j - 1] = 134; break;
										case 39: inEntity.tempMap[i, j - 1] = 135; break;
										case 40: inEntity.tempMap[i, j - 1] = 136; break;
										case 41: inEntity.tempMap[i, j - 1] = 137; break;
										case 42: inEntity.tempMap[i, j - 1] = 138; break;
										case 43: inEntity.tempMap[i, j - 1] = 139; break;
										case 44: inEntity.tempMap[i, j - 1] = 140; break;
										case 45: inEntity.tempMap[i, j - 1] = 141; break;
										case 16: inEntity.tempMap[i, j - 1] = 142; break;
										case 64: inEntity.tempMap[i, j - 1] = 143; break;
										case 65: inEntity.tempMap[i, j - 1] = 144; break;
									}
								}

								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs only when a check point is set (neither coordinate is -1). It tests every top-left
		/// corner from 4 columns and rows before the point up to the point itself, 25 corners in
		/// all, for each superstructure's ground pattern and matching air pattern in tempMap. The
		/// first match clears its area, places its core tile at the centre and may change the
		/// system, and the search then stops. The point is reset to -1 after every pass, found or
		/// not. Example: a point at (20, 10) tests corners (16, 6) to (20, 10).
		/// </summary>
		private static void ProcessSuperStructures(System inSystem, Entity inEntity)
		{
			if (GameState.checkForSuperStructureX > -1 && GameState.checkForSuperStructureY > -1)
			{
				// Bool early completion
				bool complete = false;

				// Constructors may be above and left
				for (int i = GameState.checkForSuperStructureX - 4; i <= GameState.checkForSuperStructureX && !complete; i++)
				{
					for (int j = GameState.checkForSuperStructureY - 4; j <= GameState.checkForSuperStructureY && !complete; j++)
					{
						// Verse Portal
						if (TileUtil.CheckForSuperStructure(inEntity.tempMap, Constant.SUPER_STRUCTURE_VERSE_PORTAL_GROUND, i, j)
						    && TileUtil.CheckForSuperStructure(inEntity.tempMap, Constant.SUPER_STRUCTURE_VERSE_PORTAL_AIR, i, j + halfHeight))
						{
							// Clear the local area where the superstructure needs to go
							ClearArea(inEntity, i, j, 5);

							// Lay the component down
							inEntity.tempMap[i + 2, j + 2 + halfHeight] = 212;

							// New star colour
							inSystem.spaceColour = (byte) (1 + random.Next(3));

							// Add an entity to the other side
							Entity[] ents = new Entity[inSystem.entities.Length + 1];
							
							// The entity array is rebuilt one slot longer. The verse portal adds a
							// worm or a whale with even chance, at distance 40–179 and angle 0–350
							// in steps of 10, and the space colour becomes 1, 2 or 3.
							int k = 0;
							
							// Copy the old entities into the new array
							foreach (Entity entity in inSystem.entities) 
							{
								ents[k] = entity;
								k++;
							}

							// Even chance of either destination
							if (random.Next(2) == 0)
							{
								ents[ents.Length - 1] = new Entity(LanguageUtil.GenerateUnknownName(), Constant.ENTITY_WORM, 0, random.Next(40, 180), random.Next(36) * 10, true, 30, 4, 100);
							}
							else
							{
								ents[ents.Length - 1] = new Entity(LanguageUtil.GenerateUnknownName(), Constant.ENTITY_WHALE, 0, random.Next(40, 180), random.Next(36) * 10, false, 20, 100, 25);
							}

							// Ta dah
							inSystem.entities = new Entity[ents.Length];
							
							// inSystem.entities ends up as a new array with the same contents as
							// ents.
							k = 0;
							
							// Copy them back for saving and rendering
							foreach (Entity entity in ents) 
							{
								inSystem.entities[k] = entity;
								k++;
							}

							complete = true;
						}
						// Particle Accelerator
						else if (TileUtil.CheckForSuperStructure(inEntity.tempMap, Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_GROUND, i, j)
						         && TileUtil.CheckForSuperStructure(inEntity.tempMap, Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_AIR, i, j + halfHeight))
						{
							// Clear the local area where the superstructure needs to go
							ClearArea(inEntity, i, j, 5);

							// Lay the component down
							inEntity.tempMap[i + 2, j + 2 + halfHeight] = 213;
							
							complete = true;
						}
						// Ship Factory
						else if (TileUtil.CheckForSuperStructure(inEntity.tempMap, Constant.SUPER_STRUCTURE_SHIP_FACTORY_GROUND, i, j)
						         && TileUtil.CheckForSuperStructure(inEntity.tempMap, Constant.SUPER_STRUCTURE_SHIP_FACTORY_AIR, i, j + halfHeight))
						{
							// Clear the local area where the superstructure needs to go
							ClearArea(inEntity, i, j, 3);

							// Lay the component down
							inEntity.tempMap[i + 1, j + 1 + halfHeight] = 214;
							
							// Make room for the new ships
							Entity[] ents = new Entity[inSystem.entities.Length + 3];
							
							// The ship factory's core sits at the centre of a 3×3 area, and three
							// ships are added at distances 40–199.
							int k = 0;
							
							// Copy the old entities into the new array
							foreach (Entity entity in inSystem.entities) 
							{
								ents[k] = entity;
								k++;
							}
							
							// Add three ships
							ents[ents.Length - 3] = new Entity(LanguageUtil.GenerateVesselName(), Constant.ENTITY_SHIP, 0, random.Next(40, 200), random.Next(36) * 10, true, 0, 100, 100);
							ents[ents.Length - 2] = new Entity(LanguageUtil.GenerateVesselName(), Constant.ENTITY_SHIP, 0, random.Next(40, 200), random.Next(36) * 10, true, 0, 100, 100);
							ents[ents.Length - 1] = new Entity(LanguageUtil.GenerateVesselName(), Constant.ENTITY_SHIP, 0, random.Next(40, 200), random.Next(36) * 10, true, 0, 100, 100);

							// Ta dah
							inSystem.entities = new Entity[ents.Length];
							
							k = 0;
							
							// Copy them back for saving and rendering
							foreach (Entity entity in ents) 
							{
								inSystem.entities[k] = entity;
								k++;
							}
							
							complete = true;
						}
						// Terraformer
						else if (TileUtil.CheckForSuperStructure(inEntity.tempMap, Constant.SUPER_STRUCTURE_TERRAFORMER_GROUND, i, j)
						         && TileUtil.CheckForSuperStructure(inEntity.tempMap, Constant.SUPER_STRUCTURE_TERRAFORMER_AIR, i, j + halfHeight))
						{
							// Clear the local area where the superstructure needs to go
							ClearArea(inEntity, i, j, 5);

							// Lay the component down
							inEntity.tempMap[i + 2, j + 2 + halfHeight] = 215;
							
							complete = true;
						}
						// Energy Funnel
						else if (TileUtil.CheckForSuperStructure(inEntity.tempMap, Constant.SUPER_STRUCTURE_ENERGY_FUNNEL_GROUND, i, j)
						     && TileUtil.CheckForSuperStructure(inEntity.tempMap, Constant.SUPER_STRUCTURE_ENERGY_FUNNEL_AIR, i, j + halfHeight))
						{
							// Clear the local area where the superstructure needs to go
							ClearArea(inEntity, i, j, 5);

							// Lay the component down
							inEntity.tempMap[i + 2, j + 2 + halfHeight] = 216;
							
							complete = true;
						}
					}
				}
				
				// Completed a pass - whether found or not.
				GameState.checkForSuperStructureX = GameState.checkForSuperStructureY = -1;
			}
		}

		/// <summary>
		/// Resets a size-by-size block starting at (x, y) in tempMap to ground 98, with empty air
		/// (0) above it. There are no bounds checks, so a block that runs past the map throws
		/// IndexOutOfRangeException.
		/// </summary>
		private static void ClearArea(Entity inEntity, int x, int y, int size)
		{
			for (int i = x; i < x + size; i++)
			{
				for (int j = y; j < y + size; j++)
				{
					inEntity.tempMap[i, j] = 98;
					inEntity.tempMap[i, j + halfHeight] = 0;
				}
			}
		}

		/// <summary>
		/// Moves or delivers the item at air cell (i, j) towards (i + xOffset, j + yOffset). A
		/// collection yard (109) next to a populated road and a 197 wire takes the item into the
		/// entity inventory, records its rate and raises rating 2. Tile 124 with a 202 wire accepts
		/// only item 40 and raises ratings 2 and 0. Otherwise the item moves when the ground under
		/// the target is non-empty and the target air is open in tempMap, so a cell already filled
		/// this tick blocks it. The halfHeight parameter hides the static field.
		/// </summary>
		private static void ProcessConveyor(Entity inEntity, int i, int j, int xOffset, int yOffset, int halfHeight, byte empty)
		{
			// These are the entity's own arrays, so writes through them change the entity
			// directly.
			byte[,] map = inEntity.map;
			byte[,] tempMap = inEntity.tempMap;

			switch (map[i + xOffset, j + yOffset])
			{
				// Collection yard
				case 109:
				{
					// Ensure that it is adjacent to a populated road and a wire
					if (TileUtil.IsAdjacentToPopulatedRoad(inEntity, i + xOffset, j + yOffset - halfHeight) && TileUtil.IsAdjacentToWire(197, inEntity, i + xOffset, j + yOffset - halfHeight))
					{
						tempMap[i, j] = empty;
						
						// Fill the inventory
						InventoryUtil.Give(inEntity.inventory, TileUtil.GetResourceFromTile(map[i, j]));

						// Track the rate
						InventoryUtil.IncreaseRate(inEntity.inventory, TileUtil.GetResourceFromTile(map[i, j]));

						GameUtil.ModifyEntityRating(inEntity, 2, 1);
					}

					break;
				}

				case 124:
				{
					// Ensure that it is adjacent to a populated road and a wire
					if (TileUtil.IsAdjacentToPopulatedRoad(inEntity, i + xOffset, j + yOffset - halfHeight) &&
					    TileUtil.IsAdjacentToWire(202, inEntity, i + xOffset, j + yOffset - halfHeight) && map[i, j] == 40)
					{
						tempMap[i, j] = empty;
						
						GameUtil.ModifyEntityRating(inEntity, 2, 1);
						GameUtil.ModifyEntityRating(inEntity, 0, 5);
					}

					break;
				}

				default:
				{
					// Move along if there is ground ahead and the air is clear
					if (tempMap[i + xOffset, j + yOffset - halfHeight] != 0 &&
					    (tempMap[i + xOffset, j + yOffset] == 0 || tempMap[i + xOffset, j + yOffset] == 15 || tempMap[i + xOffset, j + yOffset] == 17))
					{
						tempMap[i, j] = empty;
						// The item is read from map rather than tempMap, so it is the value from the
						// start of the pass. Another writer on this tick therefore cannot
						// duplicate it.
						tempMap[i + xOffset, j + yOffset] = map[i, j];
					}

					break;
				}
			}
		}

		/// <summary>
		/// Writes a debris particle into the ring buffer slot at lastParticle, reusing an existing
		/// Particle through Initialise or creating one. It gets a random direction, a lifetime of
		/// 0–19 ticks and colour 7. The index wraps to 0 at PARTICLE_COUNT, so once the buffer is
		/// full the oldest slot is overwritten.
		/// </summary>
		private static void EmitParticle(int x, int y)
		{
			if (GameState.particles[GameState.lastParticle] == null)
			{
				GameState.particles[GameState.lastParticle] = new Particle((byte) random.Next(0, Constant.DIRECTION_COUNT), x, y, random.Next(20), 7);
			}
			else
			{
				GameState.particles[GameState.lastParticle].Initialise((byte) random.Next(0, Constant.DIRECTION_COUNT), x, y, random.Next(20), 7);
			}

			// Rotate particles (counter)
			GameState.lastParticle++;

			if (GameState.lastParticle >= Constant.PARTICLE_COUNT)
			{
				GameState.lastParticle = 0;
			}
		}

		/// <summary>
		/// Uses the same ring buffer as the other overload, but with a direction, lifetime and
		/// colour chosen by the caller.
		/// </summary>
		private static void EmitParticle(byte dir, int x, int y, int ticks, short colour)
		{
			if (GameState.particles[GameState.lastParticle] == null)
			{
				GameState.particles[GameState.lastParticle] = new Particle(dir, x, y, ticks, colour);
			}
			else
			{
				GameState.particles[GameState.lastParticle].Initialise(dir, x, y, ticks, colour);
			}

			// Rotate particles (counter)
			GameState.lastParticle++;

			if (GameState.lastParticle >= Constant.PARTICLE_COUNT)
			{
				GameState.lastParticle = 0;
			}
		}

		/// <summary>
		/// Moves the ship to the other side of a two-sided body when it steps just past an edge on
		/// the middle row. The camera terms cancel, so the tests reduce to bodyPosY 0 with bodyPosX
		/// at -halfWidth - 2 or at 2. With halfWidth 64, stepping to (-66, 0) lands at (0, 0) and
		/// stepping to (2, 0) lands at (-64, 0). The camera shifts by the same amount and flipSide
		/// toggles.
		/// </summary>
		private static void CheckFlippers(Entity inEntity, Beeper beeper)
		{
			// Entities with two sides
			if (inEntity.type == Constant.ENTITY_MOON || inEntity.type == Constant.ENTITY_PLANET)
			{
				// Ship position on screen
				int screenX = GameState.bodyPosX - GameState.camPosX + GameState.midScreenX;
				int screenY = GameState.bodyPosY - GameState.camPosY + GameState.midScreenY;

				// Corner of the surface on screen
				int minLimitX = GameState.midScreenX - halfWidth - GameState.camPosX;
				int minLimitY = GameState.midScreenY - halfHeight - GameState.camPosY;

				// Moving from left
				if (screenX == minLimitX - 2 && screenY == minLimitY + halfHeight)
				{
					beeper.Beep(392, 50);

					GameState.camPosX += halfWidth + 2;
					GameState.bodyPosX += halfWidth + 2;

					GameState.flipSide = !GameState.flipSide;
				}

				// Moving from right
				if (screenX == minLimitX + halfWidth + 2 && screenY == minLimitY + halfHeight)
				{
					beeper.Beep(392, 50);

					GameState.camPosX -= halfWidth + 2;
					GameState.bodyPosX -= halfWidth + 2;

					GameState.flipSide = !GameState.flipSide;
				}
			}
		}
	}
}
