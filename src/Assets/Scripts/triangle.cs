using UnityEngine;

namespace DraveZo
{
    //A triangle of the mesh a decal is cut from: its three corners and their UVs
    public class triangle
    {
        public Vector3 vert0, vert1, vert2;
        public Vector2 uv0, uv1, uv2;

        public triangle()
        {
        }
    }
}
