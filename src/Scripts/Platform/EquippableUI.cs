/*
 * Holds the scene references for a row showing one equippable item.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquippableUI : MonoBehaviour
{
    public RectTransform equippableRT;
    public Text name;
    public Text quantity;
    public Image icon;
}
