/*
 * Runs the program one frame at a time. The constructor sets the screen metrics, builds the menu
 * planet and the 3D arena, loads resources and, on Windows, prepares two music players. Process
 * then runs input and logic for the current GameState.mode, and Draw renders that same mode. In
 * play mode, both pass through a perspective choice and then draw extra layers: the captain's log,
 * transmissions and the transition doors. Process and Draw share data only through static
 * GameState fields. The key lock stored at the end of Process gates key handling on the next call.
 */
using System;
using WMPLib;

namespace Startron
{
    class Game
    {
        /// <summary>
        /// Millisecond timestamps from ProgramUtil.GetMillis marking the last step of each timer in
        /// ProcessGeneralGameplay. The flash, message and transition timers start at 0, so they
        /// fire on the first gameplay frame. Being static, all four are shared by any Game
        /// instances.
        /// </summary>
        static long lastFlashUpdate = 0;
        static long lastMessageUpdate = 0;
        /// <summary>
        /// Stamped by the constructor, so the first autosave waits a full interval after start-up
        /// instead of firing at once.
        /// </summary>
        static long lastAutosaveUpdate = 0;
        static long lastTransitionUpdate = 0;
        /// <summary>
        /// Created only on Windows and left null elsewhere; every use of these players below sits
        /// inside an isWindows check.
        /// </summary>
        readonly WindowsMediaPlayer musicIntro;
        readonly WindowsMediaPlayer musicGame;

        /// <summary>
        /// Order matters here: the screen metrics are written to GameState before cloud generation
        /// is handed them, and the 3D arena is built last into GameState.currentMap.
        /// </summary>
        public Game(short screenWidth, short screenHeight)
        {
            lastAutosaveUpdate = ProgramUtil.GetMillis();

            GameState.screenWidth = screenWidth;
            GameState.screenHeight = screenHeight;

            // These are integer halves that truncate. A 25-row screen gives midScreenY 12 and
            // halfMidScreenY 6, and an 80-column screen gives midScreenX 40 and halfMidScreenX 20.
            GameState.midScreenX = (short)(GameState.screenWidth / 2);
            GameState.midScreenY = (short)(GameState.screenHeight / 2);
            GameState.halfMidScreenX = (short)(GameState.midScreenX / 2);
            GameState.halfMidScreenY = (short)(GameState.midScreenY / 2);

            // Generate the permanent parts of the game screen
            // Generate starfield and planet backgrounds
            InitialisationUtil.GenerateClouds(GameState.screenWidth, GameState.screenHeight);

            // Generate the menu planets
            GameState.menuSystem = new System("Menu Land", 12, 0, 0, 0);
            GameState.menuPlanet = new Entity("Menu Prime", 3, 0, 50, 135);
            CosmosGenerator.GeneratePlanetMap(GameState.menuPlanet, true, false);

            // Platform-specific initialisation
            if (ProgramUtil.isWindows)
            {
                // Create music objects
                musicIntro = new WindowsMediaPlayerClass();
                musicIntro.URL = "res/music/intro.mp3";
                // Setting URL can start playback under the player's default settings, so each
                // player is stopped straight away and is only started later from Process.
                musicIntro.controls.stop();

                musicGame = new WindowsMediaPlayerClass();
                musicGame.URL = "res/music/game.mp3";
                musicGame.controls.stop();
            }

            // Resources
            Resource.Load();

            // Set up 3D maps
            SetUp3DMaps();
        }

