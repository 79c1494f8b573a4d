using UnityEngine;
using UnityEngine.UI;

//  One step of a Tutorial: the information text, the finger on the target, the proceed button and how the step goes on
public class UIEvent : MonoBehaviour
{
    public enum ProceedMode
    {
        TapTarget,      //  the proceed button covers the target: a tap runs the target's Action, then the next step
        SkipStepButton  //  the skip step button goes to the next step (a step that only informs)
    }

    #region Variables
    //  Object the step points at; a tap sends it "Action" (Tab*TutorialAction, ButtonBuyWithAdsTutorial, TutorialFakeTarget...)
    [SerializeField] private GameObject target;
    //  Or the target's name in the scene, for targets made at run time (found when the step starts)
    [SerializeField] private string targetName;
    //  Shows a copy of the target over the background, instead of drawing the target itself on the tutorial layer
    [SerializeField] private bool copyTarget;
    [SerializeField] private bool changeMaterial;

    [SerializeField] private ProceedMode proceedMode = ProceedMode.TapTarget;
    //  Where the proceed button goes (the target when empty)
    [SerializeField] private GameObject proceedButtonTarget;

    //  Information box
    [SerializeField] private string informationTextKey;
    [SerializeField] private Vector2 informationPosition;

    //  Finger pointer, from the target's position
    [SerializeField] private bool showFingerPointer = true;
    [SerializeField] private Vector2 fingerPointerOffset;
    [SerializeField] private float fingerPointerRotation;

    //  Button that skips the whole tutorial
    [SerializeField] private bool showSkipButton = true;

    private GameObject targetTemp;
    private RectTransform rectTransformTemp;
    private Button buttonTemp;
    #endregion

    #region Methods
    public virtual void Action()
    {
        TutorialsController.instance.IncreaseCurrentEvent();

        targetTemp = GetTarget();

        SetInformation();
        SetTarget();
        SetFingerPointer();
        SetButtons();
    }

    private GameObject GetTarget()
    {
        if (!string.IsNullOrEmpty(targetName))
        {
            GameObject found = GameObject.Find(targetName);

            if (found)
            {
                return found;
            }

            Debug.LogWarning("[UIEvent]: target \"" + targetName + "\" not found in the scene, on \"" + gameObject.name + "\"");
        }

        return target;
    }

    private void SetInformation()
    {
        Text informationText = TutorialsController.instance.GetInformationTextComponent();

        if (string.IsNullOrEmpty(informationTextKey))
        {
            informationText.text = string.Empty;
        }
        else
        {
            TextController.instance.TranslateAndWriteText(informationText, informationTextKey, true);
        }

        TutorialsController.instance.GetInformationRectTransform().anchoredPosition = informationPosition;
    }

    private void SetTarget()
    {
        if (proceedMode == ProceedMode.TapTarget && targetTemp)
        {
            GameObject proceedTarget = proceedButtonTarget ? proceedButtonTarget : targetTemp;

            //  The target is highlighted (or copied) and covered by the proceed button
            TutorialsController.instance.SetTargetFingerPointer(targetTemp, targetTemp, proceedTarget, copyTarget, changeMaterial);
            TutorialsController.instance.SetProceedButtonPosition(proceedTarget.transform.position);
            TutorialsController.instance.GetProceedButtonScript().targetButton = targetTemp;
        }
        else
        {
            TutorialsController.instance.SetTargetFingerPointer(null, null, null, false, false);
        }
    }

    private void SetFingerPointer()
    {
        rectTransformTemp = TutorialsController.instance.GetFingerPointerRectTransform();

        if (showFingerPointer && targetTemp)
        {
            rectTransformTemp.gameObject.SetActive(true);
            rectTransformTemp.position = targetTemp.transform.position;
            rectTransformTemp.anchoredPosition += fingerPointerOffset;
            rectTransformTemp.localEulerAngles = new Vector3(0, 0, fingerPointerRotation);
        }
        else
        {
            rectTransformTemp.gameObject.SetActive(false);
        }
    }

    private void SetButtons()
    {
        TutorialsController.instance.GetSkipButtonRectTransform().gameObject.SetActive(showSkipButton);

        //  The skip step button goes on to the next step
        rectTransformTemp = TutorialsController.instance.GetSkipStepButtonRectTransform();
        rectTransformTemp.gameObject.SetActive(proceedMode == ProceedMode.SkipStepButton);

        buttonTemp = rectTransformTemp.GetComponent<Button>();

        if (buttonTemp)
        {
            buttonTemp.onClick.RemoveAllListeners();

            if (proceedMode == ProceedMode.SkipStepButton)
            {
                buttonTemp.onClick.AddListener(TutorialsController.instance.PressedProceed);
            }
        }
    }
    #endregion
}
