/*
 * Creates a fixed set of crosshair UIs under one parent and gives them out in rotation. Populate
 * must run before anything else is used, because the other members index the list by poolerAmount.
 * TurnOffAll, PauseAndHide and Resume act on every pooled crosshair, and the last two only touch
 * those marked active.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrosshairUIPooler : MonoBehaviour
{

    private int poolerAmount;
    [SerializeField]
    private GameObject CrosshairUIPrefab;
    [SerializeField]
    private Transform fatherTransform;

    List<CrosshairUI> _CrosshairUIPooled = new List<CrosshairUI>();
    int i, index;

    private GameObject _obj;

    public void Populate()
    {
        // One crosshair for each character that can be active at the same time.
        poolerAmount = MasterController.instance.GameController.MAXACTIVECHARACTERS;

        _CrosshairUIPooled.Clear();

        for (i = 0; i < poolerAmount; i++)
        {
            _obj = Instantiate(CrosshairUIPrefab, fatherTransform) as GameObject;
            // Kept active, which lets each instance's Awake run and disable its own update and
            // visuals.
            _obj.SetActive(true);
            _CrosshairUIPooled.Add(_obj.GetComponent<CrosshairUI>());
            _obj = null;
        }
    }

    /// <summary>
    /// [PULLER]
    /// </summary>
    public CrosshairUI CrosshairUIPooled
    {
        get
        {
            // The index is raised before it is read, so with three entries the pulls return 1, 2,
            // 0, 1 and so on. A handed-out crosshair is reused once the count wraps around. With
            // poolerAmount 0 the modulo throws.
            index++;
            _CrosshairUIPooled[index % poolerAmount].Reset();

            return _CrosshairUIPooled[index % poolerAmount];
        }
    }

    public void TurnOffAll()
    {
        for (i = 0; i < poolerAmount; i++)
        {
            _CrosshairUIPooled[i].SetCrosshairActive(false);
        }
    }
    public void PauseAndHide()
    {
        for (i = 0; i < poolerAmount; i++)
        {
            if (_CrosshairUIPooled[i].isActive)
            {
                _CrosshairUIPooled[i].CrosshairAppears(false);
            }
        }
    }

    public void Resume()
    {
        for (i = 0; i < poolerAmount; i++)
        {
            if (_CrosshairUIPooled[i].isActive)
            {
                _CrosshairUIPooled[i].CrosshairAppears(true);
            }
        }
    }
}
