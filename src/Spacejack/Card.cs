/*
 * Holds one card's id, whether its face is shown, whether it is drawn sideways, and its current
 * and destination screen positions. The constructor calls Initialise, so an existing card can be
 * reset with the same set of values.
 */
namespace Startron.Spacejack
{
    class Card
    {
        public bool shown;
        public bool sideways;
        public byte face;
        public int x;
        public int y;
        public int destinationX;
        public int destinationY;

        public Card(byte face, bool shown, int x, int y, int destinationX, int destinationY, bool sideways)
        {
            Initialise(face, shown, x, y, destinationX, destinationY, sideways);
        }

        public void Initialise(byte face, bool shown, int x, int y, int destinationX, int destinationY, bool sideways)
        {
            this.face = face;
            this.shown = shown;
            this.x = x;
            this.y = y;
            this.destinationX = destinationX;
            this.destinationY = destinationY;
            this.sideways = sideways;
        }
    }
}
