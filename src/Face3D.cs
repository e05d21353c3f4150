namespace Startron
{
    /// <summary>
    /// A wall of a 3-D map between two nodes, drawn with the texture of textureIndex.
    /// </summary>
    class Face3D
    {
        public int nodeIndexA;
        public int nodeIndexB;
        public int textureIndex;

        public Face3D(int nodeIndexA, int nodeIndexB, int textureIndex)
        {
            this.nodeIndexA = nodeIndexA;
            this.nodeIndexB = nodeIndexB;
            this.textureIndex = textureIndex;
        }
    }
}
