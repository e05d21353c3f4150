using System;
using System.Collections.Generic;

namespace Startron {
    /// <summary> Shared game actions: the current place, messages, transitions, transmissions and the player reset </summary>
    class GameUtil {

        private static readonly Random random = new Random();

        /// <summary> Gets the system the player is in, or null when there is none </summary>
        ///
        public static System GetCurrentSystem() {
            if(GameState.systems == null || GameState.inSystem < 0 || GameState.inSystem >= GameState.systems.Length) {
                return null;
            }
            return GameState.systems[GameState.inSystem];
        }

        /// <summary> Gets the entity the player is at, or null when there is none </summary>
        ///
        public static Entity GetCurrentEntity() {
            return GetCurrentEntity(GetCurrentSystem());
        }

        /// <summary> Gets the entity the player is at in the given system, or null when there is none </summary>
        ///
        public static Entity GetCurrentEntity(System system) {
            if(system == null || GameState.inEntity < 0 || GameState.inEntity >= system.entities.Length) {
                return null;
            }
            return system.entities[GameState.inEntity];
        }

        /// <summary> Shows a message for about 3 seconds; null clears it </summary>
        ///
        public static void SetMessage(string message) {
            GameState.message = message;
            GameState.warning = null;
            GameState.messageTick = 30;
        }

        /// <summary> Shows a warning for about 3 seconds </summary>
        ///
        public static void SetWarning(string warning) {
            GameState.warning = warning;
            GameState.message = null;
            GameState.messageTick = 30;
        }

        /// <summary> Moves to a location and perspective, through the door when transition cinematics are on </summary>
        ///
        public static void Transition(byte location, byte perspective) {
            GameState.seekingLocation = location;
            GameState.seekingPerspective = perspective;

            // The cloud limits are worked out again for the surface being entered
            if(location == Constant.LOCATION_BODY) {
                GameState.cloudLimits = null;
            }

            // The door switches location and perspective when it has closed
            if(GameState.transitionCinematics) {
                GameState.transitionStage = 1;
            }
            else {
                GameState.location = location;
                GameState.perspective = perspective;
            }
        }

        /// <summary> Sends a transmission from nowhere in particular </summary>
        ///
        public static void SendTransmission(byte frame, string text) {
            SendTransmission(frame, -1, -1, text);
        }

        /// <summary> Sends a transmission from a system </summary>
        ///
        public static void SendTransmission(byte frame, int systemIndex, string text) {
            SendTransmission(frame, systemIndex, -1, text);
        }

        /// <summary> Sends a transmission from an entity; it becomes the newest, unseen and the one viewed </summary>
        ///
        public static void SendTransmission(byte frame, int systemIndex, int entityIndex, string text) {
            GameState.transmissions.Add(new Transmission(frame, systemIndex, entityIndex, -1, -1, text));
            GameState.viewingTransmission = GameState.transmissions.Count - 1;
        }

        /// <summary> Adds a line to the left bridge chat, overwriting the oldest </summary>
        ///
        public static void AddLeftBridgeMessage(string message) {
            // The newest line sits at lastLeftBridgeChatIndex; the oldest follows it
            GameState.lastLeftBridgeChatIndex = (byte)((GameState.lastLeftBridgeChatIndex + 1) % GameState.leftBridgeChat.Length);
            GameState.leftBridgeChat[GameState.lastLeftBridgeChatIndex] = message;
        }

        /// <summary> Whether the system's centre is or holds a black hole </summary>
        ///
        public static bool SystemHasBlackHole(System system) {
            // 1 is a black hole, and binaries 17-24 have one as their first body
            return system.type == 1 || (system.type >= 17 && system.type <= 24);
        }

        /// <summary> Whether the system's centre is or holds a sun </summary>
        ///
        public static bool SystemHasSun(System system) {
            // 4-6 and 8-16 are suns, and every binary but the double black hole has one
            return (system.type >= 4 && system.type <= 6) || (system.type >= 8 && system.type <= 16) || (system.type >= 18 && system.type <= 52);
        }

        /// <summary> Changes an entity rating: 0 science, 1 tourism, 2 production; kept within 0-255 </summary>
        ///
        public static void ModifyEntityRating(Entity entity, int rating, int amount) {
            switch(rating) {
                case 0:
                    entity.ratingScience = Math.Clamp(entity.ratingScience + amount, 0, 255);
                    break;
                case 1:
                    entity.ratingTourism = Math.Clamp(entity.ratingTourism + amount, 0, 255);
                    break;
                case 2:
                    entity.ratingProduction = Math.Clamp(entity.ratingProduction + amount, 0, 255);
                    break;
            }
        }

