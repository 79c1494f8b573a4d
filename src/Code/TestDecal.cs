using UnityEngine;

//The bullet-hole decal of the decal pool: builds its mesh on the object that was hit, with the material of the hit surface.
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class TestDecal : MonoBehaviour
{
    //One material for each DecalRealTime.DecalType, in the enum's order
    [SerializeField]
    private Material[] decalMaterials;
    [SerializeField]
    private float offset = 0.005f;

    private MeshFilter myMeshFilter;
    private MeshRenderer myMeshRenderer;
    private Mesh decalMesh;

    void Awake()
    {
        myMeshFilter = GetComponent<MeshFilter>();
        myMeshRenderer = GetComponent<MeshRenderer>();

        decalMesh = new Mesh();
        decalMesh.name = "Decal";
        myMeshFilter.sharedMesh = decalMesh;
    }

    public void BuildDecal(DecalRealTime.DecalType type, MeshFilter target)
    {
        if ((int)type < decalMaterials.Length)
        {
            myMeshRenderer.sharedMaterial = decalMaterials[(int)type];
        }

        if (target == null || target.sharedMesh == null || DecalRealTime.BuildDecalMesh(transform, target, decalMesh, offset) == 0)
        {
            DecalRealTime.BuildQuadMesh(decalMesh, offset);
        }

        myMeshFilter.sharedMesh = decalMesh;
        myMeshRenderer.enabled = true;
    }
}
