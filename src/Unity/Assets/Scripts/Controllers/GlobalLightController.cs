/*
 * Pushes lighting settings into Unity's global shader properties, so any shader that reads these
 * names sees the same values. The static setters each write one property and can be called from
 * anywhere without an instance. They do not update this component's fields. Awake pushes the
 * inspector values once, and because of ExecuteInEditMode it also runs in the editor.
 */
using UnityEngine;

namespace DraveZo
{
    [ExecuteInEditMode]
    public class GlobalLightController : MonoBehaviour
    {

        [Header("Global Illumination")]
        public float globalIntensity = 1;
        public Color globalColor = Color.white;
        public Texture2D lowerVolumetric;
        public Texture2D upperVolumetric;
        public Vector2 volumetricOffset = Vector2.zero;
        /// <summary>
        /// Vector3.one converts implicitly to the Vector2 (1, 1).
        /// </summary>
        public Vector2 volumetricSize = Vector3.one;
        public float fadeLower = 1;
        public float fadeUpper = 2;

        [Header("Blob Light")]
        public Vector4 BlobLightPosition = Vector4.zero;
        public Color BlobLightColor = Color.white;

        public static void SetBlobLightPosition(Vector4 newBlobPosition)
        {
            Shader.SetGlobalVector("_BlobLightPosition", newBlobPosition);
        }

        public static void SetBlobLightColor(Color newBlobLightColor)
        {
            Shader.SetGlobalColor("_BlobLightColor", newBlobLightColor);
        }

        public static void SetVolumetricIntensity(float intensity)
        {
            Shader.SetGlobalFloat("_VolumetricIntensity", intensity);
        }

        public static void SetVolumetricColor_String (string colorHEX)
        {
            Color nColor;
            // The parse result is not checked, so SetVolumetricColor runs whether or not the
            // string parsed.
            ColorUtility.TryParseHtmlString (colorHEX, out nColor);
            SetVolumetricColor (nColor);
        }

        public static void SetVolumetricColor(Color color)
        {
            Shader.SetGlobalColor("_VolumetricColor", color);
        }


        public static void SetLowerVolumetric(Texture2D tex)
        {
            Shader.SetGlobalTexture("_VolumetricLightmapLower", tex);
        }

        public static void SetUpperVolumetric(Texture2D tex)
        {
            Shader.SetGlobalTexture("_VolumetricLightmapUpper", tex);
        }

        public static void SetVolumetricTransfomrm(Vector2 offset, Vector2 size)
        {
            // Packs the reciprocal scale into xy and offset/size into zw. For example, size (4, 2)
            // and offset (2, 1) give (0.25, 0.5, 0.5, 0.5).
            Shader.SetGlobalVector("_VolumetricTransform", new Vector4(1/size.x, 1/size.y, offset.x / size.x, offset.y / size.y));
        }

        public static void SetVolumetricFade(float lower, float upper)
        {
            Shader.SetGlobalFloat("_VolumetricFadeLower", lower);
            Shader.SetGlobalFloat("_VolumetricFadeUpper", upper);
        }

        /// <summary>
        /// Inspector edits made after Awake reach the shaders only when Awake runs again, because
        /// no other method here applies the fields.
        /// </summary>
        void Awake () {
            SetBlobLightPosition(BlobLightPosition);
            SetBlobLightColor(BlobLightColor);
            SetVolumetricIntensity(globalIntensity);
            SetVolumetricColor(globalColor);
            SetLowerVolumetric(lowerVolumetric);
            SetUpperVolumetric(upperVolumetric);
            SetVolumetricTransfomrm(volumetricOffset, volumetricSize);
            SetVolumetricFade(fadeLower, fadeUpper);
        }
    }
}
