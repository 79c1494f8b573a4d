using UnityEngine;

namespace DraveZo
{
    //The decal's box, as the edge tests of Decal_BHV read it: two opposite corners ("origin", "iorigin"),
    //the box's three edges (cubeX/Y/Z) and the corners at the end of each edge (vertX/Y/Z).
    public struct CullingBox
    {
        public Vector3 origin;
        public Vector3 iorigin;
        public Vector3 cubeX;
        public Vector3 cubeY;
        public Vector3 cubeZ;
        public Vector3 vertX;
        public Vector3 vertY;
        public Vector3 vertZ;
    }
}
