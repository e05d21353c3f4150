namespace Startron
{
    /// <summary>
    /// A 3-D room map of nodes, wall faces between node pairs and light strips. The last* counts
    /// are the number of slots filled, in the order of the Add calls.
    /// </summary>
    class Map3D
    {
        public Node3D[] nodes;
        public Face3D[] faces;
        public Line3D[] lines;
        public int lastNode;
        public int lastFace;
        public int lastLine;
        public bool drawCeiling;
        public bool drawFloor;

        public Map3D(int maxNodes, int maxFaces, int maxLines, bool drawCeiling, bool drawFloor)
        {
            nodes = new Node3D[maxNodes];
            faces = new Face3D[maxFaces];
            lines = new Line3D[maxLines];
            this.drawCeiling = drawCeiling;
            this.drawFloor = drawFloor;
        }

        public void AddNode(double x, double y, double z)
        {
            nodes[lastNode] = new Node3D(x, y, z);
            lastNode++;
        }

        public void AddFace(int nodeIndexA, int nodeIndexB, int textureIndex)
        {
            faces[lastFace] = new Face3D(nodeIndexA, nodeIndexB, textureIndex);
            lastFace++;
        }

        public void AddLine(bool top, int nodeIndexA, int nodeIndexB, short lightColour, short darkColour)
        {
            lines[lastLine] = new Line3D(top, nodeIndexA, nodeIndexB, lightColour, darkColour);
            lastLine++;
        }
    }
}
