/*
 * Keeps the game's shared state in public static fields, which Game reads and writes directly on
 * every frame in every mode instead of passing values between calls. Initialisers set starting
 * values when the type loads, and the Game constructor fills in the screen metrics. The one method
 * returns the newest transmission.
 */
using System;
using System.Collections.Generic;

namespace Startron
{
    class GameState
    {
        /// <summary>
        /// Set to 15 on Windows and 40 elsewhere when the player quits to the menu, just before the
        /// save.
        /// </summary>
        public static short savingTick = 0;
        public static bool devMode;
        public static bool itemMode;
        public static bool buildUnlimited;
        public static bool squished;
        public static bool refreshLinuxTerminalOnDraw;
        public static bool cosmosExists;
        /// <summary>
        /// Copied from Input at the end of each Game.Process call. The next call ignores the M,
        /// escape, Q and grave keys while it is set.
        /// </summary>
        public static bool keyLock;
        /// <summary>
        /// Used as a pair by Game.ProcessMusic: playMusic is the wanted state, toggled by M, and
        /// lastPlayMusic is the state last applied to the player. A mismatch triggers play or stop.
        /// </summary>
        public static bool lastPlayMusic;
        public static bool playMusic;
        public static bool systemAvailable;
        public static bool bodyAvailable;
        /// <summary>
        /// Toggled every 200 ms during gameplay, and copied into flashTransmission while the newest
        /// transmission is unseen.
        /// </summary>
        public static bool flash;
        public static bool obfuscatePlayerData;
        public static bool bodyHasTerraformer;
        public static bool bodyHasEnergyFunnel;
        public static bool optionsModified;
        public static byte languageSelector;
        public static byte introSlide;
        public static byte messageQuantity;
        public static byte lastMessageResource;
        /// <summary>
        /// Cycles 0, 1, 2 every 200 ms during gameplay.
        /// </summary>
        public static byte tileFrame;
        /// <summary>
        /// 0 means no transition, 1 closes the doors and 2 opens them, as stepped by
        /// Game.ProcessGeneralGameplay.
        /// </summary>
        public static byte transitionStage;
        /// <summary>
        /// The location and perspective applied at the moment the closing doors meet.
        /// </summary>
        public static byte seekingLocation;
        public static byte seekingPerspective;
        public static byte energyFunnelFired;
        public static byte menuMode;
        /// <summary>
        /// Filled by the Game constructor. The mid values are truncated halves of the screen size,
        /// and the half-mid values are truncated halves of those.
        /// </summary>
        public static short screenWidth;
        public static short screenHeight;
        public static short midScreenX;
        public static short midScreenY;
        public static short halfMidScreenX;
        public static short halfMidScreenY;
        public static short creditsSplashPosition1 = 150;
        public static short creditsSplashPosition2;
        public static short introFrame;
        /// <summary>
        /// Advanced every 200 ms and wrapped from 1023 back to 0.
        /// </summary>
        public static short marqueeIndex;
        public static int windowX;
        public static int windowY;
        public static int menuStarsX;
        public static int gasGiantAngle;
        /// <summary>
        /// In milliseconds; Game autosaves only when this is above 10000.
        /// </summary>
        public static int autosaveInterval;
        /// <summary>
        /// Door offset in rows, moved between 0 and midScreenY during a transition.
        /// </summary>
        public static int transitionDoor;
        public static int energyFunnelFiredPosX;
        public static int energyFunnelFiredPosY;
        public static int energyFunnelDrawToX;
        public static int optionsChoice;
        public static int[] cloudLimits;
        public static long transmissionStaticUpdate;
        public static short litGroundColour = 12;
        public static short darkGroundColour = 4;
        /// <summary>
        /// Reset to 0 at the start of every Game.Draw.
        /// </summary>
        public static short wipeColour = 0;
        public static int checkForSuperStructureX = -1;
        public static int checkForSuperStructureY = -1;
        public static float wormAngle;
        public static float wormHoleAngle;
        public static float pulsarAngle;
        public static float centreScale = 1;
        public static float menuZoom = 0;
        public static float menuTitlePosition = -12;
        public static string cosmosName;
        /// <summary>
        /// The captain's log line being edited, which Game copies into and out of captainsLog when
        /// the log opens, closes or the player quits.
        /// </summary>
        public static string typedString;
        public static string message;
        public static string warning;
        public static string cosmosReadout;
        public static Text text;
        public static System menuSystem;
        public static Entity menuPlanet;
        public static Map3D currentMap;

        // Settings
        public static bool playerDataObfuscated;
        public static bool transitionCinematics;
        public static bool beeperOn;
        public static short engineColour;

