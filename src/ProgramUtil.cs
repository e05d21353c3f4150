using System;
using System.Threading.Tasks;

namespace Startron {
    /// <summary> Platform, timing, parsing and angle helpers, and the save starter </summary>
    class ProgramUtil {

        public static bool isWindows;

        public const double DEGREES_TO_RADIANS = Math.PI / 180;

        /// <summary> Milliseconds from a steady clock that does not jump when the system time changes </summary>
        public static long GetMillis() {
            return Environment.TickCount64;
        }

        /// <summary> True for "on" (config), "True" (save) or "1" </summary>
        public static bool ParseBool(string value) {
            value = value.Trim().ToLowerInvariant();
            return value == "on" || value == "true" || value == "1";
        }

        /// <summary> Compares "v0.71"-style versions; "n/a" (no version line) counts as older than any </summary>
        public static bool IsVersionBefore(string version, string other) {
            return string.CompareOrdinal(version, other) < 0;
        }

        /// <summary> Wraps an angle into 0 to 359 </summary>
        public static int WrapValue(int value) {
            value %= 360;
            return value < 0 ? value + 360 : value;
        }

        /// <summary> Wraps an angle into [0, 360) </summary>
        public static double WrapValue(double value) {
            value %= 360;
            return value < 0 ? value + 360 : value;
        }

        /// <summary> Compass bearing of (x, y) in degrees, [0, 360): sin of it is x/r and cos is y/r </summary>
        public static double ATanFull(double x, double y) {
            return WrapValue(Math.Atan2(x, y) / DEGREES_TO_RADIANS);
        }

        /// <summary> Starts a save in the background unless one is under way; a finished task is swapped for a fresh one </summary>
        public static void Save() {
            if(WriteUtil.saveThread.IsCompleted) {
                WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
            }
            if(WriteUtil.saveThread.Status == TaskStatus.Created) {
                WriteUtil.saveThread.Start();
            }
        }
    }
}
