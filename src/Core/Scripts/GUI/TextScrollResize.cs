/*
 * Each time the object is enabled, or when ForceUpdate is called, fits a UI Text's rect height to
 * its content and then moves the rect back to zero local y and z.
 */
using UnityEngine;

public class TextScrollResize : MonoBehaviour
{
    private Vector2 initialRectPosition;
    private Vector2 newRectSize;
    private UnityEngine.UI.Text descriptionText;

    private void Awake()
    {
        descriptionText = GetComponent<UnityEngine.UI.Text>();
    }

    private void OnEnable()
    {
        ForceUpdate();
    }

    private void ResizeScrollArea()
    {
        newRectSize.x = descriptionText.rectTransform.sizeDelta.x; // Ancho must be equal to width
        // The height is preferredHeight rounded up, so 120.3 becomes 121; the width is kept.
        newRectSize.y = Mathf.CeilToInt(descriptionText.preferredHeight);
        descriptionText.rectTransform.sizeDelta = newRectSize;
    }

    private void ResetScrollAreaPosition()
    {
        // Only x survives; the y and z of localPosition both become 0.
        initialRectPosition = Vector3.zero;
        initialRectPosition.x = descriptionText.rectTransform.localPosition.x;
        descriptionText.rectTransform.localPosition = initialRectPosition;
    }
    public void ForceUpdate()
    {
        ResizeScrollArea();
        ResetScrollAreaPosition();
    }
}
