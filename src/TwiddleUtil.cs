/*
 * Rewrites save data from older versions into the current layout for LoadCosmos. Two methods
 * rewrite the comma-separated fields of a single system line, and one edits the maps of entities
 * that are already loaded. The string rewriters return their input unchanged if any field fails to
 * parse. The map pass stops at its first exception and keeps the edits made so far.
 */
using System;

namespace Startron {
    class TwiddleUtil {

        /// <summary>
        /// One shared generator, created once by the static constructor, decides which stations are
        /// added and at which corner.
        /// </summary>
        private static readonly Random random;

        static TwiddleUtil() {
            random = new Random();
        }

        // in v0.71, system coordinates were rescaled (x * 4, y * 2)
        public static string TwiddleSystemV071(string oldParameters) {

            try {
                string newParameters = "";
                // Each field is re-emitted with a comma after it, so the output gains a trailing
                // comma; for example 7,3,10,5 becomes 7,3,40,10,.
                string[] parameters = oldParameters.Split(",");

                int i = 0;
                foreach(string s in parameters) {

                    if(i == 2) { // x
                        newParameters += (int.Parse(s) * 4).ToString() + ",";
                    }

                    else if(i == 3) { // y
                        newParameters += (int.Parse(s) * 2).ToString() + ",";
                    }

                    else {
                        newParameters += s + ",";
                    }

                    i++;
                }

                return newParameters;
            }
            catch(Exception e) {
                return oldParameters;
            }
        }

        // in v0.74, tile indices were reassigned

        public static string TwiddleSystemV074(string oldParameters) {
            try {
                string newParameters = "";
                string[] parameters = oldParameters.Split(",");

                int i = 0;
                foreach(string s in parameters) {

                    // Field 1 is remapped from the old numbering, and any value not listed,
                    // including 0 and 1, becomes 15; for example 1,5,8 becomes 1,9,8,.
                    if(i == 1) { // primary
                        
                        byte newValue;
                        switch(int.Parse(s)) {
                            case 2:  newValue = 12; break;
                            case 3:  newValue = 16; break;
                            case 4:  newValue = 11; break;
                            case 5:  newValue = 9;  break;
                            case 6:  newValue = 47; break;
                            case 7:  newValue = 4;  break;
                            case 8:  newValue = 7;  break;
                            case 9:  newValue = 1;  break;
                            case 10: newValue = 3;  break;
                            default: newValue = 15; break;
                        }

                        newParameters += newValue.ToString() + ",";
                    }

                    else {
                        newParameters += s + ",";
                    }

                    i++;
                }

                return newParameters;
            }
            catch(Exception e) {
                return oldParameters;
            }
        }

        // in v0.77, petroop stations were added to some space stations
        public static void TwiddleCosmosV077(System[] systems) {

            try {
                int i = 0;
                foreach(System s in systems) {
                    if(s != null) {
                        int j = 0;
                        foreach(Entity e in s.entities) {
                            if(e != null) {
                                // Type 3 entities get a station with a one-in-ten chance, and
                                // always in the first entity slot of the first system slot; i and
                                // j also count null slots, so that slot qualifies only when it is
                                // filled.
                                if(e.type == 3 && (random.Next(10) == 0 || (i == 0 && j == 0))) {

                                    // Next(4,8) yields 4 to 7, so the default branch takes 7, and
                                    // each branch passes a different map offset for the station.
                                    switch(random.Next(4,8)) {
                                        
                                        // top left
                                        case 4:
                                            CosmosGenerator.GeneratePetroopStation(e.map, 124, 4);
                                            break;

                                        // top right
                                        case 5:
                                            CosmosGenerator.GeneratePetroopStation(e.map, 4, 4);
                                            break;

                                        // bottom left
                                        case 6:
                                            CosmosGenerator.GeneratePetroopStation(e.map, 124, 60);
                                            break;

                                        // bottom right
                                        default:
                                            CosmosGenerator.GeneratePetroopStation(e.map, 4, 60);
                                            break;
                                    }
                                    
                                }
                            }
                            j++;
                        }
                    }
                    i++;
                }
            }
            catch(Exception e) {}
        }
    }
}
