/*
 * Drives the visible state of a character avatar: which weapon model shows in the hand, holster or
 * backpack, which body mesh and materials it wears, its head size, its facing and its equip
 * animation trigger. The hand, holster and backpack slots are plain GameObjects toggled with
 * SetActive, and each slot group is cleared before one model in it is switched on. The holster and
 * backpack contents are rebuilt from the weapon indices stored under "PLR_mainWeaponIndex" and
 * "PLR_specialWeaponIndex", resolved through GunsController. Each public Equip_ method clears the
 * hand and the slot of the drawn weapon, redraws the other slot, then shows the hand model and
 * fires an Animator trigger.
 */
using UnityEngine;

public class AvatarController : MonoBehaviour
{
	[SerializeField] private HeadSizeOverrider joanHeadSizeOverrider;
	/// <summary>
	/// bodySkin gets both its mesh and its materials swapped by the kevlar methods, while clothSkin
	/// only ever has its single shared material replaced.
	/// </summary>
	[SerializeField] private SkinnedMeshRenderer bodySkin;
	[SerializeField] private SkinnedMeshRenderer clothSkin;
	[SerializeField] private Animator avatarAnimator;
	[SerializeField] private Mesh joanDefault;
	[SerializeField] private Mesh joanMilitary;
	[SerializeField] private Mesh joanMilitaryKevlar;
	/// <summary>
	/// The kevlar methods read joanDefaultMaterials[0..2] and joanMilitaryMaterials[0..1], so these
	/// arrays need at least three and two entries.
	/// </summary>
	[SerializeField] private Material[] joanDefaultMaterials;
	[SerializeField] private Material[] joanMilitaryMaterials;

	/// <summary>
	/// Pivot that the reset and menu rotations act on; its rotation is overwritten outright rather
	/// than added to.
	/// </summary>
	[SerializeField] private Transform CharDragTransform;

	/// <summary>
	/// Hand-held models, one per weapon; HideAllWeapons_Hand turns every one of them off.
	/// </summary>
	[SerializeField] private GameObject R4M80HeavyMachineGun;
	[SerializeField] private GameObject Beralt12GaugeShotgun;
	[SerializeField] private GameObject GE07SubmachineGun;
	[SerializeField] private GameObject SawedOffShotgun;
	[SerializeField] private GameObject TasCompact1;
	[SerializeField] private GameObject FPStrikerAssaultRifle;
	[SerializeField] private GameObject UFPSubmachineGun;
	[SerializeField] private GameObject F20AssaultShotgun;
	[SerializeField] private GameObject _357Revolver;
	[SerializeField] private GameObject Model8Special;
	[SerializeField] private GameObject _50Thunderhawk;
	[SerializeField] private GameObject _403PMGRaptor;
	[SerializeField] private GameObject MA1AssaultRifle;
	[SerializeField] private GameObject MauberQuerubim;
	[SerializeField] private GameObject Model3WWIIRifle;

	/// <summary>
	/// Holster models exist only for five weapon types and backpack models for the other ten,
	/// matching the cases handled in the two Place methods.
	/// </summary>
	[SerializeField] private GameObject TasCompact1_holster;
	[SerializeField] private GameObject _357Revolver_holster;
	[SerializeField] private GameObject _50Thunderhawk_holster;
	[SerializeField] private GameObject Model8Special_holster;
	[SerializeField] private GameObject _403PMGRaptor_holster;
	[SerializeField] private GameObject R4M80HeavyMachineGun_backpack;
	[SerializeField] private GameObject Beralt12GaugeShotgun_backpack;
	[SerializeField] private GameObject GE07SubmachineGun_backpack;
	[SerializeField] private GameObject SawedOffShotgun_backpack;
	[SerializeField] private GameObject FPStrikerAssaultRifle_backpack;
	[SerializeField] private GameObject UFPSubmachineGun_backpack;
	[SerializeField] private GameObject F20AssaultShotgun_backpack;
	[SerializeField] private GameObject MA1AssaultRifle_backpack;
	[SerializeField] private GameObject MauberQuerubim_backpack;
	[SerializeField] private GameObject Model3WWIIRifle_backpack;

	[SerializeField] private MenuRotateObj charMenuRotateObj;

