using System;

namespace Startron {
    /// <summary> Makes up names for the bodies and vessels that appear during play </summary>
    class LanguageUtil {

        private static readonly Random random = new Random();

        private static readonly string[] STARTS = { "Zor", "Kel", "Vex", "Mub", "Tra", "Quo", "Bli", "Nar", "Gro", "Ul", "Py", "Esk" };
        private static readonly string[] MIDDLES = { "a", "o", "u", "ee", "i", "ar", "ix", "om" };
        private static readonly string[] ENDS = { "vax", "bra", "ton", "zz", "mos", "pik", "lun", "dor", "gle", "rith" };
        private static readonly string[] PREFIXES = { "SS ", "HMS ", "ISV ", "USS " };

        /// <summary> Gets a random name for a newly found creature or place </summary>
        ///
        public static string GenerateUnknownName() {
            return STARTS[random.Next(STARTS.Length)] + MIDDLES[random.Next(MIDDLES.Length)] + ENDS[random.Next(ENDS.Length)];
        }

        /// <summary> Gets a random name for a newly built vessel </summary>
        ///
        public static string GenerateVesselName() {
            return PREFIXES[random.Next(PREFIXES.Length)] + GenerateUnknownName();
        }
    }
}
