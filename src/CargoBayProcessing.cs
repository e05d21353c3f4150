/*
 * Runs the cargo bay for one frame. When the ship is over a planet, moon, gas giant or rock body,
 * it first works out the surface tile under the ship and reads that column's ground and air levels
 * into GameState. Enter or Space then beams the selected cargo item onto the tile beamOffset rows
 * below, as long as the telepopper is intact, a non-zero item is selected and the target tile is
 * free. After that, one navigation or selection key per call is handled: room changes, the
 * transmissions panel, or moving the cargo choice through 32 wrapping slots.
 */
using System;

namespace Startron {
	class CargoBayProcessing {
		public static void Process(Input input, Beeper beeper) {
			if(GameState.location == Constant.LOCATION_BODY) {
				Entity host = GameUtil.GetCurrentEntity();
				if(GameState.location == Constant.LOCATION_BODY) {
					if(host.type == Constant.ENTITY_PLANET || host.type == Constant.ENTITY_MOON || host.type == Constant.ENTITY_GAS_GIANT || host.type == Constant.ENTITY_ROCKS) {
						// tx and ty are the surface column and row under the ship; beamOffset is how far
						// below ty the beamed tile lands. The offsets depend on the body type, and
						// flipSide shifts to the far half of moons and planets.
						int tx, ty, beamOffset;

						// The outer condition lets only the four body types through, and each has
						// its own case. The default exists so that tx, ty and beamOffset are
						// definitely assigned.
						switch(host.type) {
							default:
								tx = ty = beamOffset = 0;
								break;
							case Constant.ENTITY_GAS_GIANT:
								tx = GameState.bodyPosX + Constant.SCREEN_V;
								ty = GameState.bodyPosY + (Constant.DOCK_GROUND_H * 2);
								beamOffset = Constant.SCREEN_V;
								if(tx >= 0 && tx < host.width && ty >= 0 && ty < host.height) {
									// The air level comes from the same column, half the map
									// height further down. For example, a map 40 rows high with ty
									// = 10 reads ground at row 10 and air at row 30. If either
									// cell is off the map, both levels read 0.
									int airY = ty + (host.height / 2);
									if(tx >= 0 && tx < host.width && airY >= 0 && airY < host.height) {
										GameState.levelGround = host.map[tx, ty];
										GameState.levelAir = host.map[tx, airY];
									}
									else {
										GameState.levelGround = GameState.levelAir = 0;
									}
								}
								else {
									GameState.levelGround = GameState.levelAir = 0;
								}
								break;
							case Constant.ENTITY_ROCKS:
								tx = GameState.bodyPosX + (Constant.BLOCK_SIZE / 2);
								ty = GameState.bodyPosY + (Constant.BLOCK_SIZE / 4);
								beamOffset = Constant.BLOCK_SIZE / 2;
								if(tx >= 0 && tx < host.width && ty >= 0 && ty < host.height) {
									int airY = ty + (host.height / 2);
									if(tx >= 0 && tx < host.width && airY >= 0 && airY < host.height) {
										GameState.levelGround = host.map[tx, ty];
										GameState.levelAir = host.map[tx, airY];
									}
									else {
										GameState.levelGround = GameState.levelAir = 0;
									}
								}
								else {
									GameState.levelGround = GameState.levelAir = 0;
								}
								break;
							case Constant.ENTITY_MOON:
								tx = GameState.bodyPosX + Constant.SCREEN_V + (GameState.flipSide ? Constant.SCREEN_V : 0);
								ty = GameState.bodyPosY + Constant.DOCK_GROUND_H;
								beamOffset = Constant.SCREEN_V / 2;
								if(tx >= 0 && tx < host.width && ty >= 0 && ty < host.height) {
									int airY = ty + (host.height / 2);
									if(tx >= 0 && tx < host.width && airY >= 0 && airY < host.height) {
										GameState.levelGround = host.map[tx, ty];
										GameState.levelAir = host.map[tx, airY];
									}
									else {
										GameState.levelGround = GameState.levelAir = 0;
									}
								}
								else {
									GameState.levelGround = GameState.levelAir = 0;
								}
								break;
							case Constant.ENTITY_PLANET:
								tx = GameState.bodyPosX + (Constant.SCREEN_H * 2) + (GameState.flipSide ? (Constant.SCREEN_H * 2) : 0);
								ty = GameState.bodyPosY + (Constant.DOCK_GROUND_H * 2);
								beamOffset = Constant.SCREEN_V;
								if(tx >= 0 && tx < host.width && ty >= 0 && ty < host.height) {
									int airY = ty + (host.height / 2);
									if(tx >= 0 && tx < host.width && airY >= 0 && airY < host.height) {
										GameState.levelGround = host.map[tx, ty];
										GameState.levelAir = host.map[tx, airY];
									}
									else {
										GameState.levelGround = GameState.levelAir = 0;
									}
								}
								else {
									GameState.levelGround = GameState.levelAir = 0;
								}
								break;
						}

						if(!GameState.captainsLogOpen && !GameState.keyLock) {
							if(input.enterKey || input.spaceKey) {
								// A dismantled telepopper blocks all beaming before any inventory
								// or map check.
								if(AttributeUtil.Contains(GameState.damages, Constant.COMPONENT_DISMANTLED_TELEPOPPER)) {
									GameUtil.SetWarning(GameState.text.GetText("damagedTelepopper"));
								}
								else if(GameState.inSystem != 0 || GameState.inEntity != 0) {
									// Column 0 of an inventory row holds the item code and column
									// 1 its count. A zero code or a count of 0 or less means the
									// slot is empty.
									if(GameState.inventory[GameState.cargoChoice, 0] == 0 || GameState.inventory[GameState.cargoChoice, 1] <= 0) {
										GameUtil.SetWarning(GameState.text.GetText("nothingToBeam"));
									}
									else if(tx < 0 || tx >= host.width || ty + beamOffset < 0 || ty + beamOffset >= host.height) {
										// Off the edge of the map there is no site to beam to.
										GameUtil.SetWarning(GameState.text.GetText("noBeamSite"));
									}
									else {
										// Special case: item code 97 beamed onto tile 103 turns
										// that tile into 121 and uses one item. It also clears
										// supply at (tx, ty), the ship's own row rather than the
										// beamed tile, and starts the shop cooldown. A body with
										// all three ratings at 0 also sets a colony headline.
										if(GameState.inventory[GameState.cargoChoice, 0] == 97
										   && host.map[tx, ty+beamOffset] == 103) {
											host.map[tx, ty+beamOffset] = 121;
											InventoryUtil.Take(GameState.inventory, (byte)GameState.inventory[GameState.cargoChoice, 0]);
											TileUtil.ClearSupply(host, tx, ty);
											GameState.supplyTicks = Constant.SHOP_COOLDOWN_TIME;
											if(host.ratingScience == 0 && host.ratingTourism == 0 && host.ratingProduction == 0) {
												GameState.headline = GameState.text.GetText("eventColony") + host.name;
											}
										}
										else if(host.map[tx, ty+beamOffset] == 0 || host.map[tx, ty+beamOffset] == 15 || host.map[tx, ty+beamOffset] == 17) {
											host.map[tx, ty+beamOffset] = TileUtil.GetTileFromResource((byte)GameState.inventory[GameState.cargoChoice, 0]);
											InventoryUtil.Take(GameState.inventory, (byte)GameState.inventory[GameState.cargoChoice, 0]);
										}
										else {
											GameUtil.SetWarning(GameState.text.GetText("noBeamSite"));
										}
									}
								}
							}
						}
					}
				}
			}

			// This is an else-if chain, so at most one of these keys acts per call, in the order
			// listed.
			if(!GameState.captainsLogOpen && !GameState.keyLock) {
				if(input.bKey) {
					GameUtil.Transition(GameState.location, Constant.BRIDGE);
				}
				else if(input.eKey) {
					GameUtil.Transition(GameState.location, Constant.ENGINEERING);
				}
				else if(input.vKey || input.cKey) {
					GameUtil.Transition(GameState.location, Constant.OVERVIEW);
				}
				else if(input.rKey) {
					if(GameUtil.SystemHasBlackHole(GameState.systems[GameState.inSystem])) {
						GameUtil.SetWarning(GameState.text.GetText("blackHoleInterference"));
					}
					GameState.transmissionsOpen = !GameState.transmissionsOpen;
				}
				else if(input.upKey) {
					// cargoChoice wraps over slots 0–31: up from 0 goes to 31, and down from 31
					// goes to 0.
					if(GameState.cargoChoice <= 0) {
						GameState.cargoChoice = 31;
					}
					else {
						GameState.cargoChoice--;
					}
				}
				else if(input.downKey) {
					if(GameState.cargoChoice >= 31) {
						GameState.cargoChoice = 0;
					}
					else {
						GameState.cargoChoice++;
					}
				}
			}
		}
	}
}
