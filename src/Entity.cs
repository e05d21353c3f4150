using System;
using System.Text;

namespace Startron {
    /// <summary> A body or vessel in a system: rocks, moons, planets, gas giants, stations, ships and creatures </summary>
    class Entity {

        public string name;
        public byte type;
        /// <summary> For planets the community: 0 minimal, 1 town, 2 city, 3 metropolis, 4 outpost </summary>
        public byte subType;
        public int distance;
        public int angle;
        public int x;
        public int y;
        /// <summary> What a pirate is chasing; not saved </summary>
        public Entity target;
        /// <summary> Size of map; height holds both layers, ground rows then air rows </summary>
        public int width;
        public int height;
        public byte[,] map;
        public byte[,] tempMap;
        public short[,] inventory = new short[32, 4];
        public int ratingScience;
        public int ratingTourism;
        public int ratingProduction;
        public int varB;
        public bool hostile;
        public long absentTime;
        public int lastPlayerX;
        public int lastPlayerY;

        public Entity(string name, byte type, byte subType, int distance, int angle) {
            this.name = name;
            this.type = type;
            this.subType = subType;
            this.distance = distance;
            this.angle = angle;
        }

        public Entity(string name, byte type, byte subType, int distance, int angle, bool hostile, int ratingScience, int ratingTourism, int ratingProduction)
            : this(name, type, subType, distance, angle) {
            this.hostile = hostile;
            this.ratingScience = ratingScience;
            this.ratingTourism = ratingTourism;
            this.ratingProduction = ratingProduction;
        }

        /// <summary> Reads the value of an "entity" save line </summary>
        public Entity(string parameters) {
            string[] values = parameters.Split(',');
            name = Uri.UnescapeDataString(values[0]);
            type = byte.Parse(values[1]);
            subType = byte.Parse(values[2]);
            distance = int.Parse(values[3]);
            angle = int.Parse(values[4]);
            x = int.Parse(values[5]);
            y = int.Parse(values[6]);
            absentTime = long.Parse(values[7]);
            lastPlayerX = int.Parse(values[8]);
            lastPlayerY = int.Parse(values[9]);
            ratingScience = int.Parse(values[10]);
            ratingTourism = int.Parse(values[11]);
            ratingProduction = int.Parse(values[12]);
            varB = int.Parse(values[13]);
            hostile = values[14] == "1";
        }

        /// <summary> Reads the value of an "entityMap" line: width, height and the cells in hex; also makes tempMap </summary>
        public void SetMap(string parameters) {
            string[] values = parameters.Split(',');
            width = int.Parse(values[0]);
            height = int.Parse(values[1]);
            map = new byte[width, height];
            tempMap = new byte[width, height];
            Buffer.BlockCopy(Convert.FromHexString(values[2]), 0, map, 0, width * height);
        }

        /// <summary> Reads the value of an "entityInventory" line, one "a,b,c,d;" per row </summary>
        public void SetInventory(string parameters) {
            string[] rows = parameters.Split(';');
            // The trailing ';' leaves an empty last element
            for(int i = 0; i < rows.Length - 1; i++) {
                string[] s = rows[i].Split(',');
                for(int j = 0; j < s.Length; j++) {
                    inventory[i, j] = short.Parse(s[j]);
                }
            }
        }

        /// <summary> Appends the "entity" line, then the "entityMap" line when there is a map, and the "entityInventory" line </summary>
        public void Serialise(StringBuilder str) {
            str.Append("entity:" + Uri.EscapeDataString(name) + "," + type + "," + subType + "," + distance + "," + angle + "," + x + "," + y + ","
                + absentTime + "," + lastPlayerX + "," + lastPlayerY + "," + ratingScience + "," + ratingTourism + "," + ratingProduction + ","
                + varB + "," + (hostile ? 1 : 0) + "\n");

            if(map != null) {
                byte[] cells = new byte[map.Length];
                Buffer.BlockCopy(map, 0, cells, 0, cells.Length);
                str.Append("entityMap:" + map.GetLength(0) + "," + map.GetLength(1) + "," + Convert.ToHexString(cells) + "\n");
            }

            str.Append("entityInventory:");
            for(int i = 0; i < inventory.GetLength(0); i++) {
                str.Append(inventory[i, 0] + "," + inventory[i, 1] + "," + inventory[i, 2] + "," + inventory[i, 3] + ";");
            }
            str.Append("\n");
        }
    }
}
