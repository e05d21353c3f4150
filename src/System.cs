using System;
using System.Text;

namespace Startron {
    /// <summary> A star system: its centre, its place on the cosmos map, its links and its entities </summary>
    class System {

        public string name;
        /// <summary> Centre kind drawn by SpaceDrawUtil.DrawCentre (1 black hole, 3 wormhole, 7 nebula, 17-52 binaries) </summary>
        public byte type;
        public int x;
        public int y;
        /// <summary> Indices of the linked systems in GameState.systems; -1 means no link </summary>
        public int n = -1;
        public int e = -1;
        public int s = -1;
        public int w = -1;
        public byte flag;
        public bool visited;
        public byte spaceColour;
        /// <summary> Slots may be null; transmissions and GameState keep indices into it </summary>
        public Entity[] entities;

        /// <summary> Makes a system with room for entityCount entities </summary>
        public System(string name, byte type, int x, int y, int entityCount) {
            this.name = name;
            this.type = type;
            this.x = x;
            this.y = y;
            entities = new Entity[entityCount];
        }

        /// <summary> Reads the value of a "system" save line; fields are read by position, so trailing extras are ignored </summary>
        public System(string parameters) {
            string[] values = parameters.Split(',');
            name = Uri.UnescapeDataString(values[0]);
            type = byte.Parse(values[1]);
            x = int.Parse(values[2]);
            y = int.Parse(values[3]);
            n = int.Parse(values[4]);
            e = int.Parse(values[5]);
            s = int.Parse(values[6]);
            w = int.Parse(values[7]);
            flag = byte.Parse(values[8]);
            visited = values[9] == "1";
            spaceColour = byte.Parse(values[10]);
            entities = new Entity[int.Parse(values[11])];
        }

        /// <summary> Writes the "system" line and, for each slot, its "entity" line (with map and inventory lines), each ending in a new line </summary>
        public string Serialise() {
            StringBuilder str = new StringBuilder();
            str.Append("system:" + Uri.EscapeDataString(name) + "," + type + "," + x + "," + y + "," + n + "," + e + "," + s + "," + w + ","
                + flag + "," + (visited ? 1 : 0) + "," + spaceColour + "," + entities.Length + "\n");
            foreach(Entity entity in entities) {
                if(entity == null) {
                    str.Append("entity:null\n");
                }
                else {
                    entity.Serialise(str);
                }
            }
            return str.ToString();
        }

        /// <summary> Dims the centre: a binary loses a star, a single star burns down to a white dwarf (2) </summary>
        public void Downgrade() {
            if(type >= 17 && type <= 52) {
                // Binaries 17-52 pair these centres in order: (1,1), (1,8) ... (1,14), (8,8) ... (14,14)
                byte[] centres = { 1, 8, 9, 10, 11, 12, 13, 14 };
                int pair = type - 17;
                for(int i = 0; i < centres.Length; i++) {
                    if(pair < centres.Length - i) {
                        // The sun stays when the other star is a black hole
                        type = centres[i] == 1 ? centres[i + pair] : centres[i];
                        return;
                    }
                    pair -= centres.Length - i;
                }
            }
            type = 2;
        }
    }
}
