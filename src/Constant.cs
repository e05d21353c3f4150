using System.Collections.Generic;

namespace Startron
{
    /// <summary>
    /// Game-wide constants: modes, rooms, directions, entity and system types, beeps and the
    /// menus and lookup tables.
    /// </summary>
    static class Constant
    {
        // Modes (GameState.mode): 3 is the menu, 4 is play
        public const byte MODE_MENU = 3;
        public const byte MODE_PLAY = 4;

        // Locations (GameState.location)
        public const byte LOCATION_COSMOS = 0;
        public const byte LOCATION_SYSTEM = 1;
        public const byte LOCATION_BODY = 2;
        public const byte CARGO_BAY = 2;

        /// <summary> Locations by name </summary>
        public enum Location : byte { COSMOS = 0, SYSTEM = 1, SPACE = 2 }

        // Perspectives (GameState.perspective): the ship views
        public const byte OVERVIEW = 0;
        public const byte ENGINEERING = 1;
        public const byte BRIDGE = 4;
        public const byte READY_ROOM = 6;

        // Station rooms (GameState.room)
        public const byte OUTSIDE = 5;
        public const int DATABASE_NODE = 42;

        // Directions
        public const byte DIRECTION_NORTH = 0;
        public const byte DIRECTION_EAST = 1;
        public const byte DIRECTION_SOUTH = 2;
        public const byte DIRECTION_WEST = 3;
        public const byte DIRECTION_NORTHEAST = 4;
        public const byte DIRECTION_NORTHWEST = 5;
        public const byte DIRECTION_SOUTHEAST = 6;
        public const byte DIRECTION_SOUTHWEST = 7;
        public const byte DIRECTION_COUNT = 8;

        // Entity types (Entity.type)
        public const int ENTITY_ROCKS = 1;
        public const int ENTITY_MOON = 2;
        public const int ENTITY_PLANET = 3;
        public const int ENTITY_GAS_GIANT = 4;
        public const int ENTITY_MATERIAL = 5;
        public const int ENTITY_TREASURE_CACHE = 5;
        public const int ENTITY_SHIP = 6;
        public const int ENTITY_PIRATE = 6;
        public const int ENTITY_STATION = 7;
        public const int ENTITY_WORM = 8;
        public const int ENTITY_WHALE = 9;

        // System centre types (System.type); belts and galaxies are types of their own
        public const byte SYSTEM_WORMHOLE = 3;
        public const byte SYSTEM_ASTEROID_BELT = 53;
        public const byte SYSTEM_GALAXY = 54;

        // Addons, damages and collectibles
        public const byte ADDON_GRABBER = 1;
        public const byte ADDON_GRAVITON_DRIVE = 2;
        public const byte DAMAGE_COSMOS_MOVEMENT_SPEED = 1;
        public const byte DAMAGE_SYSTEM_MOVEMENT_SPEED = 2;
        public const byte COMPONENT_DISMANTLED_TELEPOPPER = 4;
        public const byte COLLECTIBLE_PUFF = 240;

        // Transmission senders (portrait frames)
        public const byte EVENT_GENERIC = 0;
        public const byte EVENT_PETROOP_USAGE = 0;
        public const byte EVENT_BEEBOOP_GUIDE = 1;
        public const byte EVENT_PIRATE_CLUE = 8;
        public const byte EVENT_STATIC = 24;

        // Beep frequencies
        public const int ARP_FAIL = 262;
        public const int ARP_TRANSITION = 330;
        public const int ARP_MODE_CHANGE = 349;
        public const int ARP_ENTER = 392;

        // Maths, timing and particles
        public const double ANGLE_TO_RADIAN = global::System.Math.PI / 180;
        public const int DEGREES_PER_DIRECTION = 30;
        public const int ANGLE_OFFSET = 80;
        public const int CENTRE_AREA = 10;
        public const int VISIT_RANGE = 10;
        public const float PARTICLE_ACCELERATION_MULTIPLIER = 0.2f;
        public const int PARTICLE_FIRST_LIFESPAN = 100;
        public const int PARTICLE_COUNT = 64;
        public const short DUST_DARK_COLOUR = 8;
        public const short DUST_LIGHT_COLOUR = 7;
        public const short COSMOS_UPDATE_RATE = 20;
        public const byte FLAG_NUM = 7;
        public const int PETROOP_WARNING_LEVEL = 2;
        public const byte SHOP_COOLDOWN_TIME = 8;
        public const int MATERIAL_LOOT_COUNT = 3;

