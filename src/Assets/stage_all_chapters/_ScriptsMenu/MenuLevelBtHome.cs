/*
 * Home and back button of the level map. When a level panel is open, a press closes it and plays
 * the back animation. Otherwise, at the top level it loads the Menu scene once; deeper in, it
 * calls Action2 on the LevelsPointer last registered through SetActivePointer. SwitchIcon swaps
 * between the home sprite at index 0 and the tinted back sprite at index 1.
 */
using UnityEngine;
using System;

public class MenuLevelBtHome : MonoBehaviour
{
    [SerializeField]
    private GameObject buttonBackHidden;

    [SerializeField]
    private GameObject panelC2;

    [SerializeField]
    private Sprite[] iconSprite;
    [SerializeField]
    private UnityEngine.UI.Image iconButton;
    [SerializeField]
    private Color backColor;

    private bool buttonActive;
    private bool levelPanelActive;

    private bool backSceneCalled;

    private LevelsPointer setLevelsPointer;

    void Start()
    {
        buttonActive = true;
        buttonBackHidden.SetActive(false);
        if (panelC2.activeSelf) panelC2.SetActive(false);
    }

    public void SwitchIcon(bool iconBack)
    {
        if (iconBack)
        {
            // iconSprite needs at least two entries: index 1 is the back icon and index 0 the home
            // icon.
            iconButton.sprite = iconSprite[1];
            iconButton.color = backColor;
            buttonBackHidden.SetActive(true);
        }
        else
        {
            iconButton.sprite = iconSprite[0];
            iconButton.color = Color.white;
            buttonBackHidden.SetActive(false);
        }
    }

    public void Action()
    {
        if (buttonActive)
        {
            if (levelPanelActive)
            {
                SetPanelActive(false);
                MasterController.instance.StagePointersProgress.BackToFrontAnimation();
                if (panelC2.activeSelf) panelC2.SetActive(false);
            }
            else
            {
                // A level-back value of 0 means nothing is focused, so the press leaves the scene.
                if (MasterController.instance.StagePointersProgress.GetLevelBack() == 0) BackScene();
                else BackFromPointers();
            }
        }
    }

    void BackScene()
    {
        // The flag is never reset here, so repeated presses start the scene load only once.
        if (!backSceneCalled)
        {
            backSceneCalled = true;
            FXLoadingAnimationController.instance.LoadNextScene("Menu", true);
        }
    }

    public void SetActivePointer(LevelsPointer activeLevelsPointer)
    {
        setLevelsPointer = activeLevelsPointer;
    }

    public void BackFromPointers()
    {
        // Needs SetActivePointer to have run first; with no pointer registered, this call fails.
        setLevelsPointer.Action2();
    }

    public void SetButtonActive(bool newState)
    {
        buttonActive = newState;
    }

    public void SetPanelActive(bool condition)
    {
        levelPanelActive = condition;
    }
}
