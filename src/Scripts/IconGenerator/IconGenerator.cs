using System.Collections;
using UnityEngine;

namespace DraveZo
{
    //Generates the weapon icons (one sprite per weapon of GunsController, in its current skin)
    public class IconGenerator : MonoBehaviour
    {
        public static IconGenerator instance;

        public enum GenerateType
        {
            Guns
        }

        #region Variables
        public bool imReady;
        //Indexed by the unsorted weapon index
        public Sprite[] gunSprites;

        [SerializeField] private int iconWidth = 256;
        [SerializeField] private int iconHeight = 128;
        [SerializeField] private float pixelsPerUnit = 100f;

        private GenerateType generateType = GenerateType.Guns;
        private int elementIndexUpdate;
        private int i;
        #endregion

        #region LifeSpan
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
                return;
            }

            imReady = false;
            DontDestroyOnLoad(gameObject);
        }

        //GunsController is created after this controller, so the first icons are made on Start
        private void Start()
        {
            StartCoroutine(PopulateGuns());
        }

        public void DeleteGameObject()
        {
            Destroy(gameObject);
        }
        #endregion

        #region Generate
        public void SetGenerateType(GenerateType newGenerateType)
        {
            generateType = newGenerateType;
        }

        public void SetElementIndexUpdate(int weaponIndex)
        {
            elementIndexUpdate = weaponIndex;
        }

        //allElements: redo every icon, otherwise only the element set by SetElementIndexUpdate
        public void CallPopulateGuns(bool allElements)
        {
            switch (generateType)
            {
                case GenerateType.Guns:
                    if (allElements)
                    {
                        StartCoroutine(PopulateGuns());
                    }
                    else
                    {
                        StartCoroutine(PopulateGun(elementIndexUpdate));
                    }
                    break;
            }
        }

        public IEnumerator PopulateGuns()
        {
            int weaponsCount = GunsController.instance.weaponInventory.Count;

            if (gunSprites == null || gunSprites.Length != weaponsCount)
            {
                Sprite[] newSprites = new Sprite[weaponsCount];
                for (i = 0; gunSprites != null && i < gunSprites.Length && i < weaponsCount; i++)
                {
                    newSprites[i] = gunSprites[i];
                }
                gunSprites = newSprites;
            }

            for (int weaponIndex = 0; weaponIndex < weaponsCount; weaponIndex++)
            {
                gunSprites[weaponIndex] = GenerateGunIcon(weaponIndex);
                yield return new WaitForEndOfFrame();
            }

            imReady = true;
        }

        IEnumerator PopulateGun(int weaponIndex)
        {
            if (gunSprites == null || weaponIndex < 0 || weaponIndex >= gunSprites.Length)
            {
                yield return PopulateGuns();
                yield break;
            }

            gunSprites[weaponIndex] = GenerateGunIcon(weaponIndex);
            yield return new WaitForEndOfFrame();
        }

        //A blank icon named after the weapon and its current skin
        Sprite GenerateGunIcon(int weaponIndex)
        {
            WeaponInventory weapon = GunsController.instance.weaponInventory[weaponIndex];
            int skinIndex = 0;
            if (SavedDataController.instance && weaponIndex < SavedDataController.instance.saveDataOnJson.guns.Count)
            {
                skinIndex = SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin;
            }

            Texture2D texture = new Texture2D(iconWidth, iconHeight);
            texture.name = weapon.Name + "_Skin" + skinIndex.ToString() + "_Icon";
            texture.Apply();

            Sprite icon = Sprite.Create(texture, new Rect(0, 0, iconWidth, iconHeight), new Vector2(0.5f, 0.5f), pixelsPerUnit);
            icon.name = texture.name;
            return icon;
        }
        #endregion
    }
}