        // Player state data
        public static byte perspective = 0;
        public static byte location = Constant.LOCATION_COSMOS;
        public static byte storyPoint = 0;
        public static byte[] addons = new byte[4];
        public static byte[] damages = new byte[4];
        public static byte[] collectibles = new byte[16];
        public static byte[,] crew = new byte[12, 2];
        public static short[,] inventory = new short[32, 4];
        public static int inSystem = -1;
        public static int inEntity = -1;
        public static int cosmosPosX;
        public static int cosmosPosY;
        public static int systemPosX;
        public static int systemPosY;
        public static int bodyPosX;
        public static int bodyPosY;
        public static int chits;
        public static int visitedSystems;
        public static int rockBlasterHighScore;
        public static int lintorianSystem;
        public static int beeboopSystem;
        public static int petroop;
        public static int maxPetroop;
        public static float galaxyAngle;
        public static long cosmosClock;
        public static string language;
        public static string headline;
        /// <summary>
        /// Sixteen lines, with captainsLogLine choosing the one being edited.
        /// </summary>
        public static string[] captainsLog = new string[16];
        /// <summary>
        /// Not created here; GetLastTransmission allows for it being null.
        /// </summary>
        public static List<Transmission> transmissions;
        public static Particle[] particles = new Particle[Constant.PARTICLE_COUNT];
        public static DustParticle[] dustParticles = new DustParticle[Constant.PARTICLE_COUNT];
        public static CoronaParticle[] coronaParticles = new CoronaParticle[Constant.PARTICLE_COUNT];
        public static Cloud[] clouds = new Cloud[512];
        public static System[] systems;
        public static bool buildMenuOpen = false;
        public static bool captainsLogOpen = false;
        public static bool transmissionsOpen = false;
        public static bool flashTransmission = false;
        public static bool poweredMineFlag = false;
        public static bool poweredRefineryFlag = false;
        public static bool poweredYardFlag = false;
        public static bool flipSide = false;
        public static bool actionStations = false;
        public static bool destructionSystemOn = false;
        public static bool shields = false;
        public static bool drawRamLines = false;
        public static bool drawEvasion = false;
        public static bool energyFunnelZoomedIn = false;
        public static byte buildChoice = 0;
        public static byte room = Constant.OUTSIDE;
        public static byte page = 0;
        public static byte captainsLogLine = 0;
        public static byte supplyTicks = 0;
        /// <summary>
        /// Starts at 1, the value Game's switches send to the splash handler and renderer.
        /// </summary>
        public static byte mode = 1;
        public static byte menuChoice = 0;
        public static byte cargoChoice = 0;
        public static byte damageChoice = 0;
        public static byte shipDirection = 0;
        public static byte levelGround = 0;
        public static byte levelAir = 0;
        public static byte deltaTicks = 0;
        public static byte encounterCountdown = 0;
        public static byte userInterface;
        public static byte lookingAtCollectible = 0;
        public static byte destructionCode = 0;
        public static byte destructionCountdown = 0;
        public static byte[,] currentMenu;
        public static byte lastLeftBridgeChatIndex = 0;
        public static byte lastRightBridgeChatIndex = 0;
        public static short mineTick = 0;
        public static short cosmosTick = 0;
        /// <summary>
        /// Counted down every 100 ms during gameplay; when it reaches 0, the message and warning
        /// are cleared.
        /// </summary>
        public static short messageTick = 0;
        public static short drawColour = 0;
        public static short drawOffsetX;
        public static short drawOffsetY;
        public static short[,] picture = new short[16, 12];
        public static int systemCount = 0;
        public static int cursorX = 0;
        public static int cursorY = 0;
        public static int lastParticle = 0;
        public static int lastDustParticle = 0;
        public static int lastCoronaParticle = 0;
        public static int lastSystem = 0;
        public static int lastEntity = 0;
        public static int viewingTransmission = 0;
        public static int wormHoleTargetSystem = -1;
        public static int target3DAngleFrom = -1;
        public static int target3DAngleTo = -1;
        public static int energyFunnelAimSystem = -1;
        public static int energyFunnelAimEntity = -1;
        public static int targetEntity;
        public static int lastSystemPosX;
        public static int lastSystemPosY;
        public static int lastBodyPosX;
        public static int lastBodyPosY;
        public static int evasionAngle;
        public static int camPosX;
        public static int camPosY;
        public static double cam3DX = 0;
        public static double cam3DY = 5;
        public static double cam3DZ = 0;
        public static double cam3DAX = 0;
        public static double cam3DAY = 0;
        public static string[] leftBridgeChat = new string[6];
        public static string[] rightBridgeChat = new string[6];
        public static Transmission conversation;

        /// <summary>
        /// Returns the final element of transmissions, or null if the list is null or empty, so
        /// callers need only a null check.
        /// </summary>
        public static Transmission GetLastTransmission()
        {
            if (transmissions == null || transmissions.Count < 1)
            {
                return null;
            }

            return transmissions[transmissions.Count - 1];
        }
    }
}
