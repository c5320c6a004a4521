using System.Collections.Generic;
using UnityEngine;

namespace Kingdoms.Unity.Helper
{
    /// <summary>
    /// Makes the quads that sprites are drawn on: width by height from the object's origin to the
    /// right and down, two triangles, texture area (u1,v1)-(u2,v2). Meshes handed back are reused.
    /// </summary>
    public static class MeshFactory
    {
        private static Stack<Mesh> pool = new Stack<Mesh>();

        public static Mesh NewSprite(float height, float width, float u1, float v1, float u2, float v2)
        {
            Mesh mesh = pool.Count > 0 ? pool.Pop() : new Mesh();
            updateScale(mesh, width, height);
            updateUVs(mesh, u1, v1, u2, v2);
            mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
            return mesh;
        }

        public static void ReturnMeshToPool(Mesh mesh)
        {
            pool.Push(mesh);
        }

        public static void updateScale(Mesh mesh, float width, float height)
        {
            mesh.vertices = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(width, 0f, 0f), new Vector3(0f, -height, 0f), new Vector3(width, -height, 0f) };
        }

        /// <summary>
        /// v2 is the top edge, v1 the bottom, as in Unity's bottom-up texture space.
        /// </summary>
        public static void updateUVs(Mesh mesh, float u1, float v1, float u2, float v2)
        {
            mesh.uv = new Vector2[] { new Vector2(u1, v2), new Vector2(u2, v2), new Vector2(u1, v1), new Vector2(u2, v1) };
        }
    }
}
