/*
 * Spawns a weapon prefab as a child object and swaps the materials of its mesh renderers, either
 * at once or through a timed blend. Update always invokes the customUpdate event, and
 * ChangeMaterial_Animation is attached to that event only while a blend runs. A blend gives a copy
 * of changeSkinMaterial the old and new _MainTex textures and raises _Factor from 0 to 1 over
 * timeToPaint seconds. It then assigns the new material directly. matA tracks the material
 * currently shown and matB the blend target.
 */
using UnityEngine;

namespace DraveZo
{
    public class MenuInstantiateWeapons : MonoBehaviour
    {
        private delegate void CustomUpdate();

        [SerializeField] private bool changeLayer = true;
        [SerializeField] private string layerToChange = "CharacterBody";

        [SerializeField] private GameObject WeaponPrefab;
        [SerializeField] private Material changeSkinMaterial;

        private int i = 0;
        private int j = 0;

        private int weaponIndex;

        private event CustomUpdate customUpdate;

        /// <summary>
        /// Shader property IDs are looked up once per instance, so the blend does not resolve
        /// strings each frame.
        /// </summary>
        private int _MainTex = Shader.PropertyToID("_MainTex");
        private int _CurrentTexture = Shader.PropertyToID("_CurrentTexture");
        private int _NextTexture = Shader.PropertyToID("_NextTexture");
        private int _Factor = Shader.PropertyToID("_Factor");

        private float factor;

        private string weaponNameSix;

        private GameObject WeaponPrefabTemp;
        private Texture texA;
        private Texture texB;
        private Material matA;
        private Material matB;
        private Material changeSkinMaterialInstance;

        /// <summary>
        /// Blend duration in seconds. At 60 fps factor gains about 1/60 per frame, so it reaches 1
        /// after roughly 60 frames.
        /// </summary>
        private float timeToPaint = 1.0f;

        private MeshRenderer[] meshRenderers;

        private void Awake()
        {
            // The empty Return handler keeps the event non-null, so Update can invoke it without a
            // null check.
            customUpdate += Return;
        }

        private void Update()
        {
            customUpdate();
        }

        private void Return()
        {

        }

        /// <summary>
        /// Creates the child weapon under this transform and resets its local position, rotation
        /// and scale. It needs at least one MeshRenderer in the prefab, because matA is read from
        /// the first one. The blend material copy exists only when changeSkinMaterial is assigned,
        /// and ChangeMaterial relies on it.
        /// </summary>
        private void Instantiate()
        {
            if (changeSkinMaterial != null)
            {
                changeSkinMaterialInstance = new Material(changeSkinMaterial);
            }

            WeaponPrefabTemp = Instantiate(WeaponPrefab, gameObject.transform);
            // Unity appends "(Clone)" to instantiated names; copying the prefab name keeps
            // GetPrefabName and the child name equal.
            WeaponPrefabTemp.name = WeaponPrefab.name;
            WeaponPrefabTemp.transform.localPosition = Vector3.zero;
            WeaponPrefabTemp.transform.localRotation = Quaternion.identity;
            WeaponPrefabTemp.transform.localScale = Vector3.one;

            // The root always gets the CharacterBody layer, while the child renderers get
            // layerToChange only when changeLayer is set.
            WeaponPrefabTemp.layer = LayerMask.NameToLayer("CharacterBody");


            meshRenderers = WeaponPrefabTemp.GetComponentsInChildren<MeshRenderer>();

            if (changeLayer)
            {
                for (i = 0; i < meshRenderers.Length; i++)
                {
                    meshRenderers[i].gameObject.layer = LayerMask.NameToLayer(layerToChange);
                }
            }
            matA = meshRenderers[0].sharedMaterial;
        }

        public string GetPrefabName()
        {
            return WeaponPrefab.name;
        }

        public void SetMaterials_Immediate(Material newMaterial)
        {
            // Lazily creates the weapon on the first material call.
            if (!WeaponPrefabTemp)
            {
                Instantiate();
            }

            for (i = 0; i < meshRenderers.Length; i++)
            {
                meshRenderers[i].sharedMaterial = newMaterial;
            }

            // Removing the handler stops a running blend, so it cannot later overwrite this
            // material with its matB; removing a handler that isn't attached does nothing.
            customUpdate -= ChangeMaterial_Animation;
            matA = newMaterial;
        }

        public void SetMaterials_Animated(Material newMaterial)
        {
            if (!WeaponPrefabTemp)
            {
                // On first use the new material is applied at once, so matA and matB match and the
                // blend runs between identical textures.
                Instantiate();
                SetMaterials_Immediate(newMaterial);
            }
            matB = newMaterial;
            // Detaching first keeps a single subscription after ChangeMaterial re-adds it; a
            // double subscription would advance factor twice per frame.
            customUpdate -= ChangeMaterial_Animation;
            ChangeMaterial();
        }

        /// <summary>
        /// Needs matA and matB set and the blend material copy present. It restarts factor at 0 and
        /// shows the blend material on every renderer.
        /// </summary>
        public void ChangeMaterial()
        {
            factor = 0.0f;

            texA = matA.GetTexture(_MainTex);
            texB = matB.GetTexture(_MainTex);

            changeSkinMaterialInstance.SetTexture(_CurrentTexture, texA);
            changeSkinMaterialInstance.SetTexture(_NextTexture, texB);
            changeSkinMaterialInstance.SetFloat(_Factor, factor);

            for (j = 0; j < meshRenderers.Length; j++)
            {
                meshRenderers[j].sharedMaterial = changeSkinMaterialInstance;
            }
            customUpdate += ChangeMaterial_Animation;
        }

        /// <summary>
        /// Advances the blend each frame. Once factor reaches 1 it puts matB on the renderers,
        /// makes it the current material and detaches itself.
        /// </summary>
        private void ChangeMaterial_Animation()
        {
            factor += (1.0f / timeToPaint) * Time.deltaTime;

            if (factor >= 1.0f)
            {
                for (j = 0; j < meshRenderers.Length; j++)
                {
                    meshRenderers[j].sharedMaterial = matB;
                }
                matA = matB;
                customUpdate -= ChangeMaterial_Animation;
            }

            changeSkinMaterialInstance.SetFloat(_Factor, factor);
        }

    }


}