        /// <summary>
        /// Runs one frame of input and logic. The beeper's on flag is copied from the setting
        /// first, so any sound requested during the frame follows it. The mode then picks the
        /// handler, and the key-lock capture and input reset at the end run for every mode.
        /// </summary>
        public void Process(Input input, Beeper beeper)
        {
            // Record beeper setting from game state
            beeper.on = GameState.beeperOn;

            // Mode-specific processing switch
            switch (GameState.mode)
            {
                case 1:
                    // Splash screen
                    SplashProcessing.Process(input, beeper);
                    break;
                case 2:
                    // Intro screen
                    if (ProgramUtil.isWindows)
                    {
                        // Play is called again on every intro frame, and any player exception is
                        // swallowed so music trouble cannot halt the intro.
                        try
                        {
                            musicIntro.controls.play();
                        }
                        catch (Exception)
                        {

                        }
                    }
                    IntroProcessing.Process(input, beeper);
                    break;
                case Constant.MODE_MENU:
                    // Menu
                    if (ProgramUtil.isWindows)
                    {
                        // Leaving the intro silences its track; from then on the game track
                        // follows the player's music toggle in ProcessMusic.
                        try
                        {
                            musicIntro.controls.stop();
                        }
                        catch (Exception)
                        {

                        }

                        // Music
                        ProcessMusic(input, musicGame);
                    }
                    MenuProcessing.Process(input, beeper);
                    break;
                case Constant.MODE_PLAY:
                    // Play
                    if (ProgramUtil.isWindows)
                    {
                        // Music
                        ProcessMusic(input, musicGame);
                    }
                    // Saving
                    if (WriteUtil.saveThread == null || WriteUtil.saveThread.Status != global::System.Threading.Tasks.TaskStatus.Running)
                    {
                        // Gameplay is skipped for the whole frame while the save task is Running,
                        // so no input, story, timer or transition step happens during a save. Draw
                        // shows the autosaving indicator under the same test. A null task, or one
                        // in any other state, lets the frame proceed.
                        ProcessGeneralGameplay(input);

                        // Perspective switch
                        switch (GameState.perspective)
                        {
                            // Only one perspective handler runs per frame, and a perspective value
                            // with no matching case falls to the overview handler.
                            case Constant.OVERVIEW:
                            default:
                                // Split perspective with chat at top and cosmic readouts at bottom
                                OverviewProcessing.Process(input, beeper);
                                break;
                            case Constant.BRIDGE:
                                // Bridge - overview of ship's status at the top of the screen and space in 3D in the centre of the screen
                                // and weapons systems and time display at bottom of screen
                                BridgeProcessing.Process(input, beeper);
                                break;
                            case Constant.ENGINEERING:
                                // Engineering - overview of ship's status at the top of the screen and engineering and diagnostics in the bottom of the screen
                                EngineeringProcessing.Process(input, beeper);
                                break;
                            case 5:
                                // If in a base, secure storage - storage unlocked at base, shops at base, recreation at base
                                StationProcessing.Process(input, beeper);
                                break;
                            case Constant.READY_ROOM:
                                // Ready room - battle stations and damage control room
                                ReadyroomProcessing.Process(input, beeper);
                                break;
                            case Constant.CARGO_BAY:
                                // Cargobay - crew manifest, inventory (and ship status) and build room
                                CargoBayProcessing.Process(input, beeper);
                                break;
                        }

                        // Location switch
                        switch (GameState.location)
                        {
                            // The location handler runs after the perspective handler on every
                            // play frame that isn't saving, whatever the perspective. An unmatched
                            // location falls to the cosmos handler.
                            case Constant.LOCATION_COSMOS:
                            default:
                                // Cosmos map
                                CosmosProcessing.Process(input, beeper);
                                break;
                            case Constant.LOCATION_SYSTEM:
                                // System map
                                SystemProcessing.Process(input, beeper);
                                break;
                            case Constant.LOCATION_BODY:
                                // Body map / encounter
                                BodyProcessing.Process(input, beeper);
                                break;
                        }

                        // Final UI elements to be drawn on top

                        // Transmissions
                        if (GameState.transmissionsOpen)
                        {
                            // The overlays are handled after the main views. Here transmissions
                            // come before the captain's log, which is the reverse of the order
                            // Draw paints them in.
                            TransmissionsProcessing.Process(input, beeper);
                        }

                        // Captains log
                        if (GameState.captainsLogOpen)
                        {
                            CaptainsLogProcessing.Process(input, beeper);
                        }
                    }
                    break;
            }

            // Update cached state for next iteration
            GameState.keyLock = input.GetKeyLock();

            // GetKeyLock is read before Reset clears the input. The stored lock is what
            // ProcessMusic and ProcessGeneralGameplay test on the next frame.
            input.Reset();
        }

