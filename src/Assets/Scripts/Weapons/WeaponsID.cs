/// <summary>
/// Holds compile-time integer weapon IDs, contiguous from 0 through 15 in declaration order,
/// sixteen in all.
/// </summary>
public static class WeaponsID
{
	public const int revolver = 0;

	public const int doubleBarredShotgun = 1;

	public const int revolver8Bullets = 2;

	public const int pistolReload = 3;

	public const int pistol8Bullets = 4;

	public const int subMac1 = 5;

	public const int boltActionRifle = 6;

	public const int winchesterShotgun = 7;

	public const int powerRevolver = 8;

	public const int subMac2 = 9;

	public const int lightAssaultRifle = 10;

	public const int shotgunManual = 11;

	public const int assaultRifle = 12;

	public const int autoShotgun = 13;

	public const int machineGun = 14;

	/// <summary>
	/// Highest ID; a zero-based array indexed by these needs sixteen elements.
	/// </summary>
	public const int minigun = 15;
}