        /// <summary> Now and then damages a ship component, away from home and with the shields down </summary>
        ///
        public static void CheckForDamage() {
            if((GameState.inSystem != 0 || GameState.inEntity != 0) && !GameState.shields && random.Next(600) == 0) {
                byte component = (byte)(1 + random.Next(4));
                if(!AttributeUtil.Contains(GameState.damages, component)) {
                    AttributeUtil.Add(GameState.damages, component);
                    switch(component) {
                        case Tile.COSMOS_DRIVE:
                            SetWarning(GameState.text.GetText("cosmosDriveDamage"));
                            break;
                        case Tile.SYSTEM_DRIVE:
                            SetWarning(GameState.text.GetText("systemDriveDamage"));
                            break;
                        case Tile.COMMS:
                            SetWarning(GameState.text.GetText("communicationsDamage"));
                            break;
                        case Tile.TELEPOPPER:
                            SetWarning(GameState.text.GetText("telepopperDamage"));
                            break;
                    }
                }
            }
        }

        /// <summary> Clears every player value before a cosmos is loaded or made; the settings stay </summary>
        ///
        public static void ResetPlayer() {
            // A stale flag would deobfuscate the plain lines of the next load
            GameState.playerDataObfuscated = false;

            // Place
            GameState.location = Constant.LOCATION_COSMOS;
            GameState.perspective = Constant.OVERVIEW;
            GameState.flipSide = false;
            GameState.cosmosPosX = 0;
            GameState.cosmosPosY = 0;
            GameState.systemPosX = 0;
            GameState.systemPosY = 0;
            GameState.bodyPosX = 0;
            GameState.bodyPosY = 0;
            GameState.inSystem = -1;
            GameState.inEntity = -1;
            GameState.targetEntity = -1;

            // Holdings; the save keeps only two inventory columns, so all four are cleared
            GameState.inventory = new short[32, 4];
            GameState.crew = new byte[12, 2];
            GameState.addons = new byte[4];
            GameState.damages = new byte[4];
            GameState.collectibles = new byte[16];

            // Counters and story
            GameState.chits = 0;
            GameState.visitedSystems = 0;
            GameState.rockBlasterHighScore = 0;
            GameState.lintorianSystem = -1;
            GameState.beeboopSystem = -1;
            GameState.petroop = 5;
            GameState.maxPetroop = 5;
            GameState.galaxyAngle = 0;
            GameState.cosmosClock = 0;
            GameState.storyPoint = 0;
            GameState.engineColour = 14;
            GameState.shields = false;
            GameState.headline = GameState.text.GetText("eventSpace");

            // Log and transmissions
            GameState.captainsLog = new string[16];
            for(int i = 0; i < GameState.captainsLog.Length; i++) {
                GameState.captainsLog[i] = "";
            }
            GameState.captainsLogLine = 0;
            GameState.transmissions = new List<Transmission>();
            GameState.viewingTransmission = 0;
            GameState.conversation = null;

            // What was open or running when the last game was left
            GameState.transmissionsOpen = false;
            GameState.captainsLogOpen = false;
            GameState.buildMenuOpen = false;
            GameState.actionStations = false;
            GameState.destructionSystemOn = false;
            GameState.destructionCode = 0;
            GameState.destructionCountdown = 0;
            GameState.energyFunnelFired = 0;
            GameState.energyFunnelAimSystem = -1;
            GameState.energyFunnelAimEntity = -1;
            GameState.userInterface = 0;
            GameState.mineTick = 0;
            GameState.levelAir = 0;
            GameState.levelGround = 0;
            GameState.message = null;
            GameState.warning = null;
        }

        /// <summary> Loses the ship and starts again at home with an empty hold </summary>
        ///
        public static void SelfDestruct() {
            GameState.destructionSystemOn = false;
            GameState.destructionCode = 0;
            GameState.destructionCountdown = 0;

            GameState.inventory = new short[32, 4];
            GameState.damages = new byte[4];
            GameState.petroop = GameState.maxPetroop;

            GameState.inSystem = 0;
            GameState.inEntity = -1;
            GameState.targetEntity = -1;
            GameState.cosmosPosX = GameState.systems[0].x;
            GameState.cosmosPosY = GameState.systems[0].y;
            GameState.systemPosX = 0;
            GameState.systemPosY = 0;

            Transition(Constant.LOCATION_SYSTEM, Constant.OVERVIEW);
        }

        /// <summary> Gets a random portrait frame for a card player </summary>
        ///
        public static byte GetRandomFrame(int n) {
            return (byte)random.Next(16);
        }
    }
}