        /// <summary>
        /// Renders the current mode from GameState alone, with no input. Layers go back to front:
        /// main view, captain's log, transmissions, autosave indicator, transition doors, and
        /// finally the music note, which appears in every mode.
        /// </summary>
        public void Draw()
        {
            // Reset at the start of every draw, so a value set by a renderer lasts only for the
            // frame that set it.
            GameState.wipeColour = 0;
            switch (GameState.mode)
            {
                case 1:
                    SplashRendering.Draw();
                    break;
                case 2:
                    IntroRendering.Draw();
                    break;
                case Constant.MODE_MENU:
                    MenuRendering.Draw();
                    break;
                case Constant.MODE_PLAY:
                    // Perspective switch
                    switch (GameState.perspective)
                    {
                        // Only the overview perspective draws the location map underneath; the
                        // other perspectives draw their own screens with no location layer.
                        case Constant.OVERVIEW:
                        default:
                            // First render the cosmos background
                            switch (GameState.location)
                            {
                                case Constant.LOCATION_COSMOS:
                                default:
                                    // Cosmos map
                                    CosmosRendering.Draw();
                                    break;
                                case Constant.LOCATION_SYSTEM:
                                    // System map
                                    SystemRendering.Draw();
                                    break;
                                case Constant.LOCATION_BODY:
                                    // Body map / encounter
                                    BodyRendering.Draw();
                                    break;
                            }

                            // Now render the overview system
                            OverviewRendering.Draw();
                            break;
                        case Constant.BRIDGE:
                            // Bridge - overview of ship's status at the top of the screen and space in 3D in the centre of the screen
                            // and shuttle operations, weapons systems and status at bottom of screen
                            BridgeRendering.Draw();
                            break;
                        case Constant.READY_ROOM:
                            // Ready room - battle stations and damage control room
                            ReadyroomRendering.Draw();
                            break;
                        case Constant.CARGO_BAY:
                            // Cargobay - manifest, inventory and build room
                            CargoBayRendering.Draw();
                            break;
                        case Constant.ENGINEERING:
                            // Engineering - overview of ship's status at the top of the screen and engineering and diagnostics in the bottom of the screen
                            EngineeringRendering.Draw();
                            break;
                        case 5:
                            // If in a base, secure storage - storage unlocked at base, shops at base, recreation at base
                            StationRendering.Draw();
                            break;
                    }

                    // Final UI elements to be drawn on top

                    // Captains log
                    if (GameState.captainsLogOpen)
                    {
                        CaptainsLogRendering.Draw();
                    }

                    // Transmissions
                    if (GameState.transmissionsOpen)
                    {
                        TransmissionsRendering.Draw();
                    }

                    // Autosave indicator
                    if (WriteUtil.saveThread != null && WriteUtil.saveThread.Status == global::System.Threading.Tasks.TaskStatus.Running)
                    {
                        // Uses the same Running test that suspends gameplay in Process, placed 5
                        // columns left of the screen centre.
                        GeneralDrawUtil.DrawButton(GameState.text.GetText("autosaving"), 1, GameState.midScreenX - 5, 1, 2);
                    }

                    // Room transition door
                    if (GameState.transitionStage != 0)
                    {
                        // The doors follow transitionDoor, which ProcessGeneralGameplay moves
                        // between 0 and midScreenY. With screenHeight 24 and midScreenY 12, door 0
                        // puts the top image at y -12 and the bottom at y 24. Door 12 puts them at
                        // 0 and 12, meeting at the centre row.
                        ImageDrawUtil.DrawImage(Resource.transitionDoorTop, 0, GameState.transitionDoor - GameState.midScreenY);
                        ImageDrawUtil.DrawImage(Resource.transitionDoorBottom, 0, GameState.screenHeight - GameState.transitionDoor);
                    }
                    break;
            }

            // Music on/off indicator
            if (GameState.playMusic)
            {
                // Drawn in the top-right cell whenever music is on, in every mode.
                GeneralDrawUtil.DrawCharacter(15, 0, '♫', GameState.screenWidth - 1, 0);
            }
        }

