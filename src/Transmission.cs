using System;

namespace Startron {
    /// <summary> A message received by the ship, shown in the transmissions panel </summary>
    class Transmission {

        /// <summary> Lines separated by "&lt;br/&gt;" </summary>
        public string text;
        /// <summary> Sender's portrait; 24 and 25 are static </summary>
        public byte frame;
        /// <summary> Number of line breaks in the text, which the panels grow by </summary>
        public int lineCount;
        public bool seen;
        /// <summary> Sender's system and entity indices; -1 means none </summary>
        public int systemIndex;
        public int entityIndex;

        /// <summary> The last two ints are not read by anything, so they are not kept </summary>
        public Transmission(byte frame, int systemIndex, int entityIndex, int a, int b, string text) {
            this.frame = frame;
            this.systemIndex = systemIndex;
            this.entityIndex = entityIndex;
            this.text = text;
            lineCount = CountLines(text);
        }

        /// <summary> Reads the value of a "transmission" save line as written by ToString </summary>
        public Transmission(string parameters) {
            string[] values = parameters.Split(',');
            frame = byte.Parse(values[0]);
            systemIndex = int.Parse(values[1]);
            entityIndex = int.Parse(values[2]);
            seen = values[3] == "1";
            text = Uri.UnescapeDataString(values[4]);
            lineCount = CountLines(text);
        }

        /// <summary> The save form: frame, indices, seen and the text escaped so it holds no ':' or ',' </summary>
        public override string ToString() {
            return frame + "," + systemIndex + "," + entityIndex + "," + (seen ? 1 : 0) + "," + Uri.EscapeDataString(text);
        }

        private static int CountLines(string text) {
            return text.Split("<br/>").Length - 1;
        }
    }
}
