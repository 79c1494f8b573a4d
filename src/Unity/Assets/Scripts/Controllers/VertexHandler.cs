/*
 * Lets a mesh be edited through scene objects. On enable it creates one child handle at each
 * vertex's world position. Every Update copies the handles' local positions back into the mesh and
 * recalculates its bounds and normals. The handles are destroyed on disable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VertexHandler : MonoBehaviour
{
    Mesh mesh;
    private Vector3[] verts;
    private Vector3 vertPos;
    private GameObject[] handles;

    void OnEnable()
    {
        // MeshFilter.mesh returns an instance of the mesh for this renderer, so the shared asset
        // is not edited.
        mesh = GetComponent<MeshFilter>().mesh;
        verts = mesh.vertices;
        handles = new GameObject[verts.Length];
        int i = 0;

        foreach (Vector3 v in verts)
        {
            vertPos = transform.TransformPoint(v);
            GameObject go = new GameObject("handle");
            go.transform.position = vertPos;
            go.transform.parent = transform;
            go.tag = "handle";
            handles[i++] = go;
        }
    }

    void OnDisable()
    {
        foreach (GameObject handle in handles)
        {
            DestroyImmediate(handle);
        }
    }

    void Update()
    {
        for (int i = 0; i < verts.Length; i++)
        {
            // A handle's local position equals its vertex position only while it stays a direct
            // child of this transform.
            verts[i] = handles[i].transform.localPosition;
        }

        mesh.vertices = verts;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }
}