        /// <summary>
        /// Toggles and applies the music setting for the given player. Play or stop is only called
        /// when playMusic differs from lastPlayMusic, so a steady setting does no player work per
        /// frame. If playMusic arrives true while lastPlayMusic is still false, the first call
        /// starts playback.
        /// </summary>
        private void ProcessMusic(Input input, WindowsMediaPlayer music)
        {
            // The M key is ignored while keyLock, as stored at the end of the previous frame, is
            // set.
            if (!GameState.keyLock && input.mKey)
            {
                GameState.playMusic = !GameState.playMusic;
            }

            if (GameState.playMusic != GameState.lastPlayMusic)
            {
                // Music state (play/stop) needs to be changed
                try
                {
                    if (GameState.playMusic)
                    {
                        // Loop mode is set before each start, so the track repeats instead of
                        // ending.
                        music.settings.setMode("loop", true);
                        music.controls.play();
                    }
                    else
                    {
                        music.controls.stop();
                    }
                }
                catch (Exception)
                {

                }

                // Recorded even when the player threw, so a failed play or stop is not retried on
                // every frame.
                GameState.lastPlayMusic = GameState.playMusic;
            }
        }

        /// <summary>
        /// Play-mode housekeeping that runs before the perspective and location handlers: quit and
        /// log keys, story, message expiry, flash and tile animation, autosave, transmission
        /// flashing and the transition doors. Each timer compares against its last firing time, so
        /// an interval lasts at least its length and rounds up to the next frame.
        /// </summary>
        private void ProcessGeneralGameplay(Input input)
        {
            // Handle input
            if (!GameState.keyLock)
            {
                // Return to menu or quit
                if (input.escapeKey || input.qKey)
                {
                    // Quitting sets a longer saving tick off Windows than on it, marks the cosmos
                    // as gone, clears the message, saves and returns to the menu.
                    GameState.savingTick = ProgramUtil.isWindows ? (short)15 : (short)40;
                    GameState.cosmosExists = false;

                    GameUtil.SetMessage(null);

                    // The line being typed in the log is kept, as on every other way out of it.
                    if (GameState.captainsLogOpen)
                    {
                        GameState.captainsLog[GameState.captainsLogLine] = GameState.typedString;
                    }

                    ProgramUtil.Save();
                    GameState.mode = Constant.MODE_MENU;
                }

                // Captain's log
                if (input.graveKey)
                {
                    // The grave key toggles the log. Closing writes typedString back into the
                    // current line. Opening closes transmissions and loads that line into
                    // typedString for editing, so this key never leaves both overlays open.
                    if (GameState.captainsLogOpen)
                    {
                        GameState.captainsLog[GameState.captainsLogLine] = GameState.typedString;
                    }
                    else
                    {
                        GameState.transmissionsOpen = false;
                        GameState.typedString = GameState.captainsLog[GameState.captainsLogLine];
                    }

                    GameState.captainsLogOpen = !GameState.captainsLogOpen;
                }
            }

            // Process story
            StoryProcessing.Process();

            // Message updates and flash ticker
            long millis = ProgramUtil.GetMillis();
            // Every 100 ms messageTick counts down; once it reaches 0, the next step clears the
            // message, the warning and their counters, so a tick of 30 holds a message for about 3
            // seconds. The stamp is set to the current time rather than advanced by 100. With
            // frames every 30 ms, steps therefore land at 120, 240 and so on.
            if (millis >= lastMessageUpdate + 100)
            {
                if (GameState.messageTick > 0)
                {
                    GameState.messageTick--;
                }
                else
                {
                    GameState.lastMessageResource = 0;
                    GameState.messageQuantity = 1;
                    GameState.message = null;
                    GameState.warning = null;
                }
                lastMessageUpdate = millis;
            }

            // Every 200 ms, flash toggles, tileFrame cycles 0, 1, 2, 0, and marqueeIndex runs from
            // 0 to 1023 and then wraps to 0.
            if (millis >= lastFlashUpdate + 200)
            {
                GameState.flash = !GameState.flash;
                GameState.tileFrame++;
                if (GameState.tileFrame > 2)
                {
                    GameState.tileFrame = 0;
                }

                GameState.marqueeIndex++;
                if (GameState.marqueeIndex > 1023)
                {
                    GameState.marqueeIndex = 0;
                }

                lastFlashUpdate = millis;
            }

            // Game logic
            if (GameState.autosaveInterval > 10000)
            {
                // Autosave is active only for intervals above 10000 ms; 10000 or less, including
                // 0, turns it off. The interval is timed from the constructor or the last
                // autosave, and the save on quitting does not restart it.
                if (millis >= lastAutosaveUpdate + GameState.autosaveInterval)
                {
                    ProgramUtil.Save();
                    lastAutosaveUpdate = millis;
                }
            }

            // Set transmission flash
            if (GameState.GetLastTransmission() != null)
            {
                // Only the newest transmission matters. If it is unseen, flashTransmission follows
                // the 200 ms flash; if it is seen, or there is none, it stays false.
                if (GameState.GetLastTransmission().seen)
                {
                    GameState.flashTransmission = false;
                }
                else
                {
                    GameState.flashTransmission = GameState.flash;
                }
            }
            else
            {
                GameState.flashTransmission = false;
            }

            // Each 10 ms step moves the doors one row. In stage 1 they close until transitionDoor
            // reaches midScreenY; then the seeking location and perspective are applied and stage
            // 2 opens them back to 0, ending at stage 0. With midScreenY 12 that is 12 steps each
            // way, about 120 ms, and the view swaps while the doors are shut. Stage 0 moves
            // nothing.
            if (millis >= lastTransitionUpdate + 10)
            {
                switch (GameState.transitionStage)
                {
                    case 1:
                        GameState.transitionDoor++;
                        if (GameState.transitionDoor >= GameState.midScreenY)
                        {
                            GameState.transitionStage = 2;
                            GameState.location = GameState.seekingLocation;
                            GameState.perspective = GameState.seekingPerspective;
                        }
                        break;
                    case 2:
                        GameState.transitionDoor--;
                        if (GameState.transitionDoor <= 0)
                        {
                            GameState.transitionStage = 0;
                            GameState.transitionDoor = 0;
                        }
                        break;
                }

                lastTransitionUpdate = millis;
            }
        }

