namespace Startron {
    /// <summary> Works on the small sets of addons, damages and collectibles, where 0 is an empty slot </summary>
    class AttributeUtil {

        /// <summary> Whether the set holds the value </summary>
        ///
        public static bool Contains(byte[] attributes, byte value) {
            foreach(byte attribute in attributes) {
                if(attribute == value) {
                    return true;
                }
            }
            return false;
        }

        /// <summary> Puts the value in the first empty slot, unless it is held already or the set is full </summary>
        ///
        public static void Add(byte[] attributes, byte value) {
            if(Contains(attributes, value)) {
                return;
            }

            for(int i = 0; i < attributes.Length; i++) {
                if(attributes[i] == 0) {
                    attributes[i] = value;
                    return;
                }
            }
        }

        /// <summary> Empties the first slot holding the value; the other slots stay where they are </summary>
        ///
        public static void Remove(byte[] attributes, byte value) {
            for(int i = 0; i < attributes.Length; i++) {
                if(attributes[i] == value) {
                    attributes[i] = 0;
                    return;
                }
            }
        }
    }
}
