using UnityEngine;
using System.Collections.Generic;

//Builds bullet-hole decal meshes at run time: the triangles of the hit mesh that face the decal are cut
//by the decal's box (a unit cube in the decal's local space) and mapped with the box's front face as UV.
public static class DecalRealTime
{
    public enum DecalType
    {
        Metal,
        Stone,
        Wood,
        Cloth,
        Plastic,
        Glass,
        ArmoredGlass
    }

    private const float halfSize = 0.5f;

    private static readonly List<Vector3> vertices = new List<Vector3>();
    private static readonly List<Vector3> normals = new List<Vector3>();
    private static readonly List<Vector2> uvs = new List<Vector2>();
    private static readonly List<int> triangles = new List<int>();
    private static readonly List<Vector3> polygon = new List<Vector3>();
    private static readonly List<Vector3> clipped = new List<Vector3>();

    //Fills "output" (in the decal's local space) with the part of the target's mesh inside the decal's box.
    //Returns how many triangles the decal has.
    public static int BuildDecalMesh(Transform decalTransform, MeshFilter target, Mesh output, float offset)
    {
        vertices.Clear();
        normals.Clear();
        uvs.Clear();
        triangles.Clear();

        Mesh source = target.sharedMesh;
        Vector3[] sourceVertices = source.vertices;
        int[] sourceTriangles = source.triangles;
        Matrix4x4 targetToDecal = decalTransform.worldToLocalMatrix * target.transform.localToWorldMatrix;

        for (int i = 0; i + 2 < sourceTriangles.Length; i += 3)
        {
            Vector3 a = targetToDecal.MultiplyPoint3x4(sourceVertices[sourceTriangles[i]]);
            Vector3 b = targetToDecal.MultiplyPoint3x4(sourceVertices[sourceTriangles[i + 1]]);
            Vector3 c = targetToDecal.MultiplyPoint3x4(sourceVertices[sourceTriangles[i + 2]]);

            Vector3 normal = Vector3.Cross(b - a, c - a);
            if (normal.sqrMagnitude < 1e-12f)
            {
                continue;
            }
            normal.Normalize();

            //The decal looks along its forward axis into the surface: keep the faces turned towards it
            if (normal.z >= 0f)
            {
                continue;
            }

            polygon.Clear();
            polygon.Add(a);
            polygon.Add(b);
            polygon.Add(c);

            for (int axis = 0; axis < 3 && polygon.Count >= 3; axis++)
            {
                ClipPolygon(axis, 1f);
                ClipPolygon(axis, -1f);
            }

            if (polygon.Count < 3)
            {
                continue;
            }

            AddPolygon(normal, offset);
        }

        Apply(output);
        return triangles.Count / 3;
    }

    //A flat square decal, used when there is no mesh to cut
    public static void BuildQuadMesh(Mesh output, float offset)
    {
        vertices.Clear();
        normals.Clear();
        uvs.Clear();
        triangles.Clear();

        polygon.Clear();
        polygon.Add(new Vector3(-halfSize, -halfSize, 0f));
        polygon.Add(new Vector3(-halfSize, halfSize, 0f));
        polygon.Add(new Vector3(halfSize, halfSize, 0f));
        polygon.Add(new Vector3(halfSize, -halfSize, 0f));
        AddPolygon(Vector3.back, offset);

        Apply(output);
    }

    //Keeps the part of the polygon where side * point[axis] <= halfSize
    private static void ClipPolygon(int axis, float side)
    {
        clipped.Clear();

        for (int i = 0; i < polygon.Count; i++)
        {
            Vector3 current = polygon[i];
            Vector3 next = polygon[(i + 1) % polygon.Count];
            float currentDistance = halfSize - side * current[axis];
            float nextDistance = halfSize - side * next[axis];

            if (currentDistance >= 0f)
            {
                clipped.Add(current);
            }
            if ((currentDistance >= 0f) != (nextDistance >= 0f))
            {
                clipped.Add(Vector3.Lerp(current, next, currentDistance / (currentDistance - nextDistance)));
            }
        }

        polygon.Clear();
        polygon.AddRange(clipped);
    }

    private static void AddPolygon(Vector3 normal, float offset)
    {
        int first = vertices.Count;

        for (int i = 0; i < polygon.Count; i++)
        {
            vertices.Add(polygon[i] + normal * offset);
            normals.Add(normal);
            uvs.Add(new Vector2(polygon[i].x + halfSize, polygon[i].y + halfSize));

            if (i > 1)
            {
                triangles.Add(first);
                triangles.Add(first + i - 1);
                triangles.Add(first + i);
            }
        }
    }

    private static void Apply(Mesh output)
    {
        output.Clear();
        output.vertices = vertices.ToArray();
        output.normals = normals.ToArray();
        output.uv = uvs.ToArray();
        output.triangles = triangles.ToArray();
        output.RecalculateBounds();
    }
}
