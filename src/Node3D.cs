namespace Startron
{
    /// <summary>
    /// A point of a 3-D map; the angle and draw position are worked out each frame by StationRendering.
    /// </summary>
    class Node3D
    {
        public double x;
        public double y;
        public double z;
        public double angleToNode;
        public int drawX;
        public double drawY;

        public Node3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
