using UnityEngine;

namespace DraveZo
{
    /// <summary>
    /// A horizontal drag over the chapter boards goes to the next or the previous chapter.
    /// Enabled while the pointer is down on the boards.
    /// </summary>
    public class SwipeChapterBoards : MonoBehaviour
    {
        [Header("Parameters")]
        // Part of the screen width a drag must cover to change the chapter
        [SerializeField] private float swipeScreenFraction = 0.15f;

        private bool swiping;

        private Vector3 swipeStartPosition;

        public void SetEnable(bool newState)
        {
            if (newState)
            {
                swiping = true;
                swipeStartPosition = GetPointerPosition();
            }
            else if (swiping)
            {
                swiping = false;
                CheckSwipe(GetPointerPosition().x - swipeStartPosition.x);
            }
        }

        void CheckSwipe(float swipeDistance)
        {
            if (Mathf.Abs(swipeDistance) < Screen.width * swipeScreenFraction)
            {
                return;
            }

            if (swipeDistance < 0.0f)
            {
                MenuManager.instance.NextChapter();
            }
            else
            {
                MenuManager.instance.PreviousChapter();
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
    }
}
