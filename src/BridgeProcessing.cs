/*
 * Handles one bridge frame: key presses either drive the self-destruct code entry or, otherwise,
 * switch rooms, toggle panels and run action-station commands against the entity at the ship's
 * current position, writing the results into GameState. After the input part, two time checks run
 * on every call, even under key lock or with the captain's log open. A 50 ms tick plays out the
 * ram and evade screen effects started by Ram and Evade, and a 1 s tick counts the self-destruct
 * down to GameUtil.SelfDestruct. Process must be called repeatedly, since both timers advance only
 * when it runs.
 */
using System;

namespace Startron {
	class BridgeProcessing {

		/// <summary>
		/// Millisecond timestamps of the last 50 ms and 1 s ticks. Both start at zero, so the first
		/// call runs both ticks at once. Each tick stores the time it actually ran, so a late call
		/// pushes later ticks back.
		/// </summary>
		static long lastTickTime, lastCountdownTime;

		/// <summary>
		/// While destructionSystemOn is set, the destruction branch takes over the keyboard. None
		/// of the navigation or action-station keys are checked until B clears that state.
		/// </summary>
		public static void Process(Input input, Beeper beeper) {
			if(!GameState.keyLock && !GameState.captainsLogOpen) {
				// B cancels at any point, even during a running countdown, by resetting the
				// countdown and the code position.
				if(GameState.destructionSystemOn) {
					if(input.bKey) {
						GameState.destructionSystemOn = false;
						GameState.destructionCountdown = 0;
						GameState.destructionCode = 0;
					}
					// The code can only be entered while no countdown is running. destructionCode
					// is the index of the next expected key in the order D, E, A, D. A wrong key
					// is ignored without resetting progress. The fourth key starts a 30-step
					// countdown, which the 1 s tick turns into about 30 seconds.
					if(GameState.destructionCountdown == 0) {
						switch(GameState.destructionCode) {
							case 0:
								if(input.dKey) {
									beeper.Beep(392, 50);
									GameState.destructionCode++;
								}
								break;
							case 1:
								if(input.eKey) {
									beeper.Beep(392, 50);
									GameState.destructionCode++;
								}
								break;
							case 2:
								if(input.aKey) {
									beeper.Beep(392, 50);
									GameState.destructionCode++;
								}
								break;
							case 3:
								if(input.dKey) {
									beeper.Beep(392, 50);
									GameState.destructionCountdown = 30;
									GameState.destructionCode = 0;
								}
								break;
						}
					}
				}
				else {
					// These checks are separate ifs, not else-ifs, so several transitions can be
					// requested in one call if their keys are down together.
					if(input.cKey) {
						GameUtil.Transition(GameState.location, Constant.CARGO_BAY);
					}
					if(input.eKey) {
						GameUtil.Transition(GameState.location, Constant.ENGINEERING);
					}
					if(input.vKey || input.bKey) {
						GameUtil.Transition(GameState.location, Constant.OVERVIEW);
					}
					if(input.aKey) {
						GameUtil.Transition(GameState.location, Constant.READY_ROOM);
					}
					// The black-hole warning is only shown; the transmissions panel is toggled in
					// either case.
					if(input.rKey) {
						if(GameUtil.SystemHasBlackHole(GameState.systems[GameState.inSystem])) {
							GameUtil.SetWarning(GameState.text.GetText("blackHoleInterference"));
						}
						GameState.transmissionsOpen = !GameState.transmissionsOpen;
					}
					// The toggle comes before the actionStations check below, so the same press
					// that turns action stations on already lets other keys in this call act.
					if(input.tKey) {
						GameState.actionStations = !GameState.actionStations;
					}

					// Fetched once per call and shared by every command below. A null result means
					// nothing is at the current position, and each command reports that in its own
					// way.
					Entity currentEntity = GameUtil.GetCurrentEntity();
					if(GameState.actionStations) {
						if(input.hKey) {
							if(currentEntity == null) {
								GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToHail"));
							}
							else {
								switch(currentEntity.type) {
									case Constant.ENTITY_SHIP:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("hailedTransmission"));
										// A ship whose last transmission came from this same
										// system and entity gets the pirate clue text, unless that
										// text was already the last one sent. Otherwise the first
										// hail sends a message built around the ship's name, under
										// the same event id.
										if(GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == GameState.inEntity) {
											if(!GameState.GetLastTransmission().text.Equals(GameState.text.GetText("pirateClue"))) {
												GameUtil.SendTransmission(Constant.EVENT_PIRATE_CLUE, GameState.inSystem, GameState.inEntity, GameState.text.GetText("pirateClue"));
											}
										}
										else {
											GameUtil.SendTransmission(Constant.EVENT_PIRATE_CLUE, GameState.inSystem, GameState.inEntity, GameState.text.GetText("pirate1") + currentEntity.name + GameState.text.GetText("pirate2"));
										}
										break;
									case Constant.ENTITY_WORM:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("noResponse"));
										break;
									case Constant.ENTITY_WHALE:
										// Each command writes a command-specific number into the
										// entity's varB, for example 30 here, 5 for jam, 60 for
										// jam on a whale.
										currentEntity.varB = 30;
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("noResponse"));
										break;
									default:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToHail"));
										break;
								}
							}
						}
						if(input.jKey) {
							if(currentEntity == null) {
								GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToJam"));
							}
							else {
								switch(currentEntity.type) {
									case Constant.ENTITY_ROCKS:
									case Constant.ENTITY_MATERIAL:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("jamInanimate"));
										break;
									case Constant.ENTITY_MOON:
									case Constant.ENTITY_PLANET:
									case Constant.ENTITY_GAS_GIANT:
									case Constant.ENTITY_STATION:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("jamLargeObject"));
										break;
									case Constant.ENTITY_SHIP:
										currentEntity.varB = 5;
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("jamShip"));
										break;
									case Constant.ENTITY_WORM:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("jamWorm"));
										break;
									case Constant.ENTITY_WHALE:
										currentEntity.varB = 60;
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("jamWhale"));
										break;
								}
							}
						}
						if(input.nKey) {
							if(currentEntity == null) {
								GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToScan"));
							}
							else {
								switch(currentEntity.type) {
									case Constant.ENTITY_ROCKS:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanRocks"));
										break;
									case Constant.ENTITY_MOON:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanMoon"));
										break;
									case Constant.ENTITY_PLANET:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanPlanet"));
										break;
									case Constant.ENTITY_GAS_GIANT:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanGasGiant"));
										break;
									case Constant.ENTITY_MATERIAL:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanMaterial"));
										break;
									case Constant.ENTITY_SHIP:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanShip"));
										break;
									case Constant.ENTITY_STATION:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanStation"));
										break;
									case Constant.ENTITY_WORM:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanWorm"));
										break;
									case Constant.ENTITY_WHALE:
										currentEntity.varB = 30;
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("scanWhale"));
										break;
								}
							}
						}
						if(input.lKey) {
							GameState.shields = !GameState.shields;
							if(GameState.shields && currentEntity != null) {
								switch(currentEntity.type) {
									case Constant.ENTITY_SHIP:
										currentEntity.varB = 1;
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("shieldsShip"));
										break;
									case Constant.ENTITY_WHALE:
										currentEntity.varB = 30;
										break;
								}
							}
						}
						if(input.iKey) {
							GameUtil.AddLeftBridgeMessage(GameState.text.GetText("comingSoon"));
						}
						if(input.oKey) {
							GameUtil.AddLeftBridgeMessage(GameState.text.GetText("comingSoon"));
						}
						if(input.pKey) {
							if(currentEntity == null) {
								GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToRam"));
							}
							else {
								switch(currentEntity.type) {
									case Constant.ENTITY_MATERIAL:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("ramMaterials"));
										// Ramming material empties its slot in the current system.
										// currentEntity still holds the reference, so later keys
										// handled in this same call still act on the removed
										// entity.
										GameUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
										Ram();
										break;
									case Constant.ENTITY_ROCKS:
									case Constant.ENTITY_MOON:
									case Constant.ENTITY_PLANET:
									case Constant.ENTITY_GAS_GIANT:
									case Constant.ENTITY_STATION:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("ramLargeObject"));
										break;
									case Constant.ENTITY_SHIP:
										currentEntity.varB = 5;
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("ramShip"));
										Ram();
										break;
									case Constant.ENTITY_WORM:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("ramWorm"));
										Ram();
										break;
									case Constant.ENTITY_WHALE:
										currentEntity.varB = 60;
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("ramWhale"));
										Ram();
										break;
								}
							}
						}
						if(input.kKey) {
							if(currentEntity == null) {
								GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToBackAway"));
							}
							else {
								switch(currentEntity.type) {
									case Constant.ENTITY_MATERIAL:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("backAwayMaterials"));
										break;
									case Constant.ENTITY_ROCKS:
									case Constant.ENTITY_MOON:
									case Constant.ENTITY_PLANET:
									case Constant.ENTITY_GAS_GIANT:
									case Constant.ENTITY_STATION:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("backAwayLargeObject"));
										break;
									case Constant.ENTITY_SHIP:
										currentEntity.varB = 1;
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("backAwayShip"));
										break;
									case Constant.ENTITY_WORM:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("backAwayWorm"));
										break;
									case Constant.ENTITY_WHALE:
										currentEntity.varB = 20;
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("backAwayWhale"));
										break;
								}
							}
						}
						if(input.sKey) {
							if(currentEntity == null) {
								GameUtil.AddLeftBridgeMessage(GameState.text.GetText("nothingToEvade"));
							}
							else {
								switch(currentEntity.type) {
									case Constant.ENTITY_ROCKS:
									case Constant.ENTITY_MATERIAL:
									case Constant.ENTITY_STATION:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("evadeStatic"));
										break;
									case Constant.ENTITY_MOON:
									case Constant.ENTITY_PLANET:
									case Constant.ENTITY_GAS_GIANT:
										GameUtil.AddLeftBridgeMessage(GameState.text.GetText("evadeLargeObject"));
										break;
									case Constant.ENTITY_SHIP:
										currentEntity.varB = 5;
										Evade();
										break;
									case Constant.ENTITY_WORM:
										Evade();
										break;
									case Constant.ENTITY_WHALE:
										currentEntity.varB = 30;
										Evade();
										break;
								}
							}
						}
						if(input.fKey) {
							if(currentEntity != null) {
								switch(currentEntity.type) {
									case Constant.ENTITY_SHIP:
										currentEntity.varB = 3;
										break;
									case Constant.ENTITY_WHALE:
										currentEntity.varB = 30;
										break;
								}
							}
							GameUtil.AddLeftBridgeMessage(GameState.text.GetText("futonsFired"));
						}
						if(input.zKey) {
							GameUtil.AddLeftBridgeMessage(GameState.text.GetText("comingSoon"));
						}
						// This only arms the destruction system; the code itself is entered on
						// later calls through the branch above.
						if(input.dKey) {
							GameState.destructionSystemOn = true;
						}
					}
				}
			}

			long millis = ProgramUtil.GetMillis();
			// Every 50 ms the effect countdown runs down; once it reaches zero, each tick resets
			// the draw offsets to the screen centre and clears the ram lines.
			if(millis >= lastTickTime + 50) {
				if(GameState.encounterCountdown > 0) {
					if(GameState.drawEvasion) {
						// The evade sway adds 18 degrees per tick and sets the x offset to the
						// sine of the angle times 5. Evade sets 20 ticks, so 20 × 18 = 360
						// degrees: one full swing about 5 columns either side of centre over about
						// one second.
						GameState.evasionAngle = ProgramUtil.WrapValue(GameState.evasionAngle + 18);
						GameState.drawOffsetX = (short)(GameState.midScreenX + (Math.Sin((GameState.evasionAngle * Constant.ANGLE_TO_RADIAN)) * 5d));
					}
					GameState.encounterCountdown--;
				}
				else {
					// drawEvasion is not cleared here; it is reset by the next Ram call.
					GameState.drawRamLines = false;
					GameState.drawOffsetX = GameState.midScreenX;
					GameState.drawOffsetY = GameState.midScreenY;
				}
				lastTickTime = millis;
			}
			// Each second of a running countdown beeps once. The step that brings it from 1 to 0
			// triggers self-destruct, so a countdown of 30 fires after its 30th beep.
			if(millis >= lastCountdownTime + 1000) {
				if(GameState.destructionCountdown > 0) {
					beeper.Beep(262, 50);
					GameState.destructionCountdown--;

					if(GameState.destructionCountdown == 0) {
						GameUtil.SelfDestruct();
					}
				}
				lastCountdownTime = millis;
			}
		}

		/// <summary>
		/// Shifts the view 2 columns left and 2 rows down and draws ram lines for 5 ticks (about
		/// 250 ms). It also stops any evasion sway so the two effects do not mix.
		/// </summary>
		static void Ram() {
			GameState.drawEvasion = false;
			GameState.drawRamLines = true;
			GameState.drawOffsetX = (short)(GameState.midScreenX - 2);
			GameState.drawOffsetY = (short)(GameState.midScreenY + 2);
			GameState.encounterCountdown = 5;
		}

		/// <summary>
		/// Starts the 20-tick sway. It turns off ram lines but leaves the offsets as they were
		/// until the 50 ms tick moves them.
		/// </summary>
		static void Evade() {
			GameUtil.AddLeftBridgeMessage(GameState.text.GetText("evadeObject"));
			GameState.drawRamLines = false;
			GameState.drawEvasion = true;
			GameState.encounterCountdown = 20;
		}
	}
}
