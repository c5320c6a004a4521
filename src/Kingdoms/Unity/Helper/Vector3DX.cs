namespace Kingdoms.Unity.Helper
{
    /// <summary>
    /// A position in the DirectX sense (x right, y down, z depth), kept apart from UnityEngine.Vector3.
    /// </summary>
    public struct Vector3DX
    {
        public float X;
        public float Y;
        public float Z;

        public static readonly Vector3DX Zero = new Vector3DX(0f, 0f, 0f);

        public Vector3DX(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static bool operator ==(Vector3DX a, Vector3DX b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        public static bool operator !=(Vector3DX a, Vector3DX b)
        {
            return !(a == b);
        }
    }
}