        /// <summary>
        /// Builds the single 3D arena held in GameState.currentMap from fixed nodes, faces and
        /// lines. Faces and lines refer to nodes by the order of AddNode calls counted from 0:
        /// octagon 0-7, wall base 8-23, wall top 24-39, column point 40, cross 41-46, finish 47.
        /// Adding or removing a node shifts every later index.
        /// </summary>
        private void SetUp3DMaps()
        {
            // Arena
            GameState.currentMap = new Map3D(128, 128, 128, false, true);

            // Octagon base
            GameState.currentMap.AddNode(0, 0, 4);
            // With the call above, these are eight points in the y = 0 plane, roughly 4 units from
            // the origin.
            GameState.currentMap.AddNode(2.9, 0, 2.9);
            GameState.currentMap.AddNode(4, 0, 0);
            GameState.currentMap.AddNode(2.9, 0, -2.9);
            GameState.currentMap.AddNode(0, 0, -4);
            GameState.currentMap.AddNode(-2.9, 0, -2.9);
            GameState.currentMap.AddNode(-4, 0, 0);
            GameState.currentMap.AddNode(-2.9, 0, 2.9);

            // Octagon face
            GameState.currentMap.AddFace(0, 7, 0);
            // With the call above, the faces step round the octagon nodes in reverse, 0, 7, 6 down
            // to 1, and back to 0, closing the ring.
            GameState.currentMap.AddFace(7, 6, 0);
            GameState.currentMap.AddFace(6, 5, 0);
            GameState.currentMap.AddFace(5, 4, 0);
            GameState.currentMap.AddFace(4, 3, 0);
            GameState.currentMap.AddFace(3, 2, 0);
            GameState.currentMap.AddFace(2, 1, 0);
            GameState.currentMap.AddFace(1, 0, 0);

            // 16-sided wall base
            GameState.currentMap.AddNode(1, 0, 6);
            // With the node above, these are nodes 8 to 23: sixteen points about 6 units out,
            // ordered so that consecutive nodes are neighbours round the ring.
            GameState.currentMap.AddNode(3, 0, 5);
            GameState.currentMap.AddNode(5, 0, 3);
            GameState.currentMap.AddNode(6, 0, 1);

            GameState.currentMap.AddNode(6, 0, -1);
            GameState.currentMap.AddNode(5, 0, -3);
            GameState.currentMap.AddNode(3, 0, -5);
            GameState.currentMap.AddNode(1, 0, -6);

            GameState.currentMap.AddNode(-1, 0, -6);
            GameState.currentMap.AddNode(-3, 0, -5);
            GameState.currentMap.AddNode(-5, 0, -3);
            GameState.currentMap.AddNode(-6, 0, -1);

            GameState.currentMap.AddNode(-6, 0, 1);
            GameState.currentMap.AddNode(-5, 0, 3);
            GameState.currentMap.AddNode(-3, 0, 5);
            GameState.currentMap.AddNode(-1, 0, 6);

            // 32-sided wall base
            GameState.currentMap.AddFace(8, 9, 2);
            // With the call above, consecutive base nodes are joined in order, and the last face
            // joins 23 back to 8 to close the ring.
            GameState.currentMap.AddFace(9, 10, 6);
            GameState.currentMap.AddFace(10, 11, 2);
            GameState.currentMap.AddFace(11, 12, 1);

            GameState.currentMap.AddFace(12, 13, 2);
            GameState.currentMap.AddFace(13, 14, 1);
            GameState.currentMap.AddFace(14, 15, 2);
            GameState.currentMap.AddFace(15, 16, 5);

            GameState.currentMap.AddFace(16, 17, 2);
            GameState.currentMap.AddFace(17, 18, 6);
            GameState.currentMap.AddFace(18, 19, 2);
            GameState.currentMap.AddFace(19, 20, 1);

            GameState.currentMap.AddFace(20, 21, 2);
            GameState.currentMap.AddFace(21, 22, 9);
            GameState.currentMap.AddFace(22, 23, 2);
            GameState.currentMap.AddFace(23, 8, 1);

            // 32-sided wall top
            GameState.currentMap.AddNode(1, 0, 8);
            // With the node above, these are nodes 24 to 39, repeating the base ring about 8 units
            // out. Each sits 16 indices after its base node: 24 matches 8 and 39 matches 23.
            GameState.currentMap.AddNode(5, 0, 7);
            GameState.currentMap.AddNode(7, 0, 5);
            GameState.currentMap.AddNode(8, 0, 1);

            GameState.currentMap.AddNode(8, 0, -1);
            GameState.currentMap.AddNode(7, 0, -5);
            GameState.currentMap.AddNode(5, 0, -7);
            GameState.currentMap.AddNode(1, 0, -8);

            GameState.currentMap.AddNode(-1, 0, -8);
            GameState.currentMap.AddNode(-5, 0, -7);
            GameState.currentMap.AddNode(-7, 0, -5);
            GameState.currentMap.AddNode(-8, 0, -1);

            GameState.currentMap.AddNode(-8, 0, 1);
            GameState.currentMap.AddNode(-7, 0, 5);
            GameState.currentMap.AddNode(-5, 0, 7);
            GameState.currentMap.AddNode(-1, 0, 8);

            // 32-sided wall face
            GameState.currentMap.AddFace(8, 24, 3);
            // Each face joins a base node n with its top node n + 16, and the order of the two
            // alternates, as in 8 with 24 followed by 25 with 9.
            GameState.currentMap.AddFace(25, 9, 3);
            GameState.currentMap.AddFace(10, 26, 3);
            GameState.currentMap.AddFace(27, 11, 3);

            GameState.currentMap.AddFace(12, 28, 3);
            GameState.currentMap.AddFace(29, 13, 3);
            GameState.currentMap.AddFace(14, 30, 3);
            GameState.currentMap.AddFace(31, 15, 3);

            GameState.currentMap.AddFace(16, 32, 3);
            GameState.currentMap.AddFace(33, 17, 3);
            GameState.currentMap.AddFace(18, 34, 3);
            GameState.currentMap.AddFace(35, 19, 3);

            GameState.currentMap.AddFace(20, 36, 3);
            GameState.currentMap.AddFace(37, 21, 3);
            GameState.currentMap.AddFace(22, 38, 3);
            GameState.currentMap.AddFace(39, 23, 3);

            // Column point
            GameState.currentMap.AddNode(0, 10, 0);

            // Column lines
            GameState.currentMap.AddLine(true, 8, 40, 7, 8);
            // With the call above, every base node from 8 to 23 gets a line to node 40 at (0, 10,
            // 0), the only node off the y = 0 plane.
            GameState.currentMap.AddLine(true, 9, 40, 7, 8);
            GameState.currentMap.AddLine(true, 10, 40, 7, 8);
            GameState.currentMap.AddLine(true, 11, 40, 7, 8);

            GameState.currentMap.AddLine(true, 12, 40, 7, 8);
            GameState.currentMap.AddLine(true, 13, 40, 7, 8);
            GameState.currentMap.AddLine(true, 14, 40, 7, 8);
            GameState.currentMap.AddLine(true, 15, 40, 7, 8);

            GameState.currentMap.AddLine(true, 16, 40, 7, 8);
            GameState.currentMap.AddLine(true, 17, 40, 7, 8);
            GameState.currentMap.AddLine(true, 18, 40, 7, 8);
            GameState.currentMap.AddLine(true, 19, 40, 7, 8);

            GameState.currentMap.AddLine(true, 20, 40, 7, 8);
            GameState.currentMap.AddLine(true, 21, 40, 7, 8);
            GameState.currentMap.AddLine(true, 22, 40, 7, 8);
            GameState.currentMap.AddLine(true, 23, 40, 7, 8);

            // Column top faces
            GameState.currentMap.AddLine(true, 8, 0, 7, 8);
            // Each octagon node takes two neighbouring base nodes: 8 and 9 go to node 0, 10 and 11
            // to node 1, and so on up to 22 and 23 to node 7.
            GameState.currentMap.AddLine(true, 9, 0, 7, 8);
            GameState.currentMap.AddLine(true, 10, 1, 7, 8);
            GameState.currentMap.AddLine(true, 11, 1, 7, 8);

            GameState.currentMap.AddLine(true, 12, 2, 7, 8);
            GameState.currentMap.AddLine(true, 13, 2, 7, 8);
            GameState.currentMap.AddLine(true, 14, 3, 7, 8);
            GameState.currentMap.AddLine(true, 15, 3, 7, 8);

            GameState.currentMap.AddLine(true, 16, 4, 7, 8);
            GameState.currentMap.AddLine(true, 17, 4, 7, 8);
            GameState.currentMap.AddLine(true, 18, 5, 7, 8);
            GameState.currentMap.AddLine(true, 19, 5, 7, 8);

            GameState.currentMap.AddLine(true, 20, 6, 7, 8);
            GameState.currentMap.AddLine(true, 21, 6, 7, 8);
            GameState.currentMap.AddLine(true, 22, 7, 7, 8);
            GameState.currentMap.AddLine(true, 23, 7, 7, 8);

            // Column faces holes
            GameState.currentMap.AddFace(38, 22, 7);
            // With the call above, there are four groups of three faces. Each group uses two
            // neighbouring base nodes and the top nodes 16 above them: 21 and 22 with 37 and 38, 9
            // and 10 with 25 and 26, 15 and 16 with 31 and 32, and 17 and 18 with 33 and 34.
            GameState.currentMap.AddFace(21, 37, 7);
            GameState.currentMap.AddFace(37, 38, 7);

            GameState.currentMap.AddFace(26, 10, 8);
            GameState.currentMap.AddFace(9, 25, 8);
            GameState.currentMap.AddFace(25, 26, 8);

            GameState.currentMap.AddFace(15, 31, 10);
            GameState.currentMap.AddFace(32, 16, 10);
            GameState.currentMap.AddFace(31, 32, 10);

            GameState.currentMap.AddFace(17, 33, 11);
            GameState.currentMap.AddFace(34, 18, 11);
            GameState.currentMap.AddFace(33, 34, 11);

            // Cross
            GameState.currentMap.AddNode(-5.5, 0, 1);
            // With the node above, this block adds three short pairs of nodes, 41-42, 43-44 and
            // 45-46, and joins each pair with one face.
            GameState.currentMap.AddNode(-5, 0, 1);

            GameState.currentMap.AddFace(41, 42, 4);

            GameState.currentMap.AddNode(5.5, 0, -1);
            GameState.currentMap.AddNode(5, 0, -1);

            GameState.currentMap.AddFace(43, 44, 4);

            GameState.currentMap.AddNode(-4.2, 0, -5.2);
            GameState.currentMap.AddNode(-5, 0, -4.5);

            GameState.currentMap.AddFace(45, 46, 9);

            // Add finish
            GameState.currentMap.AddNode(2, 0, -10);
            // Node 47 at (2, 0, -10) lies beyond the outer ring and is joined to top node 31 at
            // (1, 0, -8).
            GameState.currentMap.AddFace(47, 31, 12);
        }
    }
}