	/// <summary>
	/// Scratch field shared by both Place methods; each call overwrites it before its switch, so it
	/// carries nothing between calls.
	/// </summary>
	private WeaponInventory.WeaponEquipAnimationType animationTypeTemp;

	/// <summary>
	/// Only the enabling branch notifies a controller; switching big-head mode off just shrinks the
	/// head through the overrider.
	/// </summary>
	public void UpdateBigHead()
	{
		if (InventoryController.instance.GetBigHeadMode())
		{
			// The in-game controller takes priority; the menu controller is told only when no
			// in-game controller exists, and neither is called when both are null.
			if (MasterController.instance.GameController != null)
			{
				MasterController.instance.GameController.SetBigHeadMute(true);
			}
			else if (MasterController.instance.MenuGameController != null)
			{
				MasterController.instance.MenuGameController.SetBigHead(true, true);
			}

			joanHeadSizeOverrider.UpdateSize(true);
		}
		else
		{
			joanHeadSizeOverrider.UpdateSize(false);
		}
	}

	/// <summary>
	/// Order matters: clearing the hand also resets the avatar rotation, and the two Place calls
	/// then rebuild holster and backpack from the saved indices.
	/// </summary>
	public void PutAwayAllEquippedWeapons()
	{
		HideAllWeapons_Hand();
		PlaceMainWeaponOnHolster();
		PlaceSpecialWeaponOnBackPack();
	}

	/// <summary>
	/// Skips the reset trigger while the Animator is not yet initialized.
	/// </summary>
	public void ResetAnimator()
	{
		if (avatarAnimator.isInitialized)
		{
			avatarAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
		}
	}

	/// <summary>
	/// Also resets the avatar's facing, so every equip and put-away starts from the same 90 degree
	/// pose.
	/// </summary>
	private void HideAllWeapons_Hand()
	{
		ResetAvatarRotation();

		R4M80HeavyMachineGun.SetActive(false);
		Beralt12GaugeShotgun.SetActive(false);
		GE07SubmachineGun.SetActive(false);
		SawedOffShotgun.SetActive(false);
		TasCompact1.SetActive(false);
		FPStrikerAssaultRifle.SetActive(false);
		UFPSubmachineGun.SetActive(false);
		F20AssaultShotgun.SetActive(false);
		_357Revolver.SetActive(false);
		Model8Special.SetActive(false);
		_50Thunderhawk.SetActive(false);
		_403PMGRaptor.SetActive(false);
		MA1AssaultRifle.SetActive(false);
		MauberQuerubim.SetActive(false);
		Model3WWIIRifle.SetActive(false);
	}

	private void HideAllWeapons_Holster()
	{
		TasCompact1_holster.SetActive(false);
		_357Revolver_holster.SetActive(false);
		_50Thunderhawk_holster.SetActive(false);
		Model8Special_holster.SetActive(false);
		_403PMGRaptor_holster.SetActive(false);
	}

	private void HideAllWeapons_BackPack()
	{
		R4M80HeavyMachineGun_backpack.SetActive(false);
		Beralt12GaugeShotgun_backpack.SetActive(false);
		GE07SubmachineGun_backpack.SetActive(false);
		SawedOffShotgun_backpack.SetActive(false);
		FPStrikerAssaultRifle_backpack.SetActive(false);
		UFPSubmachineGun_backpack.SetActive(false);
		F20AssaultShotgun_backpack.SetActive(false);
		MA1AssaultRifle_backpack.SetActive(false);
		MauberQuerubim_backpack.SetActive(false);
		Model3WWIIRifle_backpack.SetActive(false);
	}

