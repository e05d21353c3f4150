using System;
using System.Text;

namespace Startron {
    /// <summary>
    /// The save file's encoding of player-data lines: a '~' then the line's UTF-8 bytes in Base64. An encoded line
    /// stays one line, holds no ':' and never starts with "system" or "entity".
    /// </summary>
    class ObfuscationUtil {

        public static string Obfuscate(string line) {
            return "~" + Convert.ToBase64String(Encoding.UTF8.GetBytes(line));
        }

        /// <summary> Lines without the '~' mark were never encoded and come back unchanged </summary>
        public static string Deobfuscate(string line) {
            if(!line.StartsWith("~")) {
                return line;
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(line.Substring(1)));
        }
    }
}
