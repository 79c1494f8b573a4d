/// <summary>
/// Holds compile-time tag strings for exact-text comparison. Most are capitalised but weapon and
/// menu are lowercase, and Unity tag comparisons are case-sensitive, so each value must match a tag
/// defined in the project letter for letter.
/// </summary>
public static class Tags
{
	public const string enemyTag = "Enemy";

	public const string headTag = "Head";

	public const string handTag = "Hand";

	public const string chestTag = "Chest";

	public const string legsTag = "Legs";

	public const string carTag = "Car";

	public const string leftLowerArmTag = "LeftLowerArm";

	public const string rightLowerArmTag = "RightLowerArm";

	public const string leftUpperArmTag = "LeftUpperArm";

	public const string rightUpperArmTag = "RightUpperArm";

	public const string uiTag = "UI";

	public const string weaponTag = "weapon";

	public const string menuTag = "menu";

	public const string stoneTag = "Stone";

	public const string metalTag = "Metal";

	public const string woodTag = "Wood";

	public const string glassTag = "Glass";

	public const string corpseTag = "Corpse";

	public const string armoredGlassTag = "ArmoredGlass";

	public const string bodyTag = "Body";

	public const string wallTag = "Wall";

	/// <summary>
	/// Same text as Strings.CharacterBody, and uiTag equals Strings.UI.
	/// </summary>
	public const string characterBodyTag = "CharacterBody";

	public const string collectableTag = "Collectable";

	public const string fireTag = "Fire";

	public const string clothTag = "Cloth";

	public const string plasticTag = "Plastic";
}
