/*
 * Shows a reusable yes/no dialog whose Yes button runs a caller-supplied action. Each SetPopUp
 * overload writes the title and message, binds the action with its arguments captured in a
 * closure, binds ClosePopUp after it, and shows the dialog. No only closes. ClosePopUp clears all
 * Yes listeners, so one confirmation's action cannot fire for the next dialog. ButtonYesAction
 * lets code press Yes as if tapped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    public class ConfirmationPopUp : MonoBehaviour
    {
        [SerializeField]
        private GameObject MyChild;
        [SerializeField]
        private Button buttonNo;
        [SerializeField]
        private Button buttonYes;
        [SerializeField]
        private Button buttonBg;
        [SerializeField]
        private Text buttonNoText;
        [SerializeField]
        private Text buttonYesText;
        [SerializeField]
        private Text title;
        [SerializeField]
        private Text message;

        private void Start()
        {
            // No is bound once here and never calls the caller's action.
            buttonNo.onClick.AddListener(() => ClosePopUp());

            TextController.instance.TranslateAndWriteText(buttonNoText, "titleNo", TextController.ChangeCase.Upper);
            TextController.instance.TranslateAndWriteText(buttonYesText, "titleYes", TextController.ChangeCase.Upper);
        }

        // Set methods
        public void SetPopUp(string newTitle, string newMessage, System.Action confirmEvent)
        {
            // The action is added before ClosePopUp, so on Yes it runs first and the dialog closes
            // after it. Listeners added here accumulate until ClosePopUp clears them, so each
            // SetPopUp call should be followed by a close.
            title.text = newTitle;
            message.text = newMessage;
            buttonYes.onClick.AddListener(() => confirmEvent());
            buttonYes.onClick.AddListener(() => ClosePopUp());
            OpenPopUp();
        }

        /// <summary>
        /// Same flow as the parameterless overload; parameterValue is captured now and passed when
        /// Yes is pressed.
        /// </summary>
        public void SetPopUp(string newTitle, string newMessage, System.Action<int> confirmEvent, int parameterValue)
        {
            title.text = newTitle;
            message.text = newMessage;
            buttonYes.onClick.AddListener(() => confirmEvent(parameterValue));
            buttonYes.onClick.AddListener(() => ClosePopUp());
            OpenPopUp();
        }

        /// <summary>
        /// Both values are captured at call time and passed to the action in this order.
        /// </summary>
        public void SetPopUp(string newTitle, string newMessage, System.Action<int,int> confirmEvent, int parameterValue, int parameterValue2)
        {
            title.text = newTitle;
            message.text = newMessage;
            buttonYes.onClick.AddListener(() => confirmEvent(parameterValue, parameterValue2));
            buttonYes.onClick.AddListener(() => ClosePopUp());
            OpenPopUp();
        }

        public void SetPopUp(string newTitle, string newMessage, System.Action<int, bool> confirmEvent, int parameterValue, bool parameterValue2)
        {
            title.text = newTitle;
            message.text = newMessage;
            buttonYes.onClick.AddListener(() => confirmEvent(parameterValue, parameterValue2));
            buttonYes.onClick.AddListener(() => ClosePopUp());
            OpenPopUp();
        }

        public void SetPopUp(string newTitle, string newMessage, System.Action<float> confirmEvent, float parameterValue)
        {
            title.text = newTitle;
            message.text = newMessage;
            buttonYes.onClick.AddListener(() => confirmEvent(parameterValue));
            buttonYes.onClick.AddListener(() => ClosePopUp());
            OpenPopUp();
        }

        public void SetPopUp(string newTitle, string newMessage, System.Action<string> confirmEvent, string parameterValue)
        {
            title.text = newTitle;
            message.text = newMessage;
            buttonYes.onClick.AddListener(() => confirmEvent(parameterValue));
            buttonYes.onClick.AddListener(() => ClosePopUp());
            OpenPopUp();
        }

        public void SetPopUp(string newTitle, string newMessage, System.Action<bool> confirmEvent, bool parameterValue)
        {
            title.text = newTitle;
            message.text = newMessage;
            buttonYes.onClick.AddListener(() => confirmEvent(parameterValue));
            buttonYes.onClick.AddListener(() => ClosePopUp());
            OpenPopUp();
        }

        /// <summary>
        /// Private, so showing the dialog always goes through a SetPopUp overload that binds Yes
        /// first.
        /// </summary>
        void OpenPopUp()
        {
            MyChild.SetActive(true);
        }

        public void ButtonYesAction()
        {
            DebugOnEditor.Log("ButtonYesAction");
            // Sends pointer-enter and then pointer-click to the Yes button through the event
            // system, so the button's own highlight and click handling run and the bound listeners
            // fire as for a real tap.
            UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            UnityEngine.EventSystems.ExecuteEvents.Execute(buttonYes.gameObject, data, UnityEngine.EventSystems.ExecuteEvents.pointerEnterHandler);
            UnityEngine.EventSystems.ExecuteEvents.Execute(buttonYes.gameObject, data, UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
        }

        // Close methods
        public void ClosePopUp()
        {
            // Clearing here, not in SetPopUp, drops the action of a dialog that was dismissed with
            // No.
            buttonYes.onClick.RemoveAllListeners();
            MyChild.SetActive(false);
        }

        // Get methods
        public bool GetPopUpActive()
        {
            return MyChild.activeSelf;
        }
    }
}