	/// <summary>
	/// Clears every holster first so at most one holstered weapon shows; a main weapon whose type
	/// has no holster model leaves the holster empty.
	/// </summary>
	public void PlaceMainWeaponOnHolster()
	{
		HideAllWeapons_Holster();
		// With no saved index, weapon 0 is used.
		animationTypeTemp = GunsController.instance.GetWeapon(PlayerPrefsEncrypted.GetInt("PLR_mainWeaponIndex", 0)).weaponEquipAnimationType;

		switch (animationTypeTemp)
		{
			case WeaponInventory.WeaponEquipAnimationType.TasCompact1:
			{
				TasCompact1_holster.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType._357Revolver:
			{
				_357Revolver_holster.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType._50Thunderhawk:
			{
				_50Thunderhawk_holster.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType.Model8Special:
			{
				Model8Special_holster.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType._403PMGRaptor:
			{
				_403PMGRaptor_holster.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Same pattern as the holster: clear all backpack models, then show the one matching the saved
	/// special weapon; unlisted types leave the backpack empty.
	/// </summary>
	public void PlaceSpecialWeaponOnBackPack()
	{
		HideAllWeapons_BackPack();
		animationTypeTemp = GunsController.instance.GetWeapon(PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex", 0)).weaponEquipAnimationType;
		switch (animationTypeTemp)
		{
			case WeaponInventory.WeaponEquipAnimationType.Beralt12GaugeShotgun:
			{
				Beralt12GaugeShotgun_backpack.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType.FPStrikerAssaultRifle:
			{
				FPStrikerAssaultRifle_backpack.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType.GE07SubmachineGun:
			{ 
				GE07SubmachineGun_backpack.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType.MA1AssaultRifle:
			{
				MA1AssaultRifle_backpack.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType.R4M80HeavyMachineGun:
			{
				R4M80HeavyMachineGun_backpack.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType.SawedOffShotgun:
			{
				SawedOffShotgun_backpack.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType.UFPSubmachineGun:
			{
				UFPSubmachineGun_backpack.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType.F20AssaultShotgun:
			{
				F20AssaultShotgun_backpack.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType.MauberQuerubim:
			{
				MauberQuerubim_backpack.SetActive(true);
				break;
			}
			case WeaponInventory.WeaponEquipAnimationType.Model3WWIIRifle:
			{
				Model3WWIIRifle_backpack.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Sets an absolute facing: identity first, then 90 degrees about the up axis, so repeated
	/// calls never accumulate rotation.
	/// </summary>
	private void ResetAvatarRotation()
	{
		CharDragTransform.rotation = Quaternion.identity;
		// Right after the identity reset, the transform's up equals world up, so this is a plain
		// 90 degree yaw.
		CharDragTransform.Rotate(CharDragTransform.up, 90f);
	}

	/// <summary>
	/// Same absolute reset but to 320 degrees (40 degrees the other way from zero), and it also
	/// turns off the menu rotate action.
	/// </summary>
	private void RotateAvatar()
	{
		CharDragTransform.rotation = Quaternion.identity;
		CharDragTransform.Rotate(CharDragTransform.up, 320f);
		charMenuRotateObj.TurnActionFalse();
	}

	/// <summary>
	/// The drawn main weapon leaves the holster empty, while the backpack is redrawn to keep the
	/// special weapon on the back.
	/// </summary>
	private void EquipMainWeaponProcedure()
	{
		HideAllWeapons_Hand();
		HideAllWeapons_Holster();
		PlaceSpecialWeaponOnBackPack();
	}

	/// <summary>
	/// Mirror of the main procedure: the backpack is emptied and the holster is redrawn to show the
	/// stored main weapon.
	/// </summary>
	private void EquipSpecialWeaponProcedure()
	{
		HideAllWeapons_Hand();
		HideAllWeapons_BackPack();
		PlaceMainWeaponOnHolster();
	}

	/// <summary>
	/// Same steps and trigger as Equip_TasCompact1.
	/// </summary>
	public void Equip_ARMATESTE()
	{
		EquipMainWeaponProcedure();
		TasCompact1.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_TasCompact1);
	}

	public void Equip_TasCompact1()
	{
		EquipMainWeaponProcedure();
		TasCompact1.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_TasCompact1);
	}

	public void Equip_357Revolver()
	{
		EquipMainWeaponProcedure();
		_357Revolver.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_357Revolver);
	}

	public void Equip_Model8Special()
	{
		EquipMainWeaponProcedure();
		Model8Special.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_Model8Special);
	}

	public void Equip_50Thunderhawk()
	{
		EquipMainWeaponProcedure();
		_50Thunderhawk.SetActive(true);
		// Shows the Thunderhawk model but reuses the Model8Special equip trigger.
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_Model8Special);
	}

	public void Equip_403PMGRaptor()
	{
		EquipMainWeaponProcedure();
		_403PMGRaptor.SetActive(true);
		// Shows the Raptor model but reuses the TasCompact1 equip trigger.
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_TasCompact1);
	}

	/// <summary>
	/// Every special-weapon equip from here on follows one pattern: EquipSpecialWeaponProcedure,
	/// show the hand model, fire its own trigger.
	/// </summary>
	public void Equip_R4M80HeavyMachineGun()
	{
		EquipSpecialWeaponProcedure();
		R4M80HeavyMachineGun.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_R4M80HeavyMachineGun);
	}

	public void Equip_Beralt12GaugeShotgun()
	{
		EquipSpecialWeaponProcedure();
		Beralt12GaugeShotgun.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_Beralt12GaugeShotgun);
	}

	public void Equip_GE07SubmachineGun()
	{
		EquipSpecialWeaponProcedure();
		GE07SubmachineGun.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_GE07SubmachineGun);
	}

	public void Equip_SawedOffShotgun()
	{
		EquipSpecialWeaponProcedure();
		SawedOffShotgun.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_SawedOffShotgun);
	}

	public void Equip_MA1AssaultRifle()
	{
		EquipSpecialWeaponProcedure();
		MA1AssaultRifle.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_MA1AssaultRifle);
	}

	public void Equip_MauberQuerubim()
	{
		EquipSpecialWeaponProcedure();
		MauberQuerubim.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_MauberQuerubim);
	}

	public void Equip_Model3WWIIRifle()
	{
		EquipSpecialWeaponProcedure();
		Model3WWIIRifle.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_Model3WWIIRifle);
	}

	public void Equip_FPStrikerAssaultRifle()
	{
		EquipSpecialWeaponProcedure();
		FPStrikerAssaultRifle.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_FPStrikerAssaultRifle);
	}

	public void Equip_UFPSubmachineGun()
	{
		EquipSpecialWeaponProcedure();
		UFPSubmachineGun.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_UFPSubmachineGun);
	}

	public void Equip_F20AssaultShotgun()
	{
		EquipSpecialWeaponProcedure();
		F20AssaultShotgun.SetActive(true);
		avatarAnimator.SetTrigger(AnimatorStrings.hash_t_Equip_F20AssaultShotgun);
	}

	/// <summary>
	/// Picks the outfit from the current stage: above 999 both kevlar methods give the same default
	/// look, at 999 or below the military kevlar mesh is used.
	/// </summary>
	public void EquipKevlar()
	{
		// E.g. stage 1000 takes the default branch, stage 999 the military one.
		if (InventoryController.instance.GetCurrentStage() > 999)
		{
			bodySkin.sharedMesh = joanDefault;
			// Default body uses materials 1 and 2 and the cloth uses material 0, so the arrays'
			// order must match the mesh's submeshes.
			bodySkin.materials = new Material[]{joanDefaultMaterials[1], joanDefaultMaterials[2]};
			clothSkin.sharedMaterial = joanDefaultMaterials[0];
		}
		else
		{
			bodySkin.sharedMesh = joanMilitaryKevlar;
			// Only the body material is set here; clothSkin keeps whatever material it already
			// had.
			bodySkin.materials = new Material[]{joanMilitaryMaterials[1]};
		}
	}

	/// <summary>
	/// Mirrors EquipKevlar; the stage above 999 branch is identical to it.
	/// </summary>
	public void UnequipKevlar()
	{
		if (InventoryController.instance.GetCurrentStage() > 999)
		{
			bodySkin.sharedMesh = joanDefault;
			bodySkin.materials = new Material[]{joanDefaultMaterials[1], joanDefaultMaterials[2]};
			clothSkin.sharedMaterial = joanDefaultMaterials[0];
		}
		else
		{
			// Swaps back to the plain military mesh and, unlike the kevlar branch, also sets the
			// cloth to military material 0.
			bodySkin.sharedMesh = joanMilitary;
			bodySkin.materials = new Material[]{joanMilitaryMaterials[1]};
			clothSkin.sharedMaterial = joanMilitaryMaterials[0];
		}
	}
}
