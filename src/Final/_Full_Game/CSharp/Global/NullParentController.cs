/*
 * Holds a scene-root transform for spawned objects, plus a child "BrokenGarbage" container that
 * can be emptied in one call.
 */
using UnityEngine;

public class NullParentController : MonoBehaviour
{
    private Transform myTransform;
    private Transform brokenGarbageTransform;
    private GameObject BrokenGarbage;

    private void Awake()
    {
        myTransform = transform;
        BrokenGarbage = new GameObject("BrokenGarbage");
        brokenGarbageTransform = BrokenGarbage.transform;
        brokenGarbageTransform.SetParent(myTransform, false);
    }

    public Transform GetTransform()
    {
        return myTransform;
    }

    public Transform GetBrokenGarbageTransform()
    {
        return brokenGarbageTransform;
    }

    /// <summary>
    /// Destroying the container removes all its children. A fresh container replaces it at once, so
    /// callers must call GetBrokenGarbageTransform again rather than keep the old transform.
    /// </summary>
    public void ClearBrokenGarbage()
    {
        Destroy(BrokenGarbage);

        BrokenGarbage = new GameObject("BrokenGarbage");
        brokenGarbageTransform = BrokenGarbage.transform;
        brokenGarbageTransform.SetParent(myTransform, false);
    }
}
