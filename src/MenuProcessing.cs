/*
 * Drives the title menu for one frame. menuMode selects the main screen (0), a screen that any of
 * C, L, Escape or Q leaves (1), or the options list (2). The main screen starts cosmos generation
 * or play and toggles the developer, item and unlimited-build flags. The same method also runs the
 * menu animations, rebuilds finished generation and save Tasks, rechecks whether a cosmos file
 * exists, and expires on-screen messages, each on its own millisecond timer. Play loads the cosmos
 * and positions the player and camera before play mode takes over.
 */
using System;
using System.Threading.Tasks;

namespace Startron {
	class MenuProcessing {

		/// <summary>
		/// Timestamps for the five independent timers below. All start at zero, so each fires on
		/// the first call.
		/// </summary>
		static long lastStarTime, lastGenerationTime, lastMessageUpdate, lastSystemUpdate, lastCloudsUpdate;

		/// <summary>
		/// Runs once, before the class is first used, so cosmosExists is set before the first menu
		/// frame reads it.
		/// </summary>
		static MenuProcessing() {
			ReadUtil.CheckForCosmos(GameState.cosmosName);
		}

		public static void Process(Input input, Beeper beeper) {
			if(!GameState.keyLock) {

				switch(GameState.menuMode) {
					case 0:
						if(input.cKey) {
							GameState.menuMode = 1;
						}
						if(input.oKey && !GameState.devMode) {
							GameState.optionsModified = false;
							GameState.menuMode = 2;
						}

						// Generating or playing from the main branch needs savingTick at 0 and no
						// save Task running. When a cosmos exists, G discards the current readout
						// and starts the generation Task.
						if(GameState.savingTick == 0 && WriteUtil.saveThread.Status != TaskStatus.Running) {

							if(GameState.cosmosExists) {
								if(input.gKey) {
									GameState.cosmosReadout = null;
									GameState.cosmosExists = false;
									WriteUtil.generationThread.Start();
								}
								else if(input.pKey || input.spaceKey || input.enterKey) {
									Play();
								}
							}
							// A Task starts only once, so a press while generating is ignored.
							else if(input.gKey && WriteUtil.generationThread.Status == TaskStatus.Created) {
								GameState.cosmosReadout = null;
								GameState.cosmosExists = false;
								WriteUtil.generationThread.Start();
							}
						}
						else if(GameState.cosmosExists) {
							if(input.pKey || input.spaceKey || input.enterKey) {
								Play();
							}
						}

						if(input.dKey) {
							GameState.devMode = !GameState.devMode;
							GameUtil.SetMessage("Developer mode " + (GameState.devMode ? "on" : "off"));
						}
						if(input.iKey) {
							GameState.itemMode = !GameState.itemMode;
							GameUtil.SetMessage("Item mode " + (GameState.itemMode ? "on" : "off"));
						}
						if(GameState.devMode) {
							// Developer drawing: the cursor stays inside a 16 × 12 grid, and
							// drawColour stays within 0–15. E paints the cell under the cursor,
							// and F fills the whole picture.
							if(input.upKey) {
								if(GameState.cursorY > 0) {
									GameState.cursorY--;
								}
							}
							else if(input.downKey) {
								if(GameState.cursorY < 11) {
									GameState.cursorY++;
								}
							}
							else if(input.leftKey) {
								if(GameState.cursorX > 0) {
									GameState.cursorX--;
								}
							}
							else if(input.rightKey) {
								if(GameState.cursorX < 15) {
									GameState.cursorX++;
								}
							}
							else if(input.minusKey) {
								if(GameState.drawColour > 0) {
									GameState.drawColour--;
								}
							}
							else if(input.plusKey) {
								if(GameState.drawColour < 15) {
									GameState.drawColour++;
								}
							}
							else if(input.eKey) {
								GameState.picture[GameState.cursorX, GameState.cursorY] = GameState.drawColour;
							}
							else if(input.oKey) {
								for(int h=0; h<12; h++) {
									string r = "";
									for(int i=0; i<16; i++) {
										r += GameState.picture[i, h].ToString() + ",";
									}
								}
							}
							else if(input.fKey) {
								for(int x=0; x<16; x++) {
									for(int y=0; y<12; y++) {
										GameState.picture[x, y] = GameState.drawColour;
									}
								}
							}
						}

						if(input.uKey) {
							GameState.buildUnlimited = !GameState.buildUnlimited;
							GameUtil.SetMessage("Unlimited build mode " + (GameState.buildUnlimited ? "on" : "off"));
						}

						// Quitting is held back while the save Task is running.
						if((input.escapeKey || input.qKey) && WriteUtil.saveThread.Status != TaskStatus.Running) {
							GameState.mode = 0;
						}
						break;
					case 1:
						if(input.cKey || input.lKey || input.escapeKey || input.qKey) {
							GameState.menuMode = 0;
						}
						break;
					case 2:
						if(input.oKey || input.lKey || input.escapeKey || input.qKey) {
							// Leaving the options screen writes the config only if a left or right
							// press changed something.
							if(GameState.optionsModified) {
								WriteUtil.SaveConfig();
							}
							GameState.menuMode = 0;
						}
						if(input.upKey) {
							if(GameState.optionsChoice > 0) {
								GameState.optionsChoice--;
							}
							else {
								// Up from the first option wraps to the last. The option list used
								// depends on the platform, so the wrap point does too.
								GameState.optionsChoice = (ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS).Length - 1;
							}
						}
						else if(input.downKey) {
							if(GameState.optionsChoice < (ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS).Length - 1) {
								GameState.optionsChoice++;
							}
							else {
								GameState.optionsChoice = 0;
							}
						}
						else if(input.leftKey) {
							// For every option except language, left sets the lower value or off,
							// and right sets the higher value or on. Language instead cycles
							// through LANGUAGES with wrap-around and switches immediately.
							switch((ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS)[GameState.optionsChoice]) {
								case "language":
									if(GameState.languageSelector > 0) {
										GameState.languageSelector--;
									}
									else {
										GameState.languageSelector = (byte)(Constant.LANGUAGES.Length-1);
									}
									InitialisationUtil.SwitchLanguage(Constant.LANGUAGES[GameState.languageSelector]);
									break;
								case "autosave":
									GameState.autosaveInterval = 10000;
									break;
								case "obfuscateSave":
									GameState.obfuscatePlayerData = false;
									break;
								case "transitionCinematics":
									GameState.transitionCinematics = false;
									break;
								case "interfaceBeep":
									GameState.beeperOn = false;
									break;
								case "linuxWindowRefresh":
									GameState.refreshLinuxTerminalOnDraw = false;
									break;
							}
							// Set after any left or right press, even when the value did not
							// actually change.
							GameState.optionsModified = true;
						}
						else if(input.rightKey) {
							switch((ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS)[GameState.optionsChoice]) {
								case "language":
									if(GameState.languageSelector < Constant.LANGUAGES.Length-1) {
										GameState.languageSelector++;
									}
									else {
										GameState.languageSelector = 0;
									}
									InitialisationUtil.SwitchLanguage(Constant.LANGUAGES[GameState.languageSelector]);
									break;
								case "autosave":
									GameState.autosaveInterval = 600000;
									break;
								case "obfuscateSave":
									GameState.obfuscatePlayerData = true;
									break;
								case "transitionCinematics":
									GameState.transitionCinematics = true;
									break;
								case "interfaceBeep":
									GameState.beeperOn = true;
									break;
								case "linuxWindowRefresh":
									GameState.refreshLinuxTerminalOnDraw = true;
									break;
							}
							GameState.optionsModified = true;
						}
						break;
				}

			}

			long millis = ProgramUtil.GetMillis();
			// Every 30 ms the stars scroll one step. menuZoom grows by 0.01 up to 0.5 (about 50
			// steps, 1.5 s), and the title moves down 0.5 rows per step until it reaches
			// midScreenY − 12.
			if(millis >= lastStarTime + 30) {
				GameState.menuStarsX++;
				if(GameState.menuZoom < 0.5f) {
					GameState.menuZoom += 0.01f;
				}
				if(GameState.menuTitlePosition < GameState.midScreenY - 12) {
					GameState.menuTitlePosition += 0.5f;
				}
				lastStarTime = millis;
			}
			if(millis >= lastSystemUpdate + 30) {
				if(GameState.menuPlanet != null) {
					GameState.menuPlanet.angle++;
					if(GameState.menuPlanet.angle >= 360) {
						GameState.menuPlanet.angle -= 360;
					}
				}
				lastSystemUpdate = millis;
			}
			if(GameState.cloudLimits == null) {
				InitialisationUtil.CalculateCloudLimits(GameState.menuPlanet);
			}
			else if(millis >= lastCloudsUpdate + 100) {
				// Every 100 ms each cloud moves one column left. A cloud whose row is 0 or outside
				// cloudLimits is deleted rather than moved.
				for(int c=0; c<GameState.clouds.Length; c++) {
					Cloud cloud = GameState.clouds[c];
					if(cloud != null) {
						if(cloud.y > 0 && cloud.y < GameState.cloudLimits.Length) {
							cloud.x--;
							// Column 64 is the centre, and cloudLimits gives the half-width of
							// each row. With a limit of 20, a cloud that drifts below column 41
							// jumps back to column 87.
							if(cloud.x < 64 - GameState.cloudLimits[cloud.y] - 3) {
								cloud.x = 64 + GameState.cloudLimits[cloud.y] + 3;
							}
						}
						else {
							GameState.clouds[c] = null;
						}
					}

				}
				lastCloudsUpdate = millis;
			}

			if(millis >= lastGenerationTime + 100) {
				// A Task cannot be restarted, so a finished generation Task is replaced with a
				// fresh one that G can start. Only one of the two Tasks is replaced per tick, with
				// generation taking priority.
				if(WriteUtil.generationThread.IsCompleted) {
					WriteUtil.generationThread = new Task(() => CosmosGenerator.Generate());
				}
				else if(WriteUtil.saveThread.IsCompleted) {
					WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
				}
				// The cosmos file is rechecked only while neither Task has been started.
				if(WriteUtil.generationThread.Status.Equals(TaskStatus.Created)) {
					if(WriteUtil.saveThread.Status.Equals(TaskStatus.Created)) {
						ReadUtil.CheckForCosmos(GameState.cosmosName);
					}
				}

				if(GameState.savingTick > 0) {
					GameState.savingTick--;
				}

				lastGenerationTime = millis;
			}

			// A message lives for messageTick × 100 ms, and both the message and the warning are
			// cleared together once it runs out.
			if(millis >= lastMessageUpdate + 100) {
				if(GameState.messageTick > 0) {
					GameState.messageTick--;
				}
				else {
					GameState.message = null;
					GameState.warning = null;
				}
				lastMessageUpdate = millis;
			}
		}

		/// <summary>
		/// Loads the cosmos and enters play; on failure the mode is unchanged and a warning
		/// is shown.
		/// </summary>
		static void Play() {
			if(ReadUtil.LoadCosmos(GameState.cosmosName)) {
				GameState.mode = Constant.MODE_PLAY;
			}
			else {
				GameUtil.SetWarning(GameState.text.GetText("missingFile"));
				return;
			}

			// Play returns early on a failed load, so this point is reached only after a
			// successful load. The player starts where the saved location and perspective say.
			GameState.seekingLocation = GameState.location;
			GameState.seekingPerspective = GameState.perspective;

			Entity body = GameUtil.GetCurrentEntity();
			if(body != null) {
				GameState.bodyPosX = body.lastPlayerX;
				GameState.bodyPosY = body.lastPlayerY;
			}

			GameState.camPosX = GameState.bodyPosX;
			GameState.camPosY = GameState.bodyPosY;

			// Snaps the intro animation to the same end values that the 30 ms step stops at.
			GameState.menuZoom = 0.5f;
			GameState.menuTitlePosition = GameState.midScreenY - 12;
		}
	}
}