        // Map offsets of the docked body views
        public const int BLOCK_SIZE = 64;
        public const int SCREEN_V = 64;
        public const int SCREEN_H = 64;
        public const int DOCK_GROUND_H = 16;

        // Box colours
        public const short WHITE = 15;
        public const short BLACK = 0;

        // Languages (each is also a text key and the name of its file in res/)
        public static readonly string[] LANGUAGES = { "english", "french" };

        // Option text keys of the settings menu
        public static readonly string[] WINDOWS_OPTIONS = { "language", "autosave", "obfuscateSave", "transitionCinematics", "interfaceBeep" };
        public static readonly string[] LINUX_OPTIONS = { "language", "autosave", "obfuscateSave", "transitionCinematics", "linuxWindowRefresh" };

        // Resource ids are the ids of the item tiles that carry them (inventory, shops, builds):
        //   raw (mined, or made by a mine from the ground under it):
        //     2 silica, 3 crystal, 4 biomass, 5 ice, 6 carbon, 7 iron ore, 8 copper ore,
        //     9 cobalt ore, 10 gold ore, 12 diamond, 13 sulphur, 14 stone, 16 plasma
        //   pumped (106): 32 water (from 1), 42 crude petroop (from 11), 46 scrap metal (from 98)
        //   refined (107): 33 glass, 34 crystal shard, 35 seedling, 36 coolant, 37 graphite,
        //     38 iron bar, 39 copper bar, 40 cobalt bar, 41 gold bar, 43 cut diamond,
        //     44 sulphur powder, 45 gravel, 64 alloy (7 with 12), 65 silicon carbide (2 with 6)
        //   manufactured (108, one for each of 32-45, 16, 64, 65):
        //     128 gel pack, 129 lens, 130 laser crystal, 131 food crate, 132 cryo pack,
        //     133 graphene, 134 machine parts, 135 circuit board, 136 magnet, 137 jewellery,
        //     138 petroop cell, 139 drill bit, 140 chemicals, 141 concrete, 142 energy cell,
        //     143 hull plate, 144 fuel tank

        /// <summary> Bar: rows of { resource, buy price, sell price } </summary>
        public static readonly byte[,] BAR_MENU = {
            { 32, 5, 2 },
            { 35, 10, 5 },
            { 131, 40, 20 }
        };

        /// <summary> Parts shop: rows of { resource, buy price, sell price } </summary>
        public static readonly byte[,] PARTS_MENU = {
            { 134, 60, 30 },
            { 135, 80, 40 },
            { 136, 80, 40 },
            { 141, 40, 20 }
        };

        /// <summary> Scrap dealer: rows of { resource, buy price, sell price } </summary>
        public static readonly byte[,] SCRAP_MENU = {
            { 46, 10, 5 },
            { 38, 20, 10 },
            { 39, 20, 10 },
            { 33, 20, 10 }
        };

        /// <summary> Pirate shop: rows of { resource, buy price, sell price } </summary>
        public static readonly byte[,] PIRATE_MENU = {
            { 138, 150, 100 },
            { 142, 120, 80 },
            { 144, 200, 150 }
        };

        /// <summary> Addons: rows of { addon id, price }; 3, 5 and 4 are engine colours </summary>
        public static readonly int[,] ADDONS_MENU = {
            { 1, 500 },
            { 2, 1000 },
            { 3, 100 },
            { 5, 100 },
            { 4, 100 }
        };

        /// <summary> Treasure cache loot: rows of { resource, amount limit (exclusive), upper bound of a 0-99 roll } </summary>
        public static readonly byte[,] MATERIAL_LOOT_TABLE = {
            { 38, 6, 30 },
            { 39, 6, 55 },
            { 46, 9, 80 },
            { 142, 3, 92 },
            { 138, 3, 100 }
        };

