/*
 * Holds inspector-assigned cutscene cameras, teleports, animated objects and cloths; GetReferences
 * returns a copy of the struct, but its arrays are still shared.
 */
using UnityEngine;
using static TimeControllerHeaders;


public class CutsceneReferences : MonoBehaviour
{
    [System.Serializable]
    public struct References
    {
        public Transform[] cutsceneCameras; 
        public TeleportParameters[] cutsceneTeleports;
        public GameObject[] ObjectsToAnimate;
        public Cloth[] clothsToReset;
    }

    [SerializeField] private References myReferences;

    public References GetReferences() {
        return myReferences;
    }
}
