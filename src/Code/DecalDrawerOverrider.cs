using UnityEngine;

//On hit objects whose collider has no mesh of its own: tells the decals which mesh to be built on,
//by the tag of the surface that was hit.
public class DecalDrawerOverrider : MonoBehaviour
{
    [System.Serializable]
    public class TagMeshFilter
    {
        public string tag;
        public MeshFilter meshFilter;
    }

    [SerializeField]
    private MeshFilter defaultMeshFilter;
    [SerializeField]
    private TagMeshFilter[] tagMeshFilters;

    public MeshFilter GetApropriateMeshFilter(string tag)
    {
        for (int i = 0; i < tagMeshFilters.Length; i++)
        {
            if (tagMeshFilters[i].tag == tag && tagMeshFilters[i].meshFilter != null)
            {
                return tagMeshFilters[i].meshFilter;
            }
        }
        return defaultMeshFilter;
    }
}
