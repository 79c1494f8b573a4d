/*
 * Drives an automated player. In gameplay scenes it aims and fires at queued enemies, breakable
 * props, trash cans and boss parts, and reloads; in menu scenes it dismisses pop-ups, buys
 * upgrades or items, equips gear and starts the next mission; it also collects error logs and
 * posts mission reports to a webhook. SetArtificialIntelligenceActive is the entry point: it stops
 * earlier coroutines, stores the ability level in PlayerLevelController.artificialIntelligence and
 * branches on the active scene name. The ability enum value is used as the index into every
 * per-ability tuning list, so each list needs six entries in enum order. Shared fields such as
 * shootingEnemy, killingEnemyWithObj and reloadAttemptTemp coordinate the coroutines that run side
 * by side.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using System.Diagnostics;
using System.Reflection;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Text;

	/// <summary>
	/// Holds all automated-play state for the current scene; ContinueScreenRoutine reaches an
	/// instance of it again through MasterController.instance.SureShotIdleController.
	/// </summary>
	public class SureShotIdleController : MonoBehaviour
	{
		//AI Settings in Inspector
		[SerializeField] private bool idleMode;
		/// <summary>
		/// Cast to int, this selects the entry of every tuning list below: None is 0 and Perfect is
		/// 5. It is set by SetArtificialIntelligenceActive in gameplay scenes and forced to Perfect
		/// by the ShootEnemy* helpers.
		/// </summary>
		[SerializeField] private PlayerAbility playerAbility;
		/// <summary>
		/// DisarmOnly and HeadshotOnly fix the body part Shoot aims for; Normal lets Shoot pick at
		/// random, weighted by myShootModeProbability.
		/// </summary>
		[SerializeField] private ShootModes shootModes;
		/// <summary>
		/// Read by GetShootIsAllowed when the target is a hostage and by GetObjectNeedsEnemyAround;
		/// the ShootEnemy* helpers set it to Always.
		/// </summary>
		[SerializeField] private ShootHostages shootHostages;
		/// <summary>
		/// Order matters: values 0 to 5 index the tuning lists directly and are also stored as ints
		/// in PlayerLevelController.artificialIntelligence, where 0 (None) means the automated
		/// player counts as inactive.
		/// </summary>
		public enum PlayerAbility
		{ 
			None, 
			TinkyWinky, 
			Dipsy, 
			LaaLaa,
			Po,
			Perfect
		};
		/// <summary>
		/// Plain cast with no range check; an index outside 0 to 5 gives an enum value that would
		/// fall outside every tuning list.
		/// </summary>
		public PlayerAbility GetPlayerAbility(int newIndex)
        {
			return (PlayerAbility)newIndex;
        }
		public enum ShootModes
		{
			Normal,
			DisarmOnly,
			HeadshotOnly
		};
		/// <summary>
		/// Maybe shoots a hostage only when a random roll reaches hostageMaybeThresholds for the
		/// current ability.
		/// </summary>
		public enum ShootHostages
		{ 
			Maybe, 
			Never,
			Always
		};
		/// <summary>
		/// Scratch vector reused by SetTargetPosition to build targetPosition without allocating.
		/// </summary>
		private Vector2 v2Temp;
		/// <summary>
		/// This and the lists below start empty and are filled once by SetLists; each holds six
		/// entries indexed by (int)playerAbility.
		/// </summary>
		private List<float> hostageMaybeThresholds = new List<float>();
		private List<float> shootObjectsThresholds = new List<float>();
		/// <summary>
		/// Seconds UpdateReloadWhenFree waits between reload checks; lower abilities wait longer.
		/// </summary>
		private List<float> reloadFrequency = new List<float>();
		/// <summary>
		/// Added to a uniform roll in Shoot's Normal mode, shifting the pick from body shots toward
		/// headshots and disarms.
		/// </summary>
		private List<float> myShootModeProbability = new List<float>();
		private List<float> reloadProbability = new List<float>();
		/// <summary>
		/// Minimum and maximum seconds (x, y) before the first shot at an enemy.
		/// </summary>
		private List<Vector2> firstDelayShootEnemy = new List<Vector2>();
		/// <summary>
		/// Minimum and maximum seconds between successive shots and between polling steps.
		/// </summary>
		private List<Vector2> delayShootEnemyAgain = new List<Vector2>();
		/// <summary>
		/// Minimum and maximum horizontal offset in screen pixels added to each aim point outside
		/// the boss mission.
		/// </summary>
		private List<Vector2> targetShootMarginWidth = new List<Vector2>();

		private HumanParts humanParts;
		/// <summary>
		/// Body picks among several limbs at random in ShootEnemyDelayed; Head aims at the head and
		/// Disarm at the right hand.
		/// </summary>
		public enum HumanParts { Body, Head, Disarm };
		private CheckInternetConnection _checkInternetConnection;
		/// <summary>
		/// Creates the CheckInternetConnection component on this GameObject the first time it is
		/// read and reuses it afterwards.
		/// </summary>
		private CheckInternetConnection checkInternetConnection
		{
			get
			{
				if (_checkInternetConnection == null)
				{
					_checkInternetConnection = gameObject.AddComponent<CheckInternetConnection>();
				}
				return _checkInternetConnection;
			}
		}

		/// <summary>
		/// True while ShootEnemyDelayed is firing at a character; UpdateShootEnemies starts no new
		/// Shoot and ShootObjects does not raycast until it is false again.
		/// </summary>
		private bool shootingEnemy = false;
		private const bool shootTrashCans = true;
		private const bool shootBreakableObjects = true;
		private const float delayReload = 0.5f;
		/// <summary>
		/// World-space distance limit from the environment camera for shooting props in
		/// ShootObjects.
		/// </summary>
		private const float maxDistanceToShoot = 20.0f;
		/// <summary>
		/// Set by the callback of GetShootObjWhileEnemyAiming; ShootObjects waits for it before
		/// firing at a prop that needs an enemy nearby.
		/// </summary>
		private bool objIsAllowedToKillEnemyTemp = false;
		/// <summary>
		/// While true, Shoot returns at once, so enemy fire does not compete with a prop shot meant
		/// to kill the enemy.
		/// </summary>
		private bool killingEnemyWithObj = false;
		/// <summary>
		/// ShootObjects fires only when the raycast hits a collider whose name contains this
		/// fragment or "Intact".
		/// </summary>
		private const string garbage = "garbage";
		/// <summary>
		/// Name of the scene object whose children Populate scans for shootable props.
		/// </summary>
		private const string moveable = "Moveable";
		/// <summary>
		/// Set from the scene name; when true, SetTargetPosition applies no horizontal jitter.
		/// </summary>
		private bool bossMission;

		/// <summary>
		/// Shootable props gathered by Populate; ShootObjects removes entries once they are hit,
		/// and objectsCount mirrors the list size.
		/// </summary>
		private List<GameObject> objects = new List<GameObject>();
		private bool missionFoundTemp;
		private bool conditionMet;
		/// <summary>
		/// Loop index shared by the loops in ShootBossRoutine.
		/// </summary>
		private int k;
		private int objectsCount;
		/// <summary>
		/// Bit mask of the Default, Floor and MoveableObject layers used by the ShootObjects
		/// raycast.
		/// </summary>
		private int layermaskScenario;
		private int shootingTargetsCount;
		/// <summary>
		/// Index into the mission buttons panel, computed as (difficulty - 1) * 4 + (mission - 1).
		/// </summary>
		private int missionButtonIndex;
		private int currentAct;
		/// <summary>
		/// Last scene event seen by GetShootIsAllowed for a hostage; seeing the same event again
		/// blocks further hostage shots in it.
		/// </summary>
		private int lastEventTemp;
	
		private float distanceToShootTemp;
		private float targetAtWidth;
		private float targetAtHeight;
		private float shootModeProbability;
		/// <summary>
		/// Bonus added to the reload roll after each shot that did not reload, and reset to zero
		/// once a reload fires, so reloads become likelier the longer they are skipped.
		/// </summary>
		private float reloadAttemptTemp;

		private Vector2 targetPosition;
		private Vector3 targetPositionV3;
		private Vector3 objPositionTemp;
		private Camera cameraEnvironment;
		/// <summary>
		/// Latest ShootEnemyDelayed routine; SetArtificialIntelligenceActive stops it and clears
		/// shootingEnemy.
		/// </summary>
		private IEnumerator currentShootEnemyCoroutine;
		private StoreScreenshotHeaders storeScreenshotHeaders;

		/// <summary>
		/// Gameplay polling coroutines started by SetArtificialIntelligenceActive, kept so the next
		/// call can stop them.
		/// </summary>
		private List<IEnumerator> coroutinesRunning = new List<IEnumerator>();
		private GameObject moveableObjects;
		private GameObject cutsceneObjects;
		private Transform cameraEnvironmentTransform;
		/// <summary>
		/// Guards against starting a second Menu or MissionSelect routine while one runs;
		/// MenuInteractionRoutine clears it at its end.
		/// </summary>
		private bool _menuInteraction;
		private bool _menuLevelInteraction;	
		private int _currentAbilityTemp;

		public bool menuInteraction { get { return _menuInteraction; } }
		/// <summary>
		/// Exposes the level-select guard; StartMenuLevelInteraction sets it before starting its
		/// routine.
		/// </summary>
		public bool menuLevelInteraction { get { return _menuLevelInteraction; } }
		/// <summary>
		/// Ability level saved by ContinueScreenRoutine before it turns the automated player off,
		/// and used to turn it back on.
		/// </summary>
		public int currentAbilityTemp { get { return _currentAbilityTemp; } }

		/// <summary>
		/// Fills each tuning list only when it is empty, so calling it on every activation does not
		/// append duplicates. Entry order must match PlayerAbility: index 0 serves None, index 5
		/// Perfect. Example: TinkyWinky (1) uses a reload interval of 1.2 s, 0.5 to 0.8 s between
		/// shots and horizontal aim jitter of up to 30 pixels either side.
		/// </summary>
		private void SetLists()
		{
			if (hostageMaybeThresholds.Count <= 0)
			{
				hostageMaybeThresholds.Add(0f);
				hostageMaybeThresholds.Add(0.2f);
				hostageMaybeThresholds.Add(0.4f);
				hostageMaybeThresholds.Add(0.7f);
				hostageMaybeThresholds.Add(0.9f);
				hostageMaybeThresholds.Add(1f);
			}
			if (shootObjectsThresholds.Count <= 0)
			{
				shootObjectsThresholds.Add(0.0f);
				shootObjectsThresholds.Add(0.2f);
				shootObjectsThresholds.Add(0.4f);
				shootObjectsThresholds.Add(0.7f);
				shootObjectsThresholds.Add(0.9f);
				shootObjectsThresholds.Add(1.0f);
			}
			if (reloadFrequency.Count <= 0)
			{
				reloadFrequency.Add(0f);
				reloadFrequency.Add(1.2f);
				reloadFrequency.Add(1.0f);
				reloadFrequency.Add(0.8f);
				reloadFrequency.Add(0.5f);
				reloadFrequency.Add(0.25f);			
			}		
			if (myShootModeProbability.Count <= 0)
			{ 
				myShootModeProbability.Add(0);
				myShootModeProbability.Add(0);
				myShootModeProbability.Add(0.1f);
				myShootModeProbability.Add(0.3f);
				myShootModeProbability.Add(0.5f);
				myShootModeProbability.Add(0);
			}
			if (reloadProbability.Count <= 0)
			{
				reloadProbability.Add(0f);
				reloadProbability.Add(0.1f);
				reloadProbability.Add(0.4f);
				reloadProbability.Add(0.7f);
				reloadProbability.Add(0.9f);
				reloadProbability.Add(1f);
			}
			if (firstDelayShootEnemy.Count <= 0)
			{
				firstDelayShootEnemy.Add(new Vector2(0f, 0f));
				firstDelayShootEnemy.Add(new Vector2(1f, 1f));
				firstDelayShootEnemy.Add(new Vector2(1f, 1f));
				firstDelayShootEnemy.Add(new Vector2(1f, 1f));
				firstDelayShootEnemy.Add(new Vector2(1f, 1f));
				firstDelayShootEnemy.Add(new Vector2(1f, 1f));			
			}
			if (delayShootEnemyAgain.Count <= 0)
			{
				delayShootEnemyAgain.Add(new Vector2(0f, 0f));
				delayShootEnemyAgain.Add(new Vector2(0.5f, 0.8f));
				delayShootEnemyAgain.Add(new Vector2(0.5f, 0.7f));
				delayShootEnemyAgain.Add(new Vector2(0.5f, 0.6f));
				delayShootEnemyAgain.Add(new Vector2(0.5f, 0.5f));
				delayShootEnemyAgain.Add(new Vector2(0.5f, 0.5f));			
			}		
			if (targetShootMarginWidth.Count <= 0)
			{
				targetShootMarginWidth.Add(new Vector2(0, 0));
				targetShootMarginWidth.Add(new Vector2(-30, 30));
				targetShootMarginWidth.Add(new Vector2(-20, 20));
				targetShootMarginWidth.Add(new Vector2(-10, 10));
				targetShootMarginWidth.Add(new Vector2(-5, 5));
				// Perfect uses (1, 1), so Random.Range returns 1 and every aim point moves exactly
				// one pixel to the right.
				targetShootMarginWidth.Add(new Vector2(1, 1));
			}		
		}

		private void SetShotFX()
        {
		}

		#region Shoot
		/// <summary>
		/// Collects trash cans, intact breakables and explodable props under the "Moveable" object,
		/// then explodable props under "CutsceneObjects", appending them to objects. It appends
		/// without clearing, so callers empty the list first, as SetArtificialIntelligenceActive
		/// does. Both scene lookups are cached in fields and repeated only while they are still
		/// null.
		/// </summary>
		private void Populate()
		{
			// Trash cans
			if (moveableObjects == null)
			{
				moveableObjects = GameObject.Find(moveable);
			}
			if (moveableObjects != null)
			{				
				foreach (var variable in moveableObjects.GetComponentsInChildren<TrashCanCollectableBottom>())
				{
					objects.Add(variable.gameObject);
				}
				// Breakables
				foreach (var variable in moveableObjects.GetComponentsInChildren<BreakableObject_Intact>())
				{
					objects.Add(variable.gameObject);
				}
				// Barrels
				foreach (var variable in moveableObjects.GetComponentsInChildren<DraveZo.ExplodableProp>())
				{
					objects.Add(variable.gameObject);
				}
		
				// objectsCount bounds the loop in ShootObjects, so it is refreshed after each
				// batch of additions.
				objectsCount = objects.Count;
			}			

			if(cutsceneObjects == null)
            {
				cutsceneObjects = GameObject.Find("CutsceneObjects");
			}
			if (cutsceneObjects != null)
			{
				// Barrels
				foreach (var variable in cutsceneObjects.GetComponentsInChildren<DraveZo.ExplodableProp>())
				{
					objects.Add(variable.gameObject);
				}

				objectsCount = objects.Count;
			}
		}
		/// <summary>
		/// Polls the game's queues while idleMode is true and calls Shoot when an enemy is queued
		/// or a skip-queue enemy is active and no enemy shot is in progress. The one-second wait
		/// comes before the idleMode check, which lets SetArtificialIntelligenceActive start this
		/// routine before it sets idleMode in the same call.
		/// </summary>
		private IEnumerator UpdateShootEnemies()
		{
			yield return new WaitForSecondsRealtime(1f);

			while (idleMode)
			{
				if (MasterController.instance.GameController.GetShootQueueCount() > 0)
				{
					if (!shootingEnemy)
					{
						Shoot();
					}
				}
				else if (MasterController.instance.GameController.GetSkipQueueEnemiesActive > -1 && !shootingEnemy)
				{
					Shoot();
				}
				// The poll interval comes from delayShootEnemyAgain for the ability; for Dipsy (2)
				// it is 0.5 to 0.7 seconds.
				yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));
			}
		}
		/// <summary>
		/// Reloads in quiet moments: every reloadFrequency seconds, when neither queue has an
		/// enemy, it reloads with probability shootObjectsThresholds[ability], and a skipped reload
		/// raises reloadAttemptTemp by 0.05. The three-second wait precedes the idleMode check,
		/// like the other polling routines.
		/// </summary>
		private IEnumerator UpdateReloadWhenFree()
		{
			yield return new WaitForSecondsRealtime(3f);
			while (idleMode)
			{
				yield return new WaitForSecondsRealtime(reloadFrequency[(int)playerAbility]);
				if (MasterController.instance.GameController.GetShootQueueCount() <= 0 && MasterController.instance.GameController.GetSkipQueueEnemiesActive < 0)
				{
					// Example: LaaLaa (3) reloads when Random.value is at most 0.7, about seven
					// checks in ten; reloadAttemptTemp is not added to this roll.
					if (shootObjectsThresholds[(int)playerAbility] >= UnityEngine.Random.value)
					{
						reloadAttemptTemp = 0f;
						Reload();
					}
					else
                    {
                        this.reloadAttemptTemp = this.reloadAttemptTemp + 0.05f;
                    }
				}
			}
		}

	
		/// <summary>
		/// Walks the prop list and fires at each prop that passes a probability roll, lies in the
		/// viewport, is closer than maxDistanceToShoot and is the first thing a ray from the camera
		/// hits. Props that must wait for an enemy set killingEnemyWithObj, which keeps Shoot idle
		/// until the prop is handled. After each index it clears that flag, stops if idleMode is
		/// false and yields one frame, so at most one prop is handled per frame.
		/// </summary>
		private IEnumerator ShootObjects()
		{
			yield return new WaitForSecondsRealtime(2f);
			killingEnemyWithObj = false;

			while (idleMode)
			{
				for (int i = 0; i < objectsCount; i++)
				{
					// Props are skipped while GetBlockShooting reports an ended session, a dead
					// player, a running cutscene or a reload.
					if (!GetBlockShooting())
					{
						//Find object
						if (objects[i].GetComponent<BreakableObject_Intact>() != null)
						{
							// Breakables and trash cans supply their own world-space aim point
							// through GetPosition.
							objPositionTemp = objects[i].GetComponent<BreakableObject_Intact>().GetPosition();
						}
						else if (objects[i].GetComponent<TrashCanCollectableBottom>() != null)
						{
							objPositionTemp = objects[i].GetComponent<TrashCanCollectableBottom>().GetPosition();
						}

						// The probability roll and the viewport test both run before any raycast.
						if (CheckShootObjectsProbability() && GetTargetVisibleAtViewport(objPositionTemp))
						{
							Ray rayTemp = default(Ray);
							rayTemp.origin = cameraEnvironmentTransform.position;
							float rayDistance = Vector3.Distance(rayTemp.origin, objPositionTemp);
							if (rayDistance < maxDistanceToShoot)
							{
								// The direction is not normalised; Physics.Raycast takes the
								// length separately, here the exact camera-to-prop distance, so
								// colliders behind the prop are ignored.
								rayTemp.direction = (objPositionTemp - rayTemp.origin);
								// Gas canisters and props with a KillEnemyTrigger are held back
								// until an enemy is present, so the shot can take that enemy out.
								if (GetObjectNeedsEnemyAround(objects[i]))
								{
									killingEnemyWithObj = true;
									// The callback only ever raises the flag; the loop below keeps
									// this coroutine waiting until that happens.
									StartCoroutine(GetShootObjWhileEnemyAiming((isAllowed) =>
									{
										if (isAllowed)
										{
											objIsAllowedToKillEnemyTemp = true;
										}
										return;
									}));
									// Blocks this coroutine frame by frame until the helper's
									// callback fires; every remaining prop waits with it.
									while (!objIsAllowedToKillEnemyTemp)
									{
										yield return null;
									}                                
								}

								RaycastHit hitTemp;
								// Skipped while an enemy shot is in progress; layermaskScenario
								// limits the ray to scene geometry and moveable objects.
								if (!shootingEnemy && Physics.Raycast(rayTemp, out hitTemp, rayDistance, layermaskScenario))
								{
									// Fires only when the first collider hit is the prop itself;
									// if something else is in the way, the prop is left for a
									// later pass.
									if (hitTemp.transform.name.Contains("Intact") || hitTemp.transform.name.Contains(garbage))
									{
										// WorldToScreenPoint returns pixels; SetTargetPosition
										// stores a jittered copy for GetTargetPosition, while
										// ShootTowardObject receives the exact point.
										targetPositionV3 = cameraEnvironment.WorldToScreenPoint(objPositionTemp);						
										SetTargetPosition(targetPositionV3.x, targetPositionV3.y);

										MasterController.instance.ShotController.ShootTowardObject(targetPositionV3);
										yield return new WaitForSecondsRealtime(0.5f);
										// Example: Po (4) with reloadAttemptTemp at 0.02 reloads
										// when Random.value is at most 0.92; a skipped reload adds
										// only 0.01 here, against 0.05 in the enemy loops.
										if (shootObjectsThresholds[(int)playerAbility] + reloadAttemptTemp >= UnityEngine.Random.value)
										{
											reloadAttemptTemp = 0f;
											ReloadWeaponEmptyOnly();
										}
										else
                                        {
                                            this.reloadAttemptTemp = this.reloadAttemptTemp + 0.01f;
                                        }
										yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));

										// A destroyed GameObject compares equal to null in Unity,
										// so props already gone skip the removal check.
										if (objects[i] != null)
										{
											// A breakable counts as done when GetGotHit is true
											// and a trash can when GetIsEnabled is false; removing
											// it shrinks the list and objectsCount together.
											if ((objects[i].GetComponent<BreakableObject_Intact>() != null && objects[i].GetComponent<BreakableObject_Intact>().GetGotHit()) || (objects[i].GetComponent<TrashCanCollectableBottom>() != null && !objects[i].GetComponent<TrashCanCollectableBottom>().GetIsEnabled))
											{
												objects.RemoveAt(i);
												objectsCount = objects.Count;
											}
										}
									}
								}
							}
						}				
					}
					killingEnemyWithObj = false;
					if (!idleMode)
					{
						break;
					}
					yield return null;
				}
				killingEnemyWithObj = false;
				yield return null;
			}
		}
		/// <summary>
		/// True with probability shootObjectsThresholds[ability]: 0.2 for TinkyWinky and 1.0 for
		/// Perfect, which always passes because Random.value never exceeds 1 and the comparison is
		/// &gt;=.
		/// </summary>
		private bool CheckShootObjectsProbability()
		{
			if (shootObjectsThresholds[(int)playerAbility] >= UnityEngine.Random.value)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion

		#region PublicMethods
		/// <summary>
		/// Setting false ends the loops of UpdateShootEnemies, UpdateReloadWhenFree and
		/// ShootObjects at their next check; a ShootEnemyDelayed already running keeps going.
		/// </summary>
		public void SetIdleMode(bool newState)
		{
			idleMode = newState;
		}
		public bool GetIdleMode()
		{
			return idleMode;
		}

		/// <summary>
		/// Reads the global ability level rather than idleMode; any value above 0 (None) counts as
		/// active, so the reload helpers respond to that level alone.
		/// </summary>
		public bool GetArtificialIntelligenceActive()
        {
			if(PlayerLevelController.artificialIntelligence > 0)
            {
				return true;
            }
            else
            {
				return false;
            }
        }
		/// <summary>
		/// Picks a body part and starts ShootEnemyDelayed after a first delay drawn from
		/// firstDelayShootEnemy. It does nothing unless idle mode is on, the global level is above
		/// None and no prop shot is waiting to kill an enemy. Each call replaces
		/// currentShootEnemyCoroutine, so only the latest routine can be stopped through that
		/// field.
		/// </summary>
		public void Shoot()
		{
			if (!GetIdleMode() || !GetArtificialIntelligenceActive() || killingEnemyWithObj)
			{
				return;
			}

			switch (shootModes)
			{			
			case ShootModes.DisarmOnly:
				currentShootEnemyCoroutine = ShootEnemyDelayed(HumanParts.Disarm, UnityEngine.Random.Range(firstDelayShootEnemy[(int)playerAbility].x, firstDelayShootEnemy[(int)playerAbility].y));
				StartCoroutine(currentShootEnemyCoroutine);
				break;

			case ShootModes.HeadshotOnly:
				currentShootEnemyCoroutine = ShootEnemyDelayed(HumanParts.Head, UnityEngine.Random.Range(firstDelayShootEnemy[(int)playerAbility].x, firstDelayShootEnemy[(int)playerAbility].y));
				StartCoroutine(currentShootEnemyCoroutine);
				break;

			default:
				// Normal mode: a uniform roll plus the ability offset gives Body below 0.6, Head
				// from 0.6 up to 0.85 and Disarm above. With LaaLaa's 0.3 offset that is 30% body,
				// 25% head and 45% disarm; with offset 0 (None or Perfect) it is 60%, 25% and 15%.
				shootModeProbability = UnityEngine.Random.value + myShootModeProbability[(int)playerAbility];
				if (shootModeProbability < 0.6f)
				{
					currentShootEnemyCoroutine = ShootEnemyDelayed(HumanParts.Body, UnityEngine.Random.Range(firstDelayShootEnemy[(int)playerAbility].x, firstDelayShootEnemy[(int)playerAbility].y));
					StartCoroutine(currentShootEnemyCoroutine);
				}
				else if (shootModeProbability >= 0.6f && shootModeProbability < 0.85f)
				{
					currentShootEnemyCoroutine = ShootEnemyDelayed(HumanParts.Head, UnityEngine.Random.Range(firstDelayShootEnemy[(int)playerAbility].x, firstDelayShootEnemy[(int)playerAbility].y));
					StartCoroutine(currentShootEnemyCoroutine);
				}
				else
				{
					currentShootEnemyCoroutine = ShootEnemyDelayed(HumanParts.Disarm, UnityEngine.Random.Range(firstDelayShootEnemy[(int)playerAbility].x, firstDelayShootEnemy[(int)playerAbility].y));
					StartCoroutine(currentShootEnemyCoroutine);
				}
				break;
			}
		}
		/// <summary>
		/// After the delay it takes the shoot queue's active character, or else the active
		/// skip-queue enemy, waits until its body centre or head is in the viewport, then fires
		/// repeatedly while GetShootIsAllowed holds. shootingEnemy stays true for the whole firing
		/// loop. Each shot waits 0.5 s, may reload, then waits the ability's repeat delay; after
		/// more than three shots the target switches to Body.
		/// </summary>
		private IEnumerator ShootEnemyDelayed(HumanParts newHumanParts, float newDelay)
		{
			// Counts every shot fired, hit or not; the firing loop itself ends only when
			// GetShootIsAllowed fails, for example when the target dies.
			int missedShots = 0;
			yield return new WaitForSecondsRealtime(newDelay);

			// The shoot queue has priority; the skip queue is used only when the shoot queue is
			// empty or has no active character.
			if (MasterController.instance.GameController.GetShootQueueCount() > 0 && MasterController.instance.GameController.GetActiveCharacter() != null)
			{
				HumanController humanControllerTemp = MasterController.instance.GameController.GetActiveCharacter().GetComponent<HumanController>();
				// Waits while the character exists and neither its body centre nor its head is
				// inside the viewport; a destroyed character ends the wait.
				while (humanControllerTemp != null && (!GetTargetVisibleAtViewport(humanControllerTemp.GetBodyCenter().transform.position) && !GetTargetVisibleAtViewport(humanControllerTemp.GetHead().transform.position)))
				{
					yield return null;
				}


				if (humanControllerTemp != null)
				{
					shootingEnemy = true;
					while (GetShootIsAllowed(humanControllerTemp))
					{
						if (newHumanParts == HumanParts.Head)
						{
							DebugOnEditor.Log("Shooting at Head");
							targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetHead().transform.position);
							// The SetBlock calls tell the target which hit results to allow: a
							// head shot blocks disarming, a disarm shot blocks headshots, and a
							// body shot blocks both.
							humanControllerTemp.SetBlockDisarm(true);
							humanControllerTemp.SetBlockHeadShot(false);
						}
						else if (newHumanParts == HumanParts.Disarm)
						{
							DebugOnEditor.Log("Shooting to Disarm");
							targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetHandR().transform.position);
							humanControllerTemp.SetBlockDisarm(false);
							humanControllerTemp.SetBlockHeadShot(true);
						}
						else
						{
							// Random.Range with int arguments excludes the upper bound, so this
							// yields 0 to 5; 5 falls to the default branch and aims at the body
							// centre.
							switch (UnityEngine.Random.Range(0, 6))
							{
							case 0:
								DebugOnEditor.Log("Shooting at the ArmR");
								targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetArmR().transform.position);
								break;

							case 1:
								DebugOnEditor.Log("Shooting at the ArmL");
								targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetArmL().transform.position);
								break;

							case 2:
								DebugOnEditor.Log("Shooting at the ThighR");
								targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetThighR().transform.position);
								break;

							case 3:
								DebugOnEditor.Log("Shooting at the ThighL");
								targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetThighL().transform.position);
								break;

							case 4:
								DebugOnEditor.Log("Shooting at the Chest");
								targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetChest().transform.position);
								break;

							default:
								DebugOnEditor.Log("Shooting at the Body Center");
								targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetBodyCenter().transform.position);
								break;
							}
							humanControllerTemp.SetBlockDisarm(true);
							humanControllerTemp.SetBlockHeadShot(true);
						}
						SetTargetPosition(targetPositionV3.x, targetPositionV3.y);		

						MasterController.instance.ShotController.ShootTowardObject(targetPositionV3);
						yield return new WaitForSecondsRealtime(0.5f);
					
										
						// Example: Dipsy (2) after two shots without reloading has 0.4 + 0.1 =
						// 0.5, so it reloads when Random.value is at most 0.5.
						if (shootObjectsThresholds[(int)playerAbility] + reloadAttemptTemp >= UnityEngine.Random.value)
						{
							reloadAttemptTemp = 0f;
							ReloadWeaponEmptyOnly();
						}
						else
                        {
							this.reloadAttemptTemp = this.reloadAttemptTemp + 0.05f;
                        }
					
						yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));
					

						// Example: the fourth shot brings missedShots to 4, which exceeds 3, so
						// shot five onward aims at a random body part.
						missedShots++;

						if (missedShots > 3)
						{
							newHumanParts = HumanParts.Body;
							DebugOnEditor.Log("HumanParts.Body is the new target");
						}			
					}

					shootingEnemy = false;
				
				}
				else
				{
					// Reached when the character vanished while waiting for visibility: the screen
					// centre is stored as the target and a shot goes toward the screen point of
					// the world origin.
					SetTargetPosition(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
					MasterController.instance.ShotController.ShootTowardObject(cameraEnvironment.WorldToScreenPoint(Vector3.zero));
				}					
			}
			else
			{
				// GetSkipQueueEnemiesActive is used as an index into skipQueueEnemies whenever it
				// is above -1.
				if (MasterController.instance.GameController.GetSkipQueueEnemiesActive > -1)
				{
					HumanController humanControllerTemp = MasterController.instance.GameController.skipQueueEnemies[MasterController.instance.GameController.GetSkipQueueEnemiesActive];
					while (humanControllerTemp != null && (!GetTargetVisibleAtViewport(humanControllerTemp.GetBodyCenter().transform.position) && !GetTargetVisibleAtViewport(humanControllerTemp.GetHead().transform.position)))
					{
						yield return null;
					}
					if (humanControllerTemp != null)
					{
						shootingEnemy = true;
						while (GetShootIsAllowed(humanControllerTemp))
						{
							if (newHumanParts == HumanParts.Head)
							{
								targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetHead().transform.position);
								humanControllerTemp.SetBlockDisarm(true);
								humanControllerTemp.SetBlockHeadShot(false);
							}
							else if (newHumanParts == HumanParts.Disarm)
							{
								targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetHandR().transform.position);
								humanControllerTemp.SetBlockDisarm(false);
								humanControllerTemp.SetBlockHeadShot(true);
							}
							else
							{
								// Skip-queue enemies draw from eight aim points, head and right
								// hand included, instead of the six used for queued enemies; all
								// eight values 0 to 7 have a case.
								switch (UnityEngine.Random.Range(0, 8))
								{
								case 0:
									targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetArmR().transform.position);
									break;

								case 1:
									targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetArmL().transform.position);
									break;

								case 2:
									targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetThighR().transform.position);
									break;

								case 3:
									targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetThighL().transform.position);
									break;

								case 4:
									targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetChest().transform.position);
									break;

								case 5:
									targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetHead().transform.position);
									break;

								case 6:
									targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetHandR().transform.position);
									break;

								case 7:
									targetPositionV3 = cameraEnvironment.WorldToScreenPoint(humanControllerTemp.GetBodyCenter().transform.position);
									break;
								}
								humanControllerTemp.SetBlockDisarm(true);
								humanControllerTemp.SetBlockHeadShot(true);
							}

							SetTargetPosition(targetPositionV3.x, targetPositionV3.y);
							MasterController.instance.ShotController.ShootTowardObject(targetPositionV3);
							yield return new WaitForSecondsRealtime(0.5f);


							if (shootObjectsThresholds[(int)playerAbility] + reloadAttemptTemp >= UnityEngine.Random.value)
							{
								reloadAttemptTemp = 0f;
								ReloadWeaponEmptyOnly();
							}
							else
                            {
								this.reloadAttemptTemp = this.reloadAttemptTemp + 0.05f;
							}

							yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));
						

							missedShots++;

							if (missedShots > 3)
							{
								newHumanParts = HumanParts.Body;
								DebugOnEditor.Log("HumanParts.Body is the new target");
							}
						}

						shootingEnemy = false;
					
					}
					else
					{
						SetTargetPosition(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
						MasterController.instance.ShotController.ShootTowardObject(cameraEnvironment.WorldToScreenPoint(Vector3.zero));
					}
				}
			}

			yield return null;
		}
		/// <summary>
		/// Starts one aimed enemy routine on request and refuses outside idle mode. It sets the
		/// ability to Perfect and hostage handling to Always first, and both stay that way for
		/// later automated shots until changed.
		/// </summary>
		public void ShootEnemyChest(float newDelay)
		{

			if (!GetIdleMode())
			{
				DebugOnEditor.Log("Please turn on idle mode to use ShootEnemyChest()", gameObject);
				return;
			}
			playerAbility = PlayerAbility.Perfect;
			shootHostages = ShootHostages.Always;
			currentShootEnemyCoroutine = ShootEnemyDelayed(HumanParts.Body, newDelay);
			StartCoroutine(currentShootEnemyCoroutine);
		}
		/// <summary>
		/// Same as ShootEnemyChest but aims at the head.
		/// </summary>
		public void ShootEnemyHead(float newDelay)
		{
			if (!GetIdleMode())
			{
				DebugOnEditor.Log("Please turn on idle mode to use ShootEnemyHead()", gameObject);
				return;
			}
			playerAbility = PlayerAbility.Perfect;
			shootHostages = ShootHostages.Always;
			currentShootEnemyCoroutine = ShootEnemyDelayed(HumanParts.Head, newDelay);
			StartCoroutine(currentShootEnemyCoroutine);
		}
		/// <summary>
		/// Same as ShootEnemyChest but aims at the right hand to disarm.
		/// </summary>
		public void ShootEnemyDisarm(float newDelay)
		{
			if (!GetIdleMode())
			{
				DebugOnEditor.Log("Please turn on idle mode to use ShootEnemyDisarm()", gameObject);
				return;
			}
			playerAbility = PlayerAbility.Perfect;
			shootHostages = ShootHostages.Always;
			currentShootEnemyCoroutine = ShootEnemyDelayed(HumanParts.Disarm, newDelay);
			StartCoroutine(currentShootEnemyCoroutine);
		}
		/// <summary>
		/// Stores the screen point returned by GetTargetPosition; outside the boss mission x gets a
		/// random offset from targetShootMarginWidth. Example: TinkyWinky aiming at x = 500 stores
		/// an x between 470 and 530, and y is never shifted.
		/// </summary>
		private void SetTargetPosition(float newPositionX, float newPositionY)
		{			
			if (bossMission)
			{		
				v2Temp.x = newPositionX;
			}
            else
            {
				v2Temp.x = newPositionX + UnityEngine.Random.Range(targetShootMarginWidth[(int)playerAbility].x, targetShootMarginWidth[(int)playerAbility].y);
			}
			v2Temp.y = newPositionY;
			targetPosition = v2Temp;	
		}

		/// <summary>
		/// Latest aim point in screen pixels, including the horizontal jitter.
		/// </summary>
		public Vector2 GetTargetPosition()
		{
			return targetPosition;
		}

		/// <summary>
		/// True while the session has ended, the player is dead, a cutscene is rolling or a reload
		/// is in progress; ShootObjects and GetShootIsAllowed check it before firing.
		/// </summary>
		private bool GetBlockShooting()
		{
			if (MasterController.instance.GameController.GetPlaySessionEnded()
				|| MasterController.instance.GameController.GetPlayerIsDead()
				|| MasterController.instance.TimeController.CutsceneRolling()
				|| MasterController.instance.GameController.GetIsReloading())
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Decides each pass of the firing loop. Non-hostages are shot while alive. A hostage
		/// passes at most once per scene event: the first check records the event number and later
		/// checks in the same event return false. Then Never refuses, Maybe passes when a roll
		/// reaches hostageMaybeThresholds, and Always passes while the hostage lives.
		/// </summary>
		private bool GetShootIsAllowed(HumanController newHumanController)
		{
			if (GetBlockShooting())
			{
				return false;
			}

			if (newHumanController.humanType == HumanController.HumanType.Hostage)
			{
				if (lastEventTemp != MasterController.instance.TimeController.GetLastSceneEventCalled())
				{
					lastEventTemp = MasterController.instance.TimeController.GetLastSceneEventCalled();
				}
				else
				{
					return false;
				}

				switch (shootHostages)
				{
				case ShootHostages.Never:
					return false;
				case ShootHostages.Maybe:
					float shootVsMaybeTemp = UnityEngine.Random.value;
					// Example: for Po (4) the threshold is 0.9, so a hostage is shot only when
					// Random.value is at least 0.9, about one time in ten; for TinkyWinky (0.2) it
					// is about eight times in ten.
					if (shootVsMaybeTemp >= hostageMaybeThresholds[(int)playerAbility])
					{
						return (!newHumanController.GetHumanIsDead());
					}
					else
					{
						return false;
					}
				default:
					return (!newHumanController.GetHumanIsDead());
				}
			}
			else
			{
				return (!newHumanController.GetHumanIsDead());
			}
		}
		private bool GetTargetIsVisible(Vector3 targetPosition)
		{
			targetAtWidth = cameraEnvironment.WorldToScreenPoint(targetPosition).x;
			targetAtHeight = cameraEnvironment.WorldToScreenPoint(targetPosition).y;
			if (targetAtWidth > 0 && targetAtWidth < cameraEnvironment.pixelWidth && targetAtHeight > 0 && targetAtHeight < cameraEnvironment.pixelHeight)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Inside means strictly between 0 and 1 on both viewport axes, so points on the edge count
		/// as outside; only x and y are tested.
		/// </summary>
		private bool GetTargetVisibleAtViewport(Vector3 newTargetPosition)
		{
			Vector3 v3Temp = cameraEnvironment.WorldToViewportPoint(newTargetPosition);
			if (v3Temp.x > 0 && v3Temp.x < 1 && v3Temp.y > 0 && v3Temp.y < 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Waits until an enemy is queued or a skip-queue enemy is active; when both are present it
		/// also waits half of the current scene event's Enemy_TimeForShooting. It then reports true
		/// through the callback, which is the only value it ever passes.
		/// </summary>
		private IEnumerator GetShootObjWhileEnemyAiming(Action<bool> callback)
		{
			//Should wait for enemy to appear
			while (MasterController.instance.GameController.GetShootQueueCount() <= 0 && MasterController.instance.GameController.GetSkipQueueEnemiesActive < 0)
			{
				yield return null;
			}
			// Then shift shooting to environment
			if (MasterController.instance.GameController.GetShootQueueCount() > 0 && MasterController.instance.GameController.GetSkipQueueEnemiesActive > -1)
			{
				// Example: with Enemy_TimeForShooting of 4 seconds the prop shot is held back 2
				// seconds.
				yield return new WaitForSecondsRealtime(MasterController.instance.SceneEventsController.GetEvent(MasterController.instance.TimeController.GetLastSceneEventCalled()).Enemy_TimeForShooting / 2f);
			}
		
			callback(true);
		
			yield return null;
		}
		/// <summary>
		/// Only LaaLaa, Po and Perfect hold props back for enemies; lower abilities shoot them
		/// straight away. When hostages may be shot and the queue's active character is a hostage,
		/// it returns false so the prop is shot without waiting. Otherwise gas canisters and props
		/// with a KillEnemyTrigger in their children wait for an enemy.
		/// </summary>
		private bool GetObjectNeedsEnemyAround(GameObject targetObj)
		{
			if (playerAbility == PlayerAbility.LaaLaa || playerAbility == PlayerAbility.Po || playerAbility == PlayerAbility.Perfect)
			{
                if (shootHostages != ShootHostages.Never)
                {
					if(MasterController.instance.GameController.GetShootQueueCount() > 0)
                    {
						HumanController.HumanType humanTypeTemp = MasterController.instance.GameController.GetActiveCharacter().
							GetComponent<HumanController>().humanType;

						if(humanTypeTemp == HumanController.HumanType.Hostage)
                        {
							return false;
                        }
                    }
                }
				if (targetObj.GetComponent<GasCanister>())
				{
					DebugOnEditor.Log("[IDLE] Shooting gas canister");
					return true;
				}
				else if (targetObj.GetComponentInChildren<KillEnemyTrigger>())
				{
					DebugOnEditor.Log("[IDLE] Shooting object to kill enemy");
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Switches to the special weapon when it is not in use and its magazine has spare ammo,
		/// then presses reload only if the active weapon is a manual shotgun or the magazine in use
		/// has nothing loaded. A second reload press follows from FastLoader half a second later.
		/// </summary>
		private void ReloadWeaponEmptyOnly()
		{
			if (GetArtificialIntelligenceActive())
			{
				if (!MasterController.instance.ShotController.GetUsingSpecialWeapon() &&
					 MasterController.instance.SpecialMagazineController != null &&
					 MasterController.instance.SpecialMagazineController.ammoTotal > 0)
				{
					MasterController.instance.ShotController.ChangeWeaponButton();
				}

				if (GunsController.instance.GetWeapon(MasterController.instance.ShotController.GetActiveWeaponIndex()).weaponShootType == WeaponInventory.WeaponShootType.ShotgunManual
					|| (!MasterController.instance.ShotController.GetUsingSpecialWeapon() && MasterController.instance.MainMagazineController != null && MasterController.instance.MainMagazineController.ammoLoaded <= 0)
					|| (MasterController.instance.ShotController.GetUsingSpecialWeapon() && MasterController.instance.SpecialMagazineController != null && MasterController.instance.SpecialMagazineController.ammoLoaded <= 0))
				{
					MasterController.instance.ShotController.ReloadButtonAction();
					// Invoke finds FastLoader by its name, so renaming that method silently drops
					// the follow-up press.
					Invoke("FastLoader", 0.5f);
				}
			}
		}
		/// <summary>
		/// Presses reload now and again through FastLoader after 0.5 s, however much ammo is
		/// loaded.
		/// </summary>
		private void Reload()
		{
			if (GetArtificialIntelligenceActive())
			{
				MasterController.instance.ShotController.ReloadButtonAction();
				Invoke("FastLoader", 0.5f);
			}
		}
		private void FastLoader()
		{
			if (GetArtificialIntelligenceActive())
			{
				MasterController.instance.ShotController.ReloadButtonAction();
			}
		}

		private void BossInteractions()
		{
			StartCoroutine(ShootBossRoutine());
		}
		/// <summary>
		/// Targets boss threats in priority order on each pass: active rockets, then the right and
		/// left rocket launchers while rockets are shown, then from stage 2 the minigun, active
		/// mines and the mine launcher, and finally the body. Each continue restarts the pass, so
		/// while a launcher remains the later targets are not reached. Launcher, minigun,
		/// mine-launcher and body shots fire only when the boss body is in the viewport, but the
		/// wait after them happens either way.
		/// </summary>
		private IEnumerator ShootBossRoutine()
		{
			// Waits on the game controller's own block flag, not GetBlockShooting, before the
			// first pass.
			while (MasterController.instance.GameController.GetBlockShooting())
			{
				yield return new WaitForEndOfFrame();
			}

			while (MasterController.instance.BOSSController.GetNormalizedLife() > 0f)
			{
				ReloadWeaponEmptyOnly();

				// Active rockets are shot in pool order without a visibility check, with a repeat
				// delay after each one.
				for (k = 0; k < MasterController.instance.BOSSController.GetRocketPoolControllers.Length; k++)
				{
					if (MasterController.instance.BOSSController.GetRocketPoolControllers[k].GetRocketActive())
					{
						targetPositionV3 = cameraEnvironment.WorldToScreenPoint(MasterController.instance.BOSSController.GetRocketPoolControllers[k].transform.position);
						SetTargetPosition(targetPositionV3.x, targetPositionV3.y);
						MasterController.instance.ShotController.ShootTowardObject(targetPositionV3);
						yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));
					}
				}

				yield return new WaitForEndOfFrame();
				if (MasterController.instance.BOSSController.GetRocketsShown)
				{
					// Right launcher goes before left; the continue returns to the top of the
					// loop, so rockets are rechecked between launcher shots.
					if (!MasterController.instance.BOSSController.GetRightRocketLauncherDestroyed)
					{
						targetPositionV3 = cameraEnvironment.WorldToScreenPoint(MasterController.instance.BOSSController.GetRightRocketLauncherObject.position);
						if (GetTargetVisibleAtViewport(MasterController.instance.BOSSController.GetBossBody.position))
						{
							SetTargetPosition(targetPositionV3.x, targetPositionV3.y);
							MasterController.instance.ShotController.ShootTowardObject(targetPositionV3);
						}
						yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));
						continue;
					}
					if (!MasterController.instance.BOSSController.GetLeftRocketLauncherDestroyed)
					{
						targetPositionV3 = cameraEnvironment.WorldToScreenPoint(MasterController.instance.BOSSController.GetLeftRocketLauncherObject.position);
						if (GetTargetVisibleAtViewport(MasterController.instance.BOSSController.GetBossBody.position))
						{
							SetTargetPosition(targetPositionV3.x, targetPositionV3.y);
							MasterController.instance.ShotController.ShootTowardObject(targetPositionV3);
						}
						yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));
						continue;
					}
					yield return new WaitForEndOfFrame();
				}
				//Phase 2
				if (MasterController.instance.BOSSController.GetBossStage > 1)
				{
					// Phase 2 targets are tried only when the boss stage is above 1.
					if (MasterController.instance.BOSSController.GetMinigunShownAndWhole)
					{
						//Minigun
						targetPositionV3 = cameraEnvironment.WorldToScreenPoint(MasterController.instance.BOSSController.GetMinigunObject.position);
						if (GetTargetVisibleAtViewport(MasterController.instance.BOSSController.GetBossBody.position))
						{
							SetTargetPosition(targetPositionV3.x, targetPositionV3.y);
							MasterController.instance.ShotController.ShootTowardObject(targetPositionV3);
						}
						yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));						
					}
					yield return new WaitForEndOfFrame();
					for (k = 0; k < MasterController.instance.BOSSController.GetMinePoolControllersActive.Length; k++)
					{
						// Mines
						if (MasterController.instance.BOSSController.GetMinePoolControllersActive[k].GetMineActive())
						{
							targetPositionV3 = cameraEnvironment.WorldToScreenPoint(MasterController.instance.BOSSController.GetMinePoolControllersActive[k].GetPhysicsAndRenderTransform().position);
							SetTargetPosition(targetPositionV3.x, targetPositionV3.y);
							MasterController.instance.ShotController.ShootTowardObject(targetPositionV3);
							yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));
						}
					}

					yield return new WaitForEndOfFrame();
					if (MasterController.instance.BOSSController.GetMinesShown)
					{
						targetPositionV3 = cameraEnvironment.WorldToScreenPoint(MasterController.instance.BOSSController.GetMinesTransform.position);
						if (GetTargetVisibleAtViewport(MasterController.instance.BOSSController.GetBossBody.position))
						{
							SetTargetPosition(targetPositionV3.x, targetPositionV3.y);
							MasterController.instance.ShotController.ShootTowardObject(targetPositionV3);
						}
						yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));
						continue;
					}
					yield return new WaitForEndOfFrame();
				}
				// Boss Body
				targetPositionV3 = cameraEnvironment.WorldToScreenPoint(MasterController.instance.BOSSController.GetBossBody.position);
				// The body is reached only when no launcher forced a continue earlier in the pass.
				if (GetTargetVisibleAtViewport(MasterController.instance.BOSSController.GetBossBody.position))
				{
					SetTargetPosition(targetPositionV3.x, targetPositionV3.y);
					MasterController.instance.ShotController.ShootTowardObject(targetPositionV3);
				}
				yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(delayShootEnemyAgain[(int)playerAbility].x, delayShootEnemyAgain[(int)playerAbility].y));
			}
			yield return new WaitForEndOfFrame();
		}
		#endregion

		#region Cutscenes
		/// <summary>
		/// Looks up StoreScreenshotHeaders before starting the routine; if none is found the
		/// routine ends after its first wait.
		/// </summary>
		public void StartFlyByInteractions()
		{
			storeScreenshotHeaders = FindObjectOfType<StoreScreenshotHeaders>();
			StartCoroutine(FlyBySceneRoutine());
		}
		/// <summary>
		/// Waits five seconds, then polls once per second until the image mask fill reaches 0.71
		/// and presses proceed.
		/// </summary>
		private IEnumerator FlyBySceneRoutine()
		{
			yield return new WaitForSecondsRealtime(5f);
			if (storeScreenshotHeaders != null)
			{
				while (storeScreenshotHeaders.GetImageMaskFillAmount < 0.71f)
				{
					yield return new WaitForSecondsRealtime(1);
				}
				storeScreenshotHeaders.ButtonProceed();
			}

			yield return null;
		}
		#endregion
		#region Handlers

		/// <summary>
		/// Delegates to the base method, which stops every coroutine started on this component,
		/// including routines not listed in coroutinesRunning.
		/// </summary>
		public void StopAllCoroutines()
		{
			base.StopAllCoroutines();
		}
		/// <summary>
		/// Disabling the component also runs OnDisable, which unregisters the log callback.
		/// </summary>
		public void SetThisActive(bool newState)
		{
			enabled = newState;
		}

		public void SetPlayerAbility(PlayerAbility newPlayerAbility)
		{
			playerAbility = newPlayerAbility;
		}

		/// <summary>
		/// Context-menu entry that turns the automated player on with PlayerAbility.None.
		/// </summary>
		[ContextMenu("Turn On Artificial Intelligence")]
		public void SetArtificialIntelligenceActive()
		{
			SetArtificialIntelligenceActive(true);
		}
		public void SetArtificialIntelligenceActive(bool newState)
		{
			SetArtificialIntelligenceActive(newState, PlayerAbility.None);
		}
		/// <summary>
		/// Int overload used when the level was saved as an int, as ContinueScreenRoutine does;
		/// there is no range check.
		/// </summary>
		public void SetArtificialIntelligenceActive(bool newState, int newIndex)
		{
			SetArtificialIntelligenceActive(newState, (PlayerAbility)newIndex);
		}
		/// <summary>
		/// Every call starts by tearing down: it stops the current enemy routine and the tracked
		/// polling coroutines and empties the prop list. When newState is true it stores the
		/// ability as the global level and branches on the scene name, treating any scene other
		/// than the menus and fly-bys as gameplay. When false it resets the global level to None
		/// and stops FPS logging.
		/// </summary>
		public void SetArtificialIntelligenceActive(bool newState, PlayerAbility newPlayerAbility)
		{
			// None and Perfect leave the debug icon unchanged.
			if (newPlayerAbility != PlayerAbility.None && newPlayerAbility != PlayerAbility.Perfect)
			{
				DevDebugger.instance.AIControlChangeIcon((int)newPlayerAbility);
			}

			if (currentShootEnemyCoroutine != null)
			{
				StopCoroutine(currentShootEnemyCoroutine);
				// Cleared here because a stopped ShootEnemyDelayed never reaches its own reset,
				// and a stale true would keep UpdateShootEnemies from shooting.
				shootingEnemy = false;
			}
		
			for (int i = 0, s = coroutinesRunning.Count; i < s; i++)
			{
				StopCoroutine(coroutinesRunning[i]);
			}
			coroutinesRunning.Clear();
			objects.Clear();
			objectsCount = 0;

			// Start coroutine
			if (newState)
			{
				// Stored before branching because the menu routines check
				// PlayerLevelController.artificialIntelligence > 0 before they start.
				PlayerLevelController.artificialIntelligence = (int)newPlayerAbility;
				// Scene names choose the routine and must match exactly.
				switch (SceneManager.GetActiveScene().name)
				{
				case "Menu":
					StartMenuInteraction();
					break;

				case "MenuLevel":
					StartMenuLevelInteraction();
					break;

				case "MissionSelect":
					StartMissionSelectInteraction();
					break;

				case "Flyby_Beach":
				case "Flyby_Desert":
					StartFlyByInteractions();
					break;

				default:
					// Gameplay scenes need an object named "Camera Environment" with a Camera; all
					// aiming converts through it.
					cameraEnvironment = GameObject.Find("Camera Environment").GetComponent<Camera>();
					cameraEnvironmentTransform = cameraEnvironment.gameObject.transform;
					DevDebugger.instance.hudfps.SetBoolAndStartLogging();

					// Each term sets the bit of one named layer, for example Default is layer 0,
					// giving 1 << 0 = 1; OR combines the three bits into one mask.
					layermaskScenario = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Floor")) | (1 << LayerMask.NameToLayer("MoveableObject"));
					SetLists();
					// A scene name containing "C1_A6" marks the boss mission, which runs only the
					// boss routine and skips the polling coroutines and prop list.
					bossMission = SceneManager.GetActiveScene().name.Contains("C1_A6");
					if (bossMission)
					{
						BossInteractions();
					}
					else
					{
                    Populate();
                    	// Each routine is added to coroutinesRunning before it starts so the next
                    	// call can stop it; the last element is the one just added.
                    	coroutinesRunning.Add(UpdateShootEnemies());
					StartCoroutine(coroutinesRunning[coroutinesRunning.Count - 1]);

					coroutinesRunning.Add(UpdateReloadWhenFree());
					StartCoroutine(coroutinesRunning[coroutinesRunning.Count - 1]);

					// ShootObjects starts only when Populate found props; otherwise Populate is
					// called once more.
					if (objectsCount > 0)
					{
						coroutinesRunning.Add(ShootObjects());
						StartCoroutine(coroutinesRunning[coroutinesRunning.Count - 1]);
					}
					else
					{
						Populate();
					}
				}

					// Set after the coroutines start; their first step is a wait of one to three
					// seconds, so idleMode is already true when they first check it.
					idleMode = true;
					SetPlayerAbility(newPlayerAbility);
					SetShotFX();
					break;
				}
				DebugOnEditor.Log("[AI] Turning on " + newPlayerAbility + " [" + (int)newPlayerAbility + "], scene " + SceneManager.GetActiveScene().name);
			}
			else
			{
				DebugOnEditor.Log("[AI] Turning off");
				PlayerLevelController.artificialIntelligence = (int)PlayerAbility.None;
				DevDebugger.instance.hudfps.StopLogging();

			}
		}
		#endregion

		#region AI Interactions
		/// <summary>
		/// Starts MenuInteractionRoutine only in the Menu scene, with a level above None and no
		/// menu routine already running.
		/// </summary>
		public void StartMenuInteraction()
		{
			if (PlayerLevelController.artificialIntelligence > 0)
			{
				if (SceneManager.GetActiveScene().name == "Menu")
				{
					if (!menuInteraction)
					{
						_menuInteraction = true;
						StartCoroutine(MenuInteractionRoutine());
					}
				}
			}
		}
		/// <summary>
		/// Scripted pass over the main menu: clear pop-ups, accept a weapon purchase notice, wipe
		/// save data if the last mission has stars, maybe buy an item, then press play. Fixed
		/// real-time waits between steps give pop-ups and panels time to appear.
		/// </summary>
		private IEnumerator MenuInteractionRoutine()
		{
			yield return new WaitForSecondsRealtime(3f);

			// Loops while any of five pop-ups exists and is showing, asking MenuPopUpController to
			// handle them every two seconds.
			while ((MasterController.instance.MenuPopUpController.GetMenuXpPopUp() != null && MasterController.instance.MenuPopUpController.GetMenuXpPopUp().GetMyChildActive()) ||
				(MasterController.instance.MenuPopUpController.GetMenuDailyReward() != null && MasterController.instance.MenuPopUpController.GetMenuDailyReward().GetPopUpActive()) ||
				(MasterController.instance.MenuPopUpController.GetMenuPurchase() != null && MasterController.instance.MenuPopUpController.GetMenuPurchase().GetPopUpActive()) ||
				(MasterController.instance.MenuPopUpController.GetMenuRewardEquippablePopUp != null && MasterController.instance.MenuPopUpController.GetMenuRewardEquippablePopUp.GetPopUpActive()) ||
				(MasterController.instance.MenuPopUpController.GetMenuSpecialSalePopUp() != null && MasterController.instance.MenuPopUpController.GetMenuSpecialSalePopUp().GetPopUpActive()))
			{
				MasterController.instance.MenuPopUpController.AIPopUpsInteraction();
				yield return new WaitForSecondsRealtime(2f);
			}
			yield return new WaitForSecondsRealtime(1);

			if (MasterController.instance.MenuPopUpController.GetMenuWeaponBuyNotice() != null && MasterController.instance.MenuPopUpController.GetMenuWeaponBuyNotice().GetPopUpActive())
			{
				MasterController.instance.MenuPopUpController.GetMenuWeaponBuyNotice().ButtonAction();
				yield return new WaitForSecondsRealtime(1f);

				while (MasterController.instance.MenuUIController.GetMenuPurchaseConfirmationPopUp.GetPopUpActive)
				{
					yield return new WaitForSecondsRealtime(0.5f);
				}

				yield return new WaitForSecondsRealtime(1f);
				MasterController.instance.MenuUIController.GetMenuProductBoughtPanel.ActionButton(0);
				yield return new WaitForSecondsRealtime(0.2f);
				MasterController.instance.MenuUIController.GetMenuProductBoughtPanel.ActionButton(1);
				// Waits until the stats tab is selected before going on.
				while (!MasterController.instance.MenuUIController.GetTabStatsSelected)
				{
					yield return new WaitForSecondsRealtime(1f);
				}
			}


            // Stars on the last mission in the save list mean the campaign is done: the run is
            // logged, DevDebugger's aiControlActiveBeforeStartOver flag is set, and all data is
            // deleted.
            if (DraveZo.SavedDataController.instance.saveDataOnJson.missions[DraveZo.SavedDataController.instance.saveDataOnJson.missions.Count - 1].stars> 0)
            {
				LogFile_GameCompleted();

				DevDebugger.instance.aiControlActiveBeforeStartOver = true;
				yield return new WaitForSecondsRealtime(1f);
				MasterController.instance.DeleteAllData();
			}

            // About half the time it tries one item purchase.
            if (UnityEngine.Random.value > 0.5f)
			{ 
				// Int Random.Range excludes the upper bound, so the product index is 1 to 4.
				int _productIndex = UnityEngine.Random.Range(1, 5);
                // Normal currency is tried first; premium is used only when normal funds fall
                // short.
                if (InventoryController.instance.GetNormalCurrencyAmount() >= InventoryController.instance.GetItem(_productIndex).priceNormal)
                {
                    MasterController.instance.MenuUIController.TabItemsAction();
                    yield return new WaitForSecondsRealtime(0.2f);
                    MasterController.instance.MenuGameController.WeaponStoreActiveProduct(_productIndex, MenuGameController.ProductType.ItemType);
                    yield return new WaitForEndOfFrame();
                    MasterController.instance.MenuGameController.PurchaseNormalSettings();
                    yield return new WaitForSecondsRealtime(1f);
                    MasterController.instance.MenuPopUpController.GetMenuPurchase().ButtonBuy();
                    yield return new WaitForSecondsRealtime(1f);
                }
                else if (InventoryController.instance.GetPremiumCurrencyAmount() >= InventoryController.instance.GetItem(_productIndex).pricePremium)
                {
                    MasterController.instance.MenuUIController.TabItemsAction();
                    yield return new WaitForSecondsRealtime(0.2f);
                    MasterController.instance.MenuGameController.WeaponStoreActiveProduct(_productIndex, MenuGameController.ProductType.ItemType);
                    yield return new WaitForEndOfFrame();
                    MasterController.instance.MenuGameController.PurchasePremiumSettings();
                    yield return new WaitForSecondsRealtime(1f);
                    MasterController.instance.MenuPopUpController.GetMenuPurchase().ButtonBuy();
                    yield return new WaitForSecondsRealtime(1f);
                }
			}


            // Pressing play ends the pass, and the guard is cleared so a later call can start
            // another.
            MasterController.instance.MenuUIController.ButtonPlay(true);		
			_menuInteraction = false;
		}


		/// <summary>
		/// Same guards as StartMenuInteraction, for the MenuLevel scene and its own flag.
		/// </summary>
		public void StartMenuLevelInteraction()
		{
			if (PlayerLevelController.artificialIntelligence > 0)
			{
				if (SceneManager.GetActiveScene().name == "MenuLevel")
				{
					if (!menuLevelInteraction)
					{
						_menuLevelInteraction = true;
						StartMenuLevelAutoSelect();
					}
				}
			}
		}
		/// <summary>
		/// Disables every EventSystem so player input cannot interfere with the scripted clicks;
		/// the array is kept in eventSystems so MenuLevelInteractionRoutine can turn them back on
		/// at its end.
		/// </summary>
		public void StartMenuLevelAutoSelect()
		{
			eventSystems = FindObjectsOfType<EventSystem>();
			foreach (var item in eventSystems)
			{
				item.enabled = false;
			}
			StartCoroutine(MenuLevelInteractionRoutine());
		}
		/// <summary>
		/// Chooses an act, then scans acts downward for the first mission without stars, skipping
		/// the one recorded as stuck; if none is found it scans for any mission under three stars.
		/// Within an act the order is difficulty first (j from 1 to 3), then mission (k from 1 to
		/// 4). It then clicks the act's desk pointer, the chosen mission button and start.
		/// </summary>
		private IEnumerator MenuLevelInteractionRoutine()
		{
			DebugOnEditor.Log("[IDLE] 1) MenuLevelInteractionRoutine()");
			// Level 4 (Po) or a saved stage of 7 or more takes the progress branch: the act grows
			// by one for each act 1 to 5 whose mission 4 on difficulty 3 has stars, so two such
			// acts give act 3.
			if (PlayerLevelController.artificialIntelligence == 4 ||
				 PlayerPrefs.GetInt("PLR_currentStage", 0) >= 7)
			{
				currentAct = 1;
				for (int i = 1; i < 6; i++)
				{
					if (PlayerLevelController.instance.GetMissionsSave(i, 4, 3).stars > 0)
					{
						currentAct++;

					}
				}
				// When the mission stage for the chosen act has reached 12, it moves on to the
				// next act and its first scene.
				if (PlayerLevelController.instance.GetCurrentMissionStage(1, currentAct) >= 12)
				{
					currentAct++;
					PlayerLevelController.instance.SetCurrentScene(1, currentAct, 1, 1);
					missionButtonIndex = 0;
				}
			}
			else
			{
				// Other levels start from the saved stage; if total stars do not reach the act's
				// unlock cost, it drops back one act.
				currentAct = PlayerPrefs.GetInt("PLR_currentStage", 1);
				if (InventoryController.instance.GetPlayerTotalStars() >= PlayerLevelController.instance.GetActStats(currentAct).starsToUnlock)
				{
					PlayerLevelController.instance.SetCurrentScene(1, currentAct, 1, 1);
					missionButtonIndex = 0;
				}
				else
				{
					currentAct--;
				}
			}

			// Remembers the starting act so the fallback search begins from the same place.
			int currentActTemp = currentAct;
			while (!missionFoundTemp && currentAct > 0)
			{				
				for (int j = 1; j < 4; j++)
				{
					for (int k = 1; k < 5; k++)
					{
						if (PlayerLevelController.instance.GetMissionsSave(currentAct, k, j).stars == 0)
						{
							// Example: act 2, mission 3, difficulty 2 builds "C1_A2_M3_D2"; if
							// that equals missionAIGotStuck the mission is passed over and the
							// search continues.
							if (PlayerLevelController.missionAIGotStuck != "C1_A" + currentAct + "_M" + k + "_D" + j)
							{

								// The title key always names difficulty 1; the difficulty label is
								// translated separately and appended in brackets.
								string scenarioTempString = "titleNameC" + 1 + "_A" + currentAct;
								scenarioTempString += "_M" + k + "_D1";
								scenarioTempString = TextController.instance.TranslateAndChangeCase(scenarioTempString, TextController.ChangeCase.Upper) + " [";
								switch (j)
								{
								case 1:
									scenarioTempString += TextController.instance.TranslateAndChangeCase("titleNormal", TextController.ChangeCase.Upper) + "]";
									break;
								case 2:
									scenarioTempString += TextController.instance.TranslateAndChangeCase("titleHard", TextController.ChangeCase.Upper) + "]";
									break;
								case 3:
									scenarioTempString += TextController.instance.TranslateAndChangeCase("titleInsane", TextController.ChangeCase.Upper) + "]";
									break;
								};
								DebugOnEditor.Log("(without stars) Next scene: " + scenarioTempString);
								MasterController.instance.MenuLevelPlay.TurnOnNextMissionPanel(scenarioTempString);
								// Example: difficulty 2, mission 3 gives (2 - 1) * 4 + (3 - 1) =
								// 6, the seventh mission button.
								missionButtonIndex = ((j - 1) * 4) + (k - 1);
								PlayerLevelController.missionAIGotStuck = string.Empty;
								missionFoundTemp = true;
							}
							else
							{
								DebugOnEditor.Log("PlayerLevelController.missionAIGotStuck: " + PlayerLevelController.missionAIGotStuck);
								missionButtonIndex = 0;
							}							
						}
						if (missionFoundTemp)
						{
							break;
						}
					}
					if (missionFoundTemp)
					{
						break;
					}
				}
				if (missionFoundTemp)
				{
					break;
				}
				currentAct--;
				yield return new WaitForEndOfFrame();
			}
			if (!missionFoundTemp)
			{
				currentAct = currentActTemp;
				// This fallback loop runs only while the act is above 1, so act 1 is never chosen
				// by the under-three-stars search.
				while (!missionFoundTemp && currentAct > 1)
				{
					for (int j = 1; j < 4; j++)
					{
						for (int k = 1; k < 5; k++)
						{
							if (PlayerLevelController.instance.GetMissionsSave(currentAct, k, j).stars < 3)
							{
								string scenarioTempString = "titleNameC" + 1 + "_A" + currentAct;
								scenarioTempString += "_M" + k + "_D1";
								scenarioTempString = TextController.instance.TranslateAndChangeCase(scenarioTempString, TextController.ChangeCase.Upper) + " [";
								switch (j)
								{
								case 1:
									scenarioTempString += TextController.instance.TranslateAndChangeCase("titleNormal", TextController.ChangeCase.Upper) + "]";
									break;
								case 2:
									scenarioTempString += TextController.instance.TranslateAndChangeCase("titleHard", TextController.ChangeCase.Upper) + "]";
									break;
								case 3:
									scenarioTempString += TextController.instance.TranslateAndChangeCase("titleInsane", TextController.ChangeCase.Upper) + "]";
									break;
								};
								DebugOnEditor.Log("(Less than 3 stars) Next scene: " + scenarioTempString);
								MasterController.instance.MenuLevelPlay.TurnOnNextMissionPanel(scenarioTempString);
								missionButtonIndex = ((j - 1) * 4) + (k - 1);
								missionFoundTemp = true;
								PlayerLevelController.missionAIGotStuck = string.Empty;
							}
							if (missionFoundTemp)
							{
								break;
							}
						}
						if (missionFoundTemp)
						{
							break;
						}
					}
					if (missionFoundTemp)
					{
						break;
					}
					currentAct--;
					yield return new WaitForEndOfFrame();
				}
			}
			yield return new WaitForSecondsRealtime(1);
			DebugOnEditor.Log("[IDLE] 2) MenuLevelInteractionRoutine()");

				DebugOnEditor.Log("[IDLE] Current Mission Stage: " + PlayerLevelController.instance.GetCurrentMissionStage(1, currentAct));

			DebugOnEditor.Log("[IDLE] Pointer" + currentAct + "Action");
			// The act's desk pointer must be named "Pointer{act}Action"; when none exists the
			// clicks are skipped but input is still turned back on.
			GameObject deskPhotoTemp = GameObject.Find("Pointer" + currentAct + "Action");
			if (deskPhotoTemp != null)
			{
				DebugOnEditor.Log("[IDLE] clicking on photo " + deskPhotoTemp.name);
				LevelsPointer deskPhotoLevelsPointer = deskPhotoTemp.GetComponent<LevelsPointer>();
				// Waits frame by frame until the pointer reports active before clicking it.
				while (!deskPhotoLevelsPointer.GetPointerActive)
				{
					yield return new WaitForEndOfFrame();
				}

				deskPhotoLevelsPointer.Action2();


				yield return new WaitForSecondsRealtime(1);
				DebugOnEditor.Log("[IDLE] missionButtonIndex: " + missionButtonIndex);
				MasterController.instance.MenuLevelPlay.PanelFrontController.GetMissionButtons[missionButtonIndex].Action();
				yield return new WaitForSecondsRealtime(1);
				MasterController.instance.MenuLevelPlay.ButtonStartAction();
			}
			foreach (var item in eventSystems)
			{
				item.enabled = true;
			}
		}

		/// <summary>
		/// Checks the menu manager's own AI flag rather than PlayerLevelController, and shares
		/// _menuInteraction with the main menu routine.
		/// </summary>
		public void StartMissionSelectInteraction()
		{
			if (DraveZo.MenuManager.instance.GetArtificialIntelligenceActive())
			{
				if (SceneManager.GetActiveScene().name == "MissionSelect")
				{
					if (!menuInteraction)
					{
						_menuInteraction = true;
						StartCoroutine(MissionSelectInteraction());
					}
				}
			}
		}
		/// <summary>
		/// Scripted pass over mission select with input disabled: clear pop-ups, finish any
		/// weapon-bought panel, buy at most one weapon upgrade, maybe buy one item, move to the
		/// next mission, equip the newest main and special weapons and every available item, press
		/// play, then handle the token and weight pop-ups that can block starting.
		/// </summary>
		private IEnumerator MissionSelectInteraction()
		{
			eventSystems = FindObjectsOfType<EventSystem>();
			foreach (var item in eventSystems)
			{
				item.enabled = false;
			}

			yield return new WaitForSecondsRealtime(1f);
			while ((MasterController.instance.MenuDailyReward != null && MasterController.instance.MenuDailyReward.GetPopUpActive()) ||
					 (MasterController.instance.WeaponBuyNotification != null && MasterController.instance.WeaponBuyNotification.GetPopUpActive()) ||
					 (DraveZo.MenuManager.instance.ReceivedEquippablePopUp != null && DraveZo.MenuManager.instance.ReceivedEquippablePopUp.GetPopUpActive()) ||
					 (DraveZo.MenuManager.instance.ConfirmationPopUp != null && DraveZo.MenuManager.instance.ConfirmationPopUp.GetPopUpActive()))
			{
				MissionSelectPopUpsInteraction();
				DebugOnEditor.Log("[IDLE] Closing Pop-ups");
				yield return new WaitForSecondsRealtime(2f);
			}

			yield return new WaitForSecondsRealtime(1);
			if (DraveZo.MenuManager.instance.WeaponBoughtPanel != null && DraveZo.MenuManager.instance.WeaponBoughtPanel.GetPopUpActive())
			{
				DebugOnEditor.Log("[IDLE] Weapon bought animation.");
				yield return new WaitForSecondsRealtime(2);
				// Presses each padlock button in turn, 0.2 s apart, then waits for the panel to
				// close.
				for (int i = 0; i < DraveZo.MenuManager.instance.WeaponBoughtPanel.GetPadlocksLength(); i++)
				{
					DraveZo.MenuManager.instance.WeaponBoughtPanel.ActionButton(i);
					yield return new WaitForSecondsRealtime(0.2f);
				}
				while (DraveZo.MenuManager.instance.WeaponBoughtPanel.GetPopUpActive())
				{
					yield return new WaitForSecondsRealtime(1);
				}
				DebugOnEditor.Log("[IDLE] End of weapon bought animation.");

				yield return new WaitForSecondsRealtime(1);
			}

			for (int i = 0; i < DraveZo.MenuManager.instance.GetTotalWeaponsCount(); i++)
			{
				// A weapon qualifies when it is owned and its upgrade index is below the last one,
				// so index 2 of 4 upgrades can still go to 3; the break after a purchase limits
				// this to one upgrade.
				if (DraveZo.MenuManager.instance.GetWeaponBought(i) && DraveZo.MenuManager.instance.GetWeaponCurrentUpgradeIndex(i) < DraveZo.MenuManager.instance.GetWeaponTotalUpgrades(i) - 1)
				{
					if (DraveZo.MenuManager.instance.GetNormalCurrencyAmount() >= DraveZo.MenuManager.instance.GetWeaponCurrentUpgrade(i).priceNormal)
					{
						DebugOnEditor.Log("[IDLE] Buying upgrade with normal currency of weapon " + i.ToString());
						DraveZo.MenuManager.instance.OpenStoreWeapons();
						yield return new WaitForSecondsRealtime(0.2f);
						DraveZo.MenuManager.instance.SelectButton_Weapon(i);
						yield return new WaitForEndOfFrame();
						DraveZo.MenuManager.instance.BuyWeaponUpgradeNormalCurrency(i);
						yield return new WaitForSecondsRealtime(1f);
						DraveZo.MenuManager.instance.ConfirmationPopUp.ButtonYesAction();
						yield return new WaitForSecondsRealtime(1f);
						if (DraveZo.MenuManager.instance.ReceivedEquippablePopUp != null && DraveZo.MenuManager.instance.ReceivedEquippablePopUp.GetPopUpActive())
						{
							DraveZo.MenuManager.instance.ReceivedEquippablePopUp.ButtonConfirm();
						}
						yield return new WaitForSecondsRealtime(1f);
						break;
					}
					else if (DraveZo.MenuManager.instance.GetPremiumCurrencyAmount() >= DraveZo.MenuManager.instance.GetWeaponCurrentUpgrade(i).pricePremium)
					{
						DebugOnEditor.Log("[IDLE] Buying upgrade with premium currency of weapon " + i.ToString());
						DraveZo.MenuManager.instance.OpenStoreWeapons();
						yield return new WaitForSecondsRealtime(0.2f);
						DraveZo.MenuManager.instance.SelectButton_Weapon(i);
						yield return new WaitForEndOfFrame();
						DraveZo.MenuManager.instance.BuyWeaponUpgradePremiumCurrency(i);
						yield return new WaitForSecondsRealtime(1f);
						DraveZo.MenuManager.instance.ConfirmationPopUp.ButtonYesAction();
						yield return new WaitForSecondsRealtime(1f);
						if (DraveZo.MenuManager.instance.ReceivedEquippablePopUp != null && DraveZo.MenuManager.instance.ReceivedEquippablePopUp.GetPopUpActive())
						{
							DraveZo.MenuManager.instance.ReceivedEquippablePopUp.ButtonConfirm();
						}
						yield return new WaitForSecondsRealtime(1f);
						break;


					}
				}
			}

			if (UnityEngine.Random.value > 0.5f)
			{
				// Picks an index from 1 up to the item count minus one; index 0 is never chosen.
				int _productIndex = UnityEngine.Random.Range(1, DraveZo.MenuManager.instance.GetTotalItemsCount());

				DebugOnEditor.Log("[IDLE] Initiating routine to buy item " + InventoryController.instance.GetItem(_productIndex).name);
				if (DraveZo.MenuManager.instance.GetNormalCurrencyAmount() >= InventoryController.instance.GetItem(_productIndex).priceNormal)
				{
					DebugOnEditor.Log("[IDLE] Buying item with normal currency");
					DraveZo.MenuManager.instance.OpenStoreItems();
					yield return new WaitForSecondsRealtime(0.2f);
					DraveZo.MenuManager.instance.SelectButton_Item(_productIndex);
					yield return new WaitForEndOfFrame();
					DraveZo.MenuManager.instance.BuyItemNormalCurrency(_productIndex);
					yield return new WaitForSecondsRealtime(1f);
					DraveZo.MenuManager.instance.ConfirmationPopUp.ButtonYesAction();
					yield return new WaitForSecondsRealtime(1f);
					if (DraveZo.MenuManager.instance.ReceivedEquippablePopUp != null && DraveZo.MenuManager.instance.ReceivedEquippablePopUp.GetPopUpActive())
					{
						DraveZo.MenuManager.instance.ReceivedEquippablePopUp.ButtonConfirm();
					}
					yield return new WaitForSecondsRealtime(1f);
				}
				else if (DraveZo.MenuManager.instance.GetPremiumCurrencyAmount() >= InventoryController.instance.GetItem(_productIndex).pricePremium)
				{
					DebugOnEditor.Log("[IDLE] Buying item with premium currency");
					DraveZo.MenuManager.instance.OpenStoreItems();
					yield return new WaitForSecondsRealtime(0.2f);
					DraveZo.MenuManager.instance.SelectButton_Item(_productIndex);
					yield return new WaitForEndOfFrame();
					DraveZo.MenuManager.instance.BuyItemPremiumCurrency(_productIndex);
					yield return new WaitForSecondsRealtime(1f);
					DraveZo.MenuManager.instance.ConfirmationPopUp.ButtonYesAction();
					yield return new WaitForSecondsRealtime(1f);
					if (DraveZo.MenuManager.instance.ReceivedEquippablePopUp != null && DraveZo.MenuManager.instance.ReceivedEquippablePopUp.GetPopUpActive())
					{
						DraveZo.MenuManager.instance.ReceivedEquippablePopUp.ButtonConfirm();
					}
					yield return new WaitForSecondsRealtime(1f);
				}

			}

			DebugOnEditor.Log("[IDLE] Select next mission");
			DraveZo.MenuManager.instance.NexMissionEvent();

			yield return new WaitForSecondsRealtime(1f);
			if (!DraveZo.MenuManager.instance.GetMainWeaponLocked())
			{
				// The last entry of the bought list is equipped as the main weapon, so at least
				// one main weapon must be listed.
				int weaponIndexTemp = DraveZo.MenuManager.instance.GetListOfMainWeaponsBought()[DraveZo.MenuManager.instance.GetListOfMainWeaponsBought().Count - 1];
				DebugOnEditor.Log("[IDLE] Main Weapon Equipped: " + weaponIndexTemp);
				DraveZo.MenuManager.instance.SetMainWeapon(weaponIndexTemp);
				DraveZo.MenuManager.instance.RefreshEquipmentScreen();

			}
			yield return new WaitForSecondsRealtime(0.5f);
			if (!DraveZo.MenuManager.instance.GetSpecialWeaponLocked())
			{
				int buyListTemp = DraveZo.MenuManager.instance.GetListOfSpecialWeaponsBought().Count;

				if (buyListTemp > 0)
				{
					int weaponIndexTemp = DraveZo.MenuManager.instance.GetListOfSpecialWeaponsBought()[buyListTemp - 1];
					DebugOnEditor.Log("[IDLE] Special Weapon Equipped: " + weaponIndexTemp);
					DraveZo.MenuManager.instance.SetSpecialWeapon(weaponIndexTemp);
					DraveZo.MenuManager.instance.RefreshEquipmentScreen();
				}			
			}
			yield return new WaitForSecondsRealtime(1f);
			if (!DraveZo.MenuManager.instance.GetItemsLocked())
			{
				// Adds each owned item once per quantity bought, as long as the manager reports it
				// available.
				for (int i = 1; i < DraveZo.MenuManager.instance.GetTotalItemsCount(); i++)
				{
					for (int j = 0; j < DraveZo.MenuManager.instance.GetItemQuantityBought(i); j++)
					{
						if (DraveZo.MenuManager.instance.GetItemAvailability(DraveZo.MenuManager.instance.GetItems(i).key))
						{
							DebugOnEditor.Log("[IDLE] AddEquippedItemOnInventoryScreen: " + i.ToString());
							DraveZo.MenuManager.instance.AddEquippedItemOnInventoryScreen(i);
						}
					}
				}
			}

			DebugOnEditor.Log("[IDLE] Play");
			DraveZo.MenuManager.instance.PlayButton();

			yield return new WaitForSecondsRealtime(1f);
			// A tokens pop-up after play means starting was refused: premium currency buys tokens
			// when it covers GetTokensRecoveryCost, otherwise the ad button is used, and play is
			// pressed again either way.
			if (MasterController.instance.MenuLevelTokensPopUp != null && MasterController.instance.MenuLevelTokensPopUp.GetPopUpActive())
			{
				if (DraveZo.MenuManager.instance.GetPremiumCurrencyAmount() >= DraveZo.MenuManager.instance.GetTokensRecoveryCost())
				{
					DebugOnEditor.Log("[IDLE] Buying tokens");
					InventoryController.instance.PacksDatabaseHighlight("dKp64ERzxKVw", true);
					yield return new WaitForSecondsRealtime(1f);
					if (MasterController.instance.WeaponBuyNotification != null && MasterController.instance.WeaponBuyNotification.GetPopUpActive())
					{
						MasterController.instance.WeaponBuyNotification.BuyWeapon();
					}
					yield return new WaitForSecondsRealtime(1f);
					DebugOnEditor.Log("[IDLE] Play");
					DraveZo.MenuManager.instance.PlayButton();
				}
				else
				{
					DebugOnEditor.Log("[IDLE] Watching Ads for tokens");
					MasterController.instance.MenuLevelTokensPopUp.AdButtonTokenAction();
					// This wait uses scaled time, unlike the real-time waits around it.
					yield return new WaitForSeconds(1f);
					DebugOnEditor.Log("[IDLE] Play");
					DraveZo.MenuManager.instance.PlayButton();
				}
			}

			// Adjust weight		
			yield return new WaitForSecondsRealtime(1f);
			// The adjust-weight pop-up gets the manager's AdjustWeight, is closed, and play is
			// pressed once more.
			if (MasterController.instance.AdjustWeightPopUp != null && MasterController.instance.AdjustWeightPopUp.GetPopUpActive())
			{
				DebugOnEditor.Log("[IDLE] Ajusting Weight");
				DraveZo.MenuManager.instance.AdjustWeight();
				MasterController.instance.AdjustWeightPopUp.ClosePopUp();
				yield return new WaitForSecondsRealtime(1f);
				DebugOnEditor.Log("[IDLE] Play");
				DraveZo.MenuManager.instance.PlayButton();
			}
			yield return null;
		}
		/// <summary>
		/// Handles only the first active pop-up in priority order and returns; the caller's loop
		/// repeats every two seconds until none remain.
		/// </summary>
		private void MissionSelectPopUpsInteraction()
		{
			//New Daily Reward
			if (MasterController.instance.MenuDailyReward != null && MasterController.instance.MenuDailyReward.GetPopUpActive())
			{
				MasterController.instance.MenuDailyReward.SkipAction();
				return;
			}
			else if (MasterController.instance.WeaponBuyNotification != null && MasterController.instance.WeaponBuyNotification.GetPopUpActive())
			{
				MasterController.instance.WeaponBuyNotification.BuyWeapon();
				return;
			}
			else if (DraveZo.MenuManager.instance.ReceivedEquippablePopUp != null && DraveZo.MenuManager.instance.ReceivedEquippablePopUp.GetPopUpActive())
			{
				DraveZo.MenuManager.instance.ReceivedEquippablePopUp.ButtonConfirm();
				return;
			}
			else if (DraveZo.MenuManager.instance.ConfirmationPopUp != null && DraveZo.MenuManager.instance.ConfirmationPopUp.GetPopUpActive())
			{
				DraveZo.MenuManager.instance.ConfirmationPopUp.ButtonYesAction();
				return;
			}

		}

		public void ContinueScreenInteraction()
		{
			StartCoroutine(ContinueScreenRoutine());
		}
		/// <summary>
		/// Saves the level, turns the automated player off, presses the watch-video button after
		/// two seconds, waits while the game is paused, then turns it back on with the saved level.
		/// The level must be read first because SetArtificialIntelligenceActive(false) resets it to
		/// None.
		/// </summary>
		private IEnumerator ContinueScreenRoutine()
		{
			_currentAbilityTemp = PlayerLevelController.artificialIntelligence;
			SetArtificialIntelligenceActive(false);
			yield return new WaitForSecondsRealtime(2f);
			MasterController.instance.UIController.WatchVideoButtonAction();

			while (MasterController.instance.GameController.GetGamePaused())
			{
				yield return new WaitForSecondsRealtime(1f);
			}
			MasterController.instance.SureShotIdleController.SetArtificialIntelligenceActive(true, _currentAbilityTemp);		
		}
		#endregion

		#region Log File

		/// <summary>
		/// One shortcode per act, indexed by act number minus one in the reports; six acts are
		/// covered.
		/// </summary>
		private string[] actsEmoticons = new string[] { ":desert:", ":beach:", ":camping:", ":park:", ":speedboat:", ":helicopter:"};
		/// <summary>
		/// One captured error, exception or assert message with its stack trace.
		/// </summary>
		private struct Log
		{
			public string message;
			public string stackTrace;
			public LogType type;
		}
		private List<Log> logs = new List<Log>();
		private string log_starsQuantity = string.Empty;
		private string log_livesQuantity = string.Empty;
		private string log_timesDied = string.Empty;
		private EventSystem[] eventSystems;
		/// <summary>
		/// Running text of captured errors, reset when the component is enabled and extended by
		/// HandleLog; each report includes it as is.
		/// </summary>
		public string logsStringDiscord;
		public string logsString;

		/// <summary>
		/// Keys of up to three equipped items; an empty key makes the reports use the database's
		/// empty item.
		/// </summary>
		public string log_item0_key = string.Empty;
		public string log_item1_key = string.Empty;
		public string log_item2_key = string.Empty;

		const string splitPattern = "-------------------------";
		/// <summary>
		/// Webhook endpoint passed to Webhook.Discord for every report.
		/// </summary>
		const string discordServer = "https://discordapp.com/api/webhooks/YOUR_WEBHOOK_ID/YOUR_WEBHOOK_TOKEN/slack";
		
		bool hasInternetConnection;
		StringBuilder stBuilder;
		string webhookOptions;
		/// <summary>
		/// Resets both log texts and registers HandleLog for Unity log messages; OnDisable
		/// unregisters by passing null.
		/// </summary>
		private void OnEnable()
		{
			logsString = "-- CONSOLE --";
			logsStringDiscord = logsString;
			Application.RegisterLogCallback(HandleLog);
		}
		private void OnDisable()
		{
			Application.RegisterLogCallback(null);
		}
		/// <summary>
		/// Keeps only errors, exceptions and asserts, storing each in logs and adding one line to
		/// each text; warnings and plain messages are dropped.
		/// </summary>
		public void HandleLog(string message, string stackTrace, LogType type)
		{
			if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
			{
				logs.Add(new Log
				{
					message = message,
					stackTrace = stackTrace,
					type = type,
				});
				logsString += string.Format("\n\t- {0}", message);
				logsStringDiscord += string.Format("\n\t:no_entry: {0}", message);
			}
		}
		/// <summary>
		/// Checks connectivity, then builds a report with device data, mission, timer, FPS, score,
		/// lives, stars, hostages, props, weapons, items, deaths, currencies and captured errors,
		/// and posts it. Without a connection nothing is sent.
		/// </summary>
		private IEnumerator PostOnDiscord_MissionComplete(string newSpecialWeapon, string newItem0, string newItem1, string newItem2)
		{
			hasInternetConnection = false;
			yield return null;

			// Reachability is tested first; only then does the data check run, and
			// hasInternetConnection stays false if that check never reports true.
			if (checkInternetConnection.TestInternetReachability())
			{
				checkInternetConnection.StartCoroutine(checkInternetConnection.LoadInternetData(test =>
				{
					hasInternetConnection = test;
				}));
				while (!checkInternetConnection.GetCheckIsDone())
				{
					yield return null;
				}
			}

			if (hasInternetConnection)
			{
				log_starsQuantity = string.Empty;
				// One emoji per star; zero stars leaves the string empty, and it is replaced by a
				// plain count so the line is never blank.
				for (int i = 0; i < MasterController.instance.GameController.getStarsAmount(); i++)
				{
					log_starsQuantity += ":star: ";
				}
				if (log_starsQuantity == string.Empty)
				{
					log_starsQuantity = "Stars: `0`";
				}

				log_livesQuantity = string.Empty;
				for (int i = 0; i < MasterController.instance.GameController.GetLives(); i++)
				{
					log_livesQuantity += ":heart: ";
				}
				if (log_livesQuantity == string.Empty)
				{
					log_livesQuantity = "Lives: `0`";
				}

				log_timesDied = string.Empty;
				for (int i = 0; i < PlayerLevelController.howManyTimesAIDied; i++)
				{
					log_timesDied += ":skull_crossbones: ";
				}
				if (log_timesDied == string.Empty)
				{
					log_timesDied = "Times Died: `0`";
				}

				stBuilder = new StringBuilder();

				stBuilder.Append("\n--------------------------------------------------");
				stBuilder.Append("\n:white_check_mark: -- MISSION COMPLETE -- :white_check_mark:");
				stBuilder.Append("\n" + System.DateTime.Now.ToString("R"));
				stBuilder.Append(string.Format("\nRunning on device model [`{0}`], name [`{1}`], type [`{2}`], OS [`{3}`]",
					 SystemInfo.deviceModel, SystemInfo.deviceName, SystemInfo.deviceType, Application.platform));
				stBuilder.Append(string.Format("\nGraphics: vendor [`{0}`], name [`{1}`], type [`{2}`], memory [`{3}`]",
					 SystemInfo.graphicsDeviceVendor, SystemInfo.graphicsDeviceName, SystemInfo.graphicsDeviceType, SystemInfo.graphicsMemorySize));
				stBuilder.Append(string.Format("\nProcessor: count [`{0}`], frequency [`{1}`], type [`{2}`]", SystemInfo.processorCount, SystemInfo.processorFrequency, SystemInfo.processorType));
				stBuilder.Append(string.Format("\nMemory: size [`{0}`]", SystemInfo.systemMemorySize));

				stBuilder.Append("\n" + splitPattern + "\n");

				stBuilder.Append("\n" + splitPattern);
				// Act 1 maps to actsEmoticons[0]; an act of 0 or above 6 falls outside the array.
				stBuilder.Append(string.Format("\n{0} `{1} - {2}`", actsEmoticons[PlayerLevelController.instance.GetCurrentAct() - 1], PlayerLevelController.instance.GetCurrentScene(), PlayerLevelController.instance.GetCurrentSceneTranslated(1, PlayerLevelController.instance.GetCurrentAct(), PlayerLevelController.instance.GetCurrentMission(), 
					TextController.ChangeCase.Upper)));
				stBuilder.Append(string.Format("\n\t- :clock8: `{0}`", DevDebugger.instance.GetTimerTextValue));
				stBuilder.Append(string.Format("\n\t- FPS: min[`{0}`] avg[`{1}`] max[`{2}`]",
					 DevDebugger.instance.hudfps.fpsLogValues.x.ToString("F2"), DevDebugger.instance.hudfps.fpsLogValues.y.ToString("F2"), DevDebugger.instance.hudfps.fpsLogValues.z.ToString("F2")));
				stBuilder.Append(string.Format("\n\t- Score: `{0}`", MasterController.instance.GameController.GetScore().ToString()));				
				stBuilder.Append("\n\t- " + log_livesQuantity);
				stBuilder.Append("\n\t- " + log_starsQuantity);
				stBuilder.Append(string.Format("\n\t- Hostages: `{0}/{1}`",
					MasterController.instance.GameController.GetCivillians().ToString(), MasterController.instance.HostagePooler.pooledAmount.ToString()));
				// objectsCount is the prop list size at this moment, which shrinks as hit props
				// are removed.
				stBuilder.Append(string.Format("\n\t- Objects: `{0}/{1}`",
					 MasterController.instance.GameController.GetBrokenObjects().ToString(), objectsCount.ToString()));
				stBuilder.Append(string.Format("\n\t- Main Weapon: `{0}`", GunsController.instance.GetWeapon(MasterController.instance.AvailableWeapons.GetMainWeaponIndex()).Name));
				stBuilder.Append(string.Format("\n\t- SpecialWeapon: `{0}`", newSpecialWeapon));
				stBuilder.Append(string.Format("\n\t- Item[0]: `{0}` \n\t- Item[1]: `{1}` \n\t- Item[2]: `{2}`", newItem0, newItem1, newItem2));
				stBuilder.Append("\n\t- " + log_timesDied);
				stBuilder.Append(string.Format("\n\t- :moneybag: `{0}`\n\t- :gem:`{1}`\n\t- Tokens: `{2}`",
					InventoryController.instance.GetNormalCurrencyAmount().ToString(), InventoryController.instance.GetPremiumCurrencyAmount().ToString(), InventoryController.instance.GetTokensQuantity().ToString()));
				stBuilder.Append("\n" + splitPattern + "\n");

				stBuilder.Append("\n" + logsStringDiscord + "\n");
				stBuilder.Append("--------------------------------------------------");
				// The sender name is chosen from the ability level by GetWebhookOptions.
				Webhook.Discord DiscordMessagerCompleteMission = new Webhook.Discord(discordServer, GetWebhookOptions((int)playerAbility));

				StartCoroutine(DiscordMessagerCompleteMission.Post(stBuilder.ToString()));
			}

		}
		/// <summary>
		/// Same connectivity check and layout as the completion report, but it shows progress
		/// instead of score, lives, stars and currencies.
		/// </summary>
		private IEnumerator PostOnDiscord_MissionFailed(string newSpecialWeapon, string newItem0, string newItem1, string newItem2)
		{
			hasInternetConnection = false;
			yield return null;

			if (checkInternetConnection.TestInternetReachability())
			{
				checkInternetConnection.StartCoroutine(checkInternetConnection.LoadInternetData(test =>
				{
					hasInternetConnection = test;
				}));
				while (!checkInternetConnection.GetCheckIsDone())
				{
					yield return null;
				}
			}

			if (hasInternetConnection)
			{
				log_timesDied = string.Empty;
				for (int i = 0; i < PlayerLevelController.howManyTimesAIDied; i++)
				{
					log_timesDied += ":skull_crossbones: ";
				}
				if (log_timesDied == string.Empty)
				{
					log_timesDied = "Times Died: `0`";
				}

				stBuilder = new StringBuilder();

				stBuilder.Append("\n--------------------------------------------------");
				stBuilder.Append("\n:anger: -- MISSION FAILED -- :anger:");
				stBuilder.Append("\n" + System.DateTime.Now.ToString("R"));
				stBuilder.Append(string.Format("\nRunning on device model [`{0}`], name [`{1}`], type [`{2}`], OS [`{3}`]",
					 SystemInfo.deviceModel, SystemInfo.deviceName, SystemInfo.deviceType, Application.platform));
				stBuilder.Append(string.Format("\nGraphics: vendor [`{0}`], name [`{1}`], type [`{2}`], memory [`{3}`]",
					 SystemInfo.graphicsDeviceVendor, SystemInfo.graphicsDeviceName, SystemInfo.graphicsDeviceType, SystemInfo.graphicsMemorySize));
				stBuilder.Append(string.Format("\nProcessor: count [`{0}`], frequency [`{1}`], type [`{2}`]", SystemInfo.processorCount, SystemInfo.processorFrequency, SystemInfo.processorType));
				stBuilder.Append(string.Format("\nMemory: size [`{0}`]", SystemInfo.systemMemorySize));

				stBuilder.Append("\n" + splitPattern + "\n");

				stBuilder.Append("\n" + splitPattern);
				stBuilder.Append(string.Format("\n{0} `{1} - {2}`", actsEmoticons[PlayerLevelController.instance.GetCurrentAct() - 1], PlayerLevelController.instance.GetCurrentScene(), PlayerLevelController.instance.GetCurrentSceneTranslated(1, PlayerLevelController.instance.GetCurrentAct(), PlayerLevelController.instance.GetCurrentMission(), TextController.ChangeCase.Upper)));
				stBuilder.Append(string.Format("\n\t- :clock8: `{0}`", DevDebugger.instance.GetTimerTextValue));
				stBuilder.Append(string.Format("\n\t- FPS: min[`{0}`] avg[`{1}`] max[`{2}`]",
					 DevDebugger.instance.hudfps.fpsLogValues.x.ToString("F2"), DevDebugger.instance.hudfps.fpsLogValues.y.ToString("F2"), DevDebugger.instance.hudfps.fpsLogValues.z.ToString("F2")));
				// Progress is a 0 to 1 fraction shown as a percentage, so 0.4567 prints as 45.67%.
				stBuilder.Append(string.Format("\n\t- Progress: `{0}%`", (MasterController.instance.PlayerProgressBarController.getPlayerProgressPercentage * 100).ToString("F2")));
				stBuilder.Append(string.Format("\n\t- Hostages: `{0}/{1}`",
					MasterController.instance.GameController.GetCivillians().ToString(), MasterController.instance.HostagePooler.pooledAmount.ToString()));
				stBuilder.Append(string.Format("\n\t- Objects: `{0}/{1}`",
					 MasterController.instance.GameController.GetBrokenObjects().ToString(), objectsCount.ToString()));
				stBuilder.Append(string.Format("\n\t- Main Weapon: `{0}`", GunsController.instance.GetWeapon(MasterController.instance.AvailableWeapons.GetMainWeaponIndex()).Name));
				stBuilder.Append(string.Format("\n\t- SpecialWeapon: `{0}`", newSpecialWeapon));
				stBuilder.Append(string.Format("\n\t- Item[0]: `{0}` \n\t- Item[1]: `{1}` \n\t- Item[2]: `{2}`", newItem0, newItem1, newItem2));
				stBuilder.Append("\n\t- " + log_timesDied);
				stBuilder.Append("\n" + splitPattern + "\n");

				stBuilder.Append("\n" + logsStringDiscord + "\n");
				stBuilder.Append("--------------------------------------------------");
				Webhook.Discord DiscordMessagerCompleteMission = new Webhook.Discord(discordServer, GetWebhookOptions((int)playerAbility));

				StartCoroutine(DiscordMessagerCompleteMission.Post(stBuilder.ToString()));
			}
		}

		/// <summary>
		/// Returns a small JSON body setting the sender username for levels 1 to 4. Other values,
		/// such as None (0) or Perfect (5), return the value left by the previous call, which is
		/// null before any match.
		/// </summary>
		private string GetWebhookOptions(int newPlayerAbility)
		{
			switch (newPlayerAbility)
			{
			case 1:
					webhookOptions = "{\r\n    \t\t\t\t\t\t\"username\":\"[IA] Tinky-Winky\"\r\n\t\t\t\t\t}";
					break;
			case 2:
					webhookOptions = "{\r\n    \t\t\t\t\t\t\"username\":\"[IA] Dipsy\"\r\n\t\t\t\t\t}";
					break;
			case 3:
					webhookOptions = "{\r\n    \t\t\t\t\t\t\"username\":\"[IA] Laa-laa\"\r\n\t\t\t\t\t}";
					break;
			case 4:
					webhookOptions = "{\r\n    \t\t\t\t\t\t\"username\":\"[IA] Poo\"\r\n\t\t\t\t\t}";
					break;
			}
			return webhookOptions;
		}
		/// <summary>
		/// Resolves the item and special weapon names now, then starts the report coroutine; the
		/// special weapon is named only when more than one weapon is in play, otherwise "NONE".
		/// </summary>
		public void LogFile_MissionComplete()
		{
			string newItem0 = log_item0_key != string.Empty ? InventoryController.instance.GetItem(log_item0_key).name : InventoryController.instance.ItemsDatabase.GetEmptyItem().name;
			string newItem1 = log_item1_key != string.Empty ? InventoryController.instance.GetItem(log_item1_key).name : InventoryController.instance.ItemsDatabase.GetEmptyItem().name;
			string newItem2 = log_item2_key != string.Empty ? InventoryController.instance.GetItem(log_item2_key).name : InventoryController.instance.ItemsDatabase.GetEmptyItem().name;
			string newSpecialWeapon = MasterController.instance.AvailableWeapons.GetWeaponsInGame() > 1 ? GunsController.instance.GetWeapon(MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex()).Name : "NONE";

			StartCoroutine(PostOnDiscord_MissionComplete(newSpecialWeapon, newItem0, newItem1, newItem2));
		}
		/// <summary>
		/// Same name resolution as LogFile_MissionComplete, feeding the failure report.
		/// </summary>
		public void LogFile_MissionFailed()
		{
			string newItem0 = string.Empty;
			newItem0 = log_item0_key != string.Empty ? InventoryController.instance.GetItem(log_item0_key).name : InventoryController.instance.ItemsDatabase.GetEmptyItem().name;
			string newItem1 = string.Empty;
			newItem1 = log_item1_key != string.Empty ? InventoryController.instance.GetItem(log_item1_key).name : InventoryController.instance.ItemsDatabase.GetEmptyItem().name;
			string newItem2 = string.Empty;
			newItem2 = log_item2_key != string.Empty ? InventoryController.instance.GetItem(log_item2_key).name : InventoryController.instance.ItemsDatabase.GetEmptyItem().name;
			string newSpecialWeapon = MasterController.instance.AvailableWeapons.GetWeaponsInGame() > 1 ? GunsController.instance.GetWeapon(MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex()).Name : "NONE";

			StartCoroutine(PostOnDiscord_MissionFailed(newSpecialWeapon, newItem0, newItem1, newItem2));
		}

		/// <summary>
		/// Resets the death counter that the reports print as skull emoji.
		/// </summary>
		public void LogFile_AIWiser()
		{
			string LogTemp = string.Format("\n{0}: " +
									"\n{1} died {2} times. " +
									"\nGetting AI to the next level: {3}",
									PlayerLevelController.instance.GetCurrentScene(),
									 (PlayerAbility)(PlayerLevelController.artificialIntelligence - 1), PlayerLevelController.howManyTimesAIDied.ToString(), playerAbility.ToString());
			PlayerLevelController.howManyTimesAIDied = 0;
		}
		/// <summary>
		/// Resets the same death counter as LogFile_AIWiser.
		/// </summary>
		public void LogFile_AIGotStuck()
		{
			string LogTemp = string.Format("\n{0}: " +
				"\n{1} died {2} times. " +
				"\nComing back to menu and choosing an easier level.",
					PlayerLevelController.instance.GetCurrentScene(),
					 (PlayerAbility)PlayerLevelController.artificialIntelligence, PlayerLevelController.howManyTimesAIDied.ToString());
			PlayerLevelController.howManyTimesAIDied = 0;
		}
		public void LogFile_GameCompleted()
		{
			string LogTemp = string.Format("\n-- Game Completed! Starting over now. --");
		}

		public void ClearLogFile()
		{
		}
		public void ShowLogFile()
		{
		}
		#endregion
	}
