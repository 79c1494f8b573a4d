/*
 * Draws a centred row of life or shield icons. Populate runs once and clones the Element template
 * up to the inventory maximum. Animate reads the current count from GameController and slides the
 * first quantity clones to positions mirrored around zero. HideImages and ShowImages only scale
 * the root, so the children and their movement coroutines keep running.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudLivesShields : MonoBehaviour
{
    [SerializeField] ElementType elementType;
    [SerializeField] GameObject Element;

    [SerializeField] float inicialPositionPairX;
    [SerializeField] float distanceX;

    bool populated;
    int quantity;
    int maxQuantity;
    int indexTemp;

    GameObject ElementTemp;

    List<HudLivesShieldsChild> Elements = new List<HudLivesShieldsChild>();
    List<float> positionsX = new List<float>();

    public enum ElementType
    {
        Life,
        Shield
    }
    public void Populate()
    {
        if (populated)
        {
            return;
        }
        populated = true;

        switch(elementType)
        {
            case ElementType.Life:
                maxQuantity = InventoryController.maxLivesOnMission;
                break;

            case ElementType.Shield:
                maxQuantity = InventoryController.maxShields;
                break;
        }

        // The template is switched on while cloning so the clones start active, then switched off
        // again so only the clones show.
        Element.SetActive(true);

        for(int i = 0; i < maxQuantity; i++)
        {
            ElementTemp = Instantiate<GameObject>(Element, transform);
            Elements.Add(ElementTemp.GetComponent<HudLivesShieldsChild>());
            positionsX.Add(0f);
        }

        Element.SetActive(false);
    }

    public void Animate()
    {
        Populate();

        switch (elementType)
        {
            case ElementType.Life:
                quantity = MasterController.instance.GameController.GetLives();
                break;

            case ElementType.Shield:
                quantity = MasterController.instance.GameController.GetShields();
                break;
        }

        // quantity must not exceed maxQuantity, because Elements and positionsX hold exactly
        // maxQuantity entries. Icons beyond quantity keep their last positions.
        indexTemp = 0;

        //Se for par - ex: 0, 1
        if (quantity % 2 == 0)
        {
            // For example, with 4 icons, inicialPositionPairX 0.5 and distanceX 1: index 3 goes to
            // 0.5, 2 to -0.5, 1 to 1.5 and 0 to -1.5. A quantity of 0 moves nothing.
            for (int i = quantity - 1; i >= 0; i--)
            {
                if (i % 2 != 0)
                {
                    positionsX[i] = inicialPositionPairX + (distanceX * indexTemp);
                    indexTemp++;
                }
                //é par
                else
                {
                    positionsX[i] = -positionsX[i + 1];
                }

                Elements[i].Reposition(positionsX[i]);
            }
        }
        //ímpar - ex: 0 (meio)
        else
        {
            // For example, with 5 icons and distanceX 1: index 4 goes to 0, 3 to 1, 2 to -1, 1 to
            // 2 and 0 to -2. This branch does not use inicialPositionPairX.
            for (int i = quantity - 1; i >= 0; i--)
            {
                //É o 0
                if (i == quantity - 1)
                {
                    positionsX[i] = 0;
                    indexTemp++;
                }
                //é ímpar
                else if(i % 2 != 0)
                {
                    positionsX[i] = (distanceX * indexTemp);
                    indexTemp++;
                }
                //é par
                else
                {
                    positionsX[i] = -positionsX[i + 1];
                }

                Elements[i].Reposition(positionsX[i]);
            }
        }
    }

    public void HideImages()
    {
        transform.localScale = Vector3.zero;
    }

    public void ShowImages()
    {
        transform.localScale = Vector3.one;
    }

    public GameObject GetElement(int newIndex)
    {
        if(Elements == null)
        {
            Populate();
        }

        // newIndex must be below maxQuantity.
        return Elements[newIndex].gameObject;
    }
}