        // Build palette: 105 mine, 106 pump, 107 refinery, 108 factory, 109 collection yard,
        // 110 solar plant, 111 power plant, 112-115 conveyors (north, east, south, west),
        // 121 habitat, 122 laboratory, 123 park, 184 monorail, 192 road, 196 wire
        public static readonly BuildTemplate[] BUILD_MENU = {
            new BuildTemplate(192, new byte[,] { { 14, 1 } }),
            new BuildTemplate(184, new byte[,] { { 7, 1 }, { 14, 1 } }),
            new BuildTemplate(196, new byte[,] { { 8, 1 } }),
            new BuildTemplate(112, new byte[,] { { 7, 1 } }),
            new BuildTemplate(113, new byte[,] { { 7, 1 } }),
            new BuildTemplate(114, new byte[,] { { 7, 1 } }),
            new BuildTemplate(115, new byte[,] { { 7, 1 } }),
            new BuildTemplate(121, new byte[,] { { 14, 4 }, { 4, 2 } }),
            new BuildTemplate(111, new byte[,] { { 6, 4 }, { 8, 2 } }),
            new BuildTemplate(110, new byte[,] { { 33, 3 }, { 39, 2 } }),
            new BuildTemplate(105, new byte[,] { { 7, 3 }, { 14, 2 } }),
            new BuildTemplate(106, new byte[,] { { 7, 3 }, { 8, 2 } }),
            new BuildTemplate(107, new byte[,] { { 7, 4 }, { 14, 4 } }),
            new BuildTemplate(108, new byte[,] { { 38, 4 }, { 39, 2 } }),
            new BuildTemplate(109, new byte[,] { { 14, 4 }, { 7, 2 } }),
            new BuildTemplate(122, new byte[,] { { 33, 4 }, { 39, 4 } }),
            new BuildTemplate(123, new byte[,] { { 4, 4 }, { 14, 2 } })
        };

        /// <summary> Repairs: one for each damage id (Tile.COSMOS_DRIVE, SYSTEM_DRIVE, COMMS, TP) </summary>
        public static readonly BuildTemplate[] REPAIR_MENU = {
            new BuildTemplate(Tile.COSMOS_DRIVE, new byte[,] { { 38, 5 }, { 39, 3 } }),
            new BuildTemplate(Tile.SYSTEM_DRIVE, new byte[,] { { 38, 3 }, { 39, 2 } }),
            new BuildTemplate(Tile.COMMS, new byte[,] { { 39, 3 }, { 33, 2 } }),
            new BuildTemplate(Tile.TELEPOPPER, new byte[,] { { 40, 3 }, { 43, 1 } })
        };

        /// <summary> System centre type to map glyph </summary>
        public static readonly Dictionary<short, char> CENTRE_CHARACTERS = MakeCentreCharacters();

        /// <summary> Entity type to glyph </summary>
        public static readonly Dictionary<short, char> ENTITY_CHARACTERS = new Dictionary<short, char> {
            { 1, '∙' }, { 2, 'o' }, { 3, 'O' }, { 4, '@' }, { 5, '$' }, { 6, '►' }, { 7, '#' }, { 8, '~' }, { 9, 'W' }
        };

        /// <summary> Buildable tile to glyph </summary>
        public static readonly Dictionary<short, char> STRUCTURE_CHARACTERS = new Dictionary<short, char> {
            { 105, 'Æ' }, { 106, '¶' }, { 107, 'Å' }, { 108, '∩' }, { 109, '♦' }, { 110, '≡' }, { 111, 'Ω' },
            { 112, '↑' }, { 113, '→' }, { 114, '↓' }, { 115, '←' }, { 121, '⌂' }, { 122, '∩' }, { 123, 'ß' },
            { 184, '╬' }, { 192, '┼' }, { 196, '+' }
        };

        /// <summary> Build tile to preview image (none yet) </summary>
        public static readonly Dictionary<byte, short[,]> BUILDING_IMAGES = new Dictionary<byte, short[,]>();

        /// <summary> Minable ground tile or item tile to resource (the same id) </summary>
        public static readonly Dictionary<byte, byte> TILE_RESOURCES = MakeResourceMap();

        /// <summary> Resource to the item tile that carries it (the same id) </summary>
        public static readonly Dictionary<byte, byte> RESOURCE_TILES = MakeResourceMap();

        // Super-structure patterns, read as pattern[row, column] over the ground and air layers.
        // 254 = any base ground (98/99), 255 = empty, 184/192/196 = any monorail/road/wire.

