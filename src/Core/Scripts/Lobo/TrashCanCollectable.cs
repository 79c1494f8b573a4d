/*
 * The first time it is hit, switches this object to physics and releases a collectable into the
 * scene. If the player is still alive 0.85 seconds later, it grants a life and hides the
 * collectable.
 */
using UnityEngine;

public class TrashCanCollectable : MonoBehaviour {
    [SerializeField] private GameObject CollectableObject;
    [SerializeField] private Transform bottomTransform;

    private Transform CollectableObjectTransform;

    private Rigidbody myRigidbody, bottomRigidbody;

    private bool isEnabled = true;

    private void Awake()
    {
        // The serialized bottomTransform is replaced by this object's own transform, so
        // bottomRigidbody is read from this same GameObject.
        bottomTransform = transform;
        CollectableObjectTransform = CollectableObject.transform;
        myRigidbody = GetComponent<Rigidbody>();
        bottomRigidbody = bottomTransform.GetComponent<Rigidbody>();
    }
    public void Animate(RaycastHit hit)
    {
        // isEnabled makes the effect happen only once; later hits are ignored and getEnabled
        // reports false.
        if (isEnabled)
        {
            isEnabled = false;

            myRigidbody.isKinematic = false;
            bottomRigidbody.isKinematic = false;

            // Detaching to the scene root keeps the collectable from following this object once
            // physics moves it; its rotation is reset to world identity.
            CollectableObjectTransform.parent = null;
            CollectableObjectTransform.rotation = Quaternion.identity;

            CollectableObject.SetActive(true);

            StartCoroutine(AutoGetLife());
        }
    }
    public bool getEnabled()
    {
        return isEnabled;
    }

    private System.Collections.IEnumerator AutoGetLife()
    {
        yield return new WaitForSeconds(0.85f);

        // If the player is dead by then, no life is granted and the collectable stays active.
        if (!MasterController.instance.GameController.GetPlayerIsDead())
        {
            MasterController.instance.GameController.CollectLife();
            CollectableObject.SetActive(false);
        }
    }
}
