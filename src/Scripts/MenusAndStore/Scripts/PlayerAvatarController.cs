using UnityEngine;

namespace DraveZo
{
    /// <summary>
    /// The 3D avatar of the equipment panel: body mesh and the weapons in the hand, the holster and the backpack.
    /// </summary>
    public class PlayerAvatarController : MonoBehaviour
    {
        private const string gunsResourcesPath = "Guns/";

        [Header("References")]
        [SerializeField] private Animator avatarAnimator;
        [SerializeField] private SkinnedMeshRenderer bodySkin;
        // 0 - normal, 1 - with shield (kevlar)
        [SerializeField] private Mesh[] bodyMeshes;
        [SerializeField] private Transform handSlot;
        [SerializeField] private Transform holsterSlot;
        [SerializeField] private Transform backpackSlot;

        int i;

        public void UpdateBodyMeshes(int meshIndex)
        {
            if (bodyMeshes.Length == 0)
            {
                return;
            }

            bodySkin.sharedMesh = bodyMeshes[Mathf.Clamp(meshIndex, 0, bodyMeshes.Length - 1)];
        }

        public void SetWeaponHand(string weaponPrefabName, Material skin)
        {
            SetWeaponOnSlot(handSlot, weaponPrefabName, skin);
        }

        public void SetWeaponHolster(string weaponPrefabName, Material skin)
        {
            SetWeaponOnSlot(holsterSlot, weaponPrefabName, skin);
        }

        public void SetWeaponBackpack(string weaponPrefabName, Material skin)
        {
            SetWeaponOnSlot(backpackSlot, weaponPrefabName, skin);
        }

        public void TriggerAnimation(string trigger)
        {
            avatarAnimator.SetTrigger(trigger);
        }

        /// <summary>
        /// Shows only the weapon model named weaponPrefabName on the slot (none for an empty name).
        /// A model that the slot doesn't hold yet is created from the guns resources.
        /// </summary>
        void SetWeaponOnSlot(Transform slot, string weaponPrefabName, Material skin)
        {
            GameObject weaponModel = null;

            for (i = 0; i < slot.childCount; i++)
            {
                Transform child = slot.GetChild(i);

                if (!string.IsNullOrEmpty(weaponPrefabName) && child.name == weaponPrefabName)
                {
                    weaponModel = child.gameObject;
                }
                else if (child.gameObject.activeSelf)
                {
                    child.gameObject.SetActive(false);
                }
            }

            if (string.IsNullOrEmpty(weaponPrefabName))
            {
                return;
            }

            if (weaponModel == null)
            {
                GameObject weaponPrefab = Resources.Load<GameObject>(gunsResourcesPath + weaponPrefabName);

                if (weaponPrefab == null)
                {
                    Debug.LogWarning("[PlayerAvatarController]: weapon model " + weaponPrefabName + " not found");
                    return;
                }

                weaponModel = Instantiate(weaponPrefab, slot);
                weaponModel.name = weaponPrefabName;
                weaponModel.transform.localPosition = Vector3.zero;
                weaponModel.transform.localRotation = Quaternion.identity;
                weaponModel.transform.localScale = Vector3.one;
            }

            weaponModel.SetActive(true);

            if (skin != null)
            {
                Renderer[] renderers = weaponModel.GetComponentsInChildren<Renderer>(true);

                for (i = 0; i < renderers.Length; i++)
                {
                    renderers[i].sharedMaterial = skin;
                }
            }
        }
    }
}
