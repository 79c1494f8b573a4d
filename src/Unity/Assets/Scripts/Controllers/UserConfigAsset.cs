using UnityEngine;

/// <summary>
/// Build settings read at launch by UserConfigController (Resources/UserConfigAsset).
/// </summary>
public class UserConfigAsset : ScriptableObject
{
	// version of this build; a higher value than the one saved on the device means the game was updated
	public float lastGameVersion;
}
