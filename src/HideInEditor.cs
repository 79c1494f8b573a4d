using UnityEngine;

[ExecuteInEditMode]
//most objects need a renderer comp for this script to do anything
public class HideInEditor : MonoBehaviour
{
    void OnEnable()
    {
        // Hidden only while editing in the editor. In builds and in play mode the renderer stays
        // on. Requires a Renderer component.
        GetComponent<UnityEngine.Renderer>().enabled = !(Application.isEditor) || Application.isPlaying;
    }
    void OnDisable()
    {
        // Disabling the script always shows the renderer again.
        GetComponent<Renderer>().enabled = true;
    }
}
