using UnityEngine;

namespace DraveZo
{
    //A corner of the polygon a triangle leaves inside the decal's box; "angle" orders the corners around the polygon's center
    public class PolygonVertex
    {
        public int index;
        public Vector3 position;
        public Vector2 uv0;
        public Vector2 uv1;
        public float angle;

        public PolygonVertex(int index, Vector3 position, Vector2 uv0, Vector2 uv1)
        {
            this.index = index;
            this.position = position;
            this.uv0 = uv0;
            this.uv1 = uv1;
            this.angle = 0f;
        }

        public void SetAngle(float newAngle)
        {
            angle = newAngle;
        }
    }
}
