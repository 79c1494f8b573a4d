using UnityEngine;

namespace DraveZo
{
    /// <summary>
    /// Turns this object around an axis while the pointer drags over it.
    /// </summary>
    public class SimpleRotation : MonoBehaviour
    {
        [Header("Parameters")]
        [SerializeField] private float degreesPerPixel = 0.4f;
        [SerializeField] private Vector3 rotationAxis = Vector3.up;

        private bool mouseIsDown;

        private float dragDelta;

        private Vector3 lastPointerPosition;
        private Vector3 pointerPositionTemp;

        private Quaternion initialLocalRotation;

        private Transform myTransform;

        void Awake()
        {
            myTransform = transform;
            initialLocalRotation = myTransform.localRotation;
        }

        void Update()
        {
            if (!mouseIsDown)
            {
                return;
            }

            pointerPositionTemp = GetPointerPosition();
            dragDelta = pointerPositionTemp.x - lastPointerPosition.x;
            lastPointerPosition = pointerPositionTemp;

            if (dragDelta != 0.0f)
            {
                myTransform.Rotate(rotationAxis, -dragDelta * degreesPerPixel, Space.World);
            }
        }

        Vector3 GetPointerPosition()
        {
            if (Input.touchCount > 0)
            {
                return Input.GetTouch(0).position;
            }

            return Input.mousePosition;
        }

        public void SetMouseIsDown(bool newState)
        {
            mouseIsDown = newState;
            lastPointerPosition = GetPointerPosition();
        }

        // Rotates only while the pointer is down
        public void SetMouseIsDownAndEnable(bool newState)
        {
            enabled = newState;
            SetMouseIsDown(newState);
        }

        public void ResetRotation()
        {
            if (myTransform == null)
            {
                myTransform = transform;
                initialLocalRotation = myTransform.localRotation;
            }

            mouseIsDown = false;
            myTransform.localRotation = initialLocalRotation;
        }
    }
}
