/*
 * Scales this transform up to 1.75 on every axis while the big-head option is on, and back to 1
 * when it is off. At Start it reads the option from GameController if present, otherwise from
 * MenuGameController. Later changes come in through UpdateSize.
 */
using UnityEngine;

public class HeadSizeOverrider : MonoBehaviour
{
    bool bigHeadActive;

    float newSize = 1.75f;
    float neckNewSize = 0.32f;
    Vector3 sizeTempV3 = new Vector3(1f,1f,1f);


    void Start()
    {
        if(MasterController.instance.GameController != null)
        {
            SetSize(MasterController.instance.GameController.GetBigHead());
        }
        else if(MasterController.instance.MenuGameController != null)
        {
            SetSize(MasterController.instance.MenuGameController.GetBigHead());
        }
    }

    public void UpdateSize(bool newCheckBigHead)
    {
        SetSize(newCheckBigHead);
    }

    /// <summary>
    /// bigHeadActive starts false, so passing false first leaves the current scale untouched, and
    /// repeating the same value never rewrites the scale.
    /// </summary>
    void SetSize(bool checkBigHead)
    {
        if(checkBigHead)
        {
            if(!bigHeadActive)
            {
                bigHeadActive = true;
                sizeTempV3.x = newSize;
                sizeTempV3.y = newSize;
                sizeTempV3.z = newSize;
                transform.localScale = sizeTempV3;
            }
        }
        else
        {
            if(bigHeadActive)
            {
                bigHeadActive = false;
                sizeTempV3.x = 1f;
                sizeTempV3.y = 1f;
                sizeTempV3.z = 1f;
                transform.localScale = sizeTempV3;
            }
        }
    }
}
