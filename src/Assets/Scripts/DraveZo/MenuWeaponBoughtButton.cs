/*
 * Forwards a mouse release on this object to the panel as a padlock hit for its configured index.
 */
using UnityEngine;

public class MenuWeaponBoughtButton : MonoBehaviour
{
    [SerializeField]
    private int index;
    [SerializeField]
    private MenuProductBoughtPanel menuWeaponBoughtPanel;

    private void OnMouseUp()
    {
        OnMouseUpAction();
    }

    public void OnMouseUpAction()
    {
        // The index is passed straight to ActionButton as the padlock number.
        menuWeaponBoughtPanel.ActionButton(index);
    }
}
