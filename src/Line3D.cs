namespace Startron
{
    /// <summary>
    /// A light strip of a 3-D map between two nodes, along the top or the bottom of the wall.
    /// </summary>
    class Line3D
    {
        public bool top;
        public int nodeIndexA;
        public int nodeIndexB;
        public short lightColour;
        public short darkColour;

        public Line3D(bool top, int nodeIndexA, int nodeIndexB, short lightColour, short darkColour)
        {
            this.top = top;
            this.nodeIndexA = nodeIndexA;
            this.nodeIndexB = nodeIndexB;
            this.lightColour = lightColour;
            this.darkColour = darkColour;
        }
    }
}