        /// <summary> Verse portal: a ring of power plants </summary>
        public static readonly byte[,] SUPER_STRUCTURE_VERSE_PORTAL_GROUND = {
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 }
        };
        public static readonly byte[,] SUPER_STRUCTURE_VERSE_PORTAL_AIR = {
            { 111, 111, 111, 111, 111 },
            { 111, 255, 255, 255, 111 },
            { 111, 255, 255, 255, 111 },
            { 111, 255, 255, 255, 111 },
            { 111, 111, 111, 111, 111 }
        };

        /// <summary> Particle accelerator: a monorail loop round nine solar plants </summary>
        public static readonly byte[,] SUPER_STRUCTURE_PARTICLE_ACCELERATOR_GROUND = {
            { 184, 184, 184, 184, 184 },
            { 184, 254, 254, 254, 184 },
            { 184, 254, 254, 254, 184 },
            { 184, 254, 254, 254, 184 },
            { 184, 184, 184, 184, 184 }
        };
        public static readonly byte[,] SUPER_STRUCTURE_PARTICLE_ACCELERATOR_AIR = {
            { 255, 255, 255, 255, 255 },
            { 255, 110, 110, 110, 255 },
            { 255, 110, 110, 110, 255 },
            { 255, 110, 110, 110, 255 },
            { 255, 255, 255, 255, 255 }
        };

        /// <summary> Terraformer: a cross of pumps </summary>
        public static readonly byte[,] SUPER_STRUCTURE_TERRAFORMER_GROUND = {
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 }
        };
        public static readonly byte[,] SUPER_STRUCTURE_TERRAFORMER_AIR = {
            { 255, 255, 106, 255, 255 },
            { 255, 255, 106, 255, 255 },
            { 106, 106, 106, 106, 106 },
            { 255, 255, 106, 255, 255 },
            { 255, 255, 106, 255, 255 }
        };

        /// <summary> Energy funnel: a wire loop round nine power plants </summary>
        public static readonly byte[,] SUPER_STRUCTURE_ENERGY_FUNNEL_GROUND = {
            { 196, 196, 196, 196, 196 },
            { 196, 254, 254, 254, 196 },
            { 196, 254, 254, 254, 196 },
            { 196, 254, 254, 254, 196 },
            { 196, 196, 196, 196, 196 }
        };
        public static readonly byte[,] SUPER_STRUCTURE_ENERGY_FUNNEL_AIR = {
            { 255, 255, 255, 255, 255 },
            { 255, 111, 111, 111, 255 },
            { 255, 111, 111, 111, 255 },
            { 255, 111, 111, 111, 255 },
            { 255, 255, 255, 255, 255 }
        };

        /// <summary> Ship factory: nine factories </summary>
        public static readonly byte[,] SUPER_STRUCTURE_SHIP_FACTORY_GROUND = {
            { 108, 108, 108 },
            { 108, 108, 108 },
            { 108, 108, 108 }
        };
        public static readonly byte[,] SUPER_STRUCTURE_SHIP_FACTORY_AIR = {
            { 255, 255, 255 },
            { 255, 255, 255 },
            { 255, 255, 255 }
        };

        /// <summary> Glyphs of the centre types: 1-52 dark, dwarf, wormhole, stars, nebula, giants, binaries; then belt and galaxy </summary>
        private static Dictionary<short, char> MakeCentreCharacters()
        {
            Dictionary<short, char> characters = new Dictionary<short, char> {
                { 1, '●' }, { 2, '·' }, { 3, '@' }, { 4, '*' }, { 5, '¤' }, { 6, '*' }, { 7, '%' }
            };

            for (short type = 8; type <= 16; type++)
            {
                characters.Add(type, '☼');
            }

            for (short type = 17; type <= 52; type++)
            {
                characters.Add(type, '∞');
            }

            characters.Add(SYSTEM_ASTEROID_BELT, '∴');
            characters.Add(SYSTEM_GALAXY, '§');

            return characters;
        }

        /// <summary> Maps each resource id (see the list above) to itself </summary>
        private static Dictionary<byte, byte> MakeResourceMap()
        {
            byte[] resources = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 13, 14, 16, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 64, 65,
                128, 129, 130, 131, 132, 133, 134, 135, 136, 137, 138, 139, 140, 141, 142, 143, 144 };
            Dictionary<byte, byte> map = new Dictionary<byte, byte>();

            foreach (byte resource in resources)
            {
                map.Add(resource, resource);
            }

            return map;
        }
    }
}
