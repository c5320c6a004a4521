namespace Kingdoms.Unity.Helper
{
    /// <summary>
    /// The vertex layouts the renderer fills: a coloured point for lines and polygons, a textured
    /// point for quads (unused since quads are drawn by Unity). Colour parts run from 0 to 1.
    /// </summary>
    public class CustomVertex
    {
        public struct PositionColored
        {
            public Vector3DX Position;
            public float r;
            public float g;
            public float b;
            public float a;
        }

        public struct PositionTextured
        {
        }
    }
}
