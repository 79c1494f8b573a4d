/*
 * Runs one pooled boss mine. Reset detaches the physics-and-render child to a shared parent at the
 * mine's pose and activates it. The mine then ends when shot, when it hits the player, or when it
 * leaves the view. TakeShot and HitPlayer add a boss hit or cost a life, spawn a pooled explosion
 * with camera shake, then call RemoveMine. The mineActive flag lowers the boss's spawned-mine
 * count once per Reset.
 */
using UnityEngine;

public class BOSSMineController : MonoBehaviour {

	private bool mineActive = false;
	private int frameDelay;
	private float speed = 10.0f;
	private float homingSensitivity;
	private float initialSensitivity = -0.25f;
	private float homingSensitivityIncrement;
	private float initialIncrement = 0.01f;
	private float angleRangeXhalf;
	private float angleRangeYhalf;
	private float rotationDirection;
	private Vector3 relativePosition;
	private Vector3 explosionScale = new Vector3 (0.0254f, 0.0254f, 0.0254f);
	private Quaternion rotation;
	private Transform myTransform;
	private Transform myParentTransform;
	private Transform tempTransform;
	private Transform physicsAndRenderTransform;
	private Transform bossTransform;
	private Transform explosionTransform;
	private Transform pooledExplosionTransform;
	private GameObject myGameObject;
	private GameObject pooledExplosion;

	[SerializeField] private MeshRenderer mainMeshRenderer;
	[SerializeField] private GameObject PhysicsAndRenderObject;
	[SerializeField] private GameObject Explosion;

	private void Awake () {
		myGameObject = gameObject;
		myTransform = transform;
		physicsAndRenderTransform = PhysicsAndRenderObject.transform;
		PhysicsAndRenderObject.SetActive (false);
		explosionTransform = Explosion.transform;
		// Stays disabled, so LateUpdate does not run, until Reset enables it.
		enabled = false;
	}

	private void LateUpdate () {
		// frameDelay cycles 0, 1, 2, so visibility is checked every third frame. Reset sets it to
		// 0, so the first check comes on the second LateUpdate.
		frameDelay = (frameDelay + 1) % 3;
		if(frameDelay == 2 && !mainMeshRenderer.isVisible){
			RemoveMine ();
		}
	}

	public void Reset () {
		// Once reparented, the child no longer follows later moves of the mine's own transform.
		physicsAndRenderTransform.parent = MasterController.instance.NullParentController.GetTransform ();
		physicsAndRenderTransform.position = myTransform.position;
		physicsAndRenderTransform.rotation = myTransform.rotation;

		explosionTransform.parent = physicsAndRenderTransform;
		explosionTransform.position = physicsAndRenderTransform.position;
		explosionTransform.localPosition = Vector3.zero;
		Explosion.SetActive (false);

		PhysicsAndRenderObject.SetActive (true);
		mineActive = true;
		frameDelay = 0;
		enabled = true;
	}

	public void TakeShot () {
		MasterController.instance.GameController.IncrementBossHits ();
		ExplosionFX ();
		RemoveMine ();
	}

	public void HitPlayer () {
		MasterController.instance.GameController.LoseLife (true);
		ExplosionFX ();
		RemoveMine ();
	}

	public void RemoveMine () {
		// The guard stops a second RemoveMine call, such as a shot followed by the off-screen
		// check, from lowering the boss's count again.
		if (mineActive) {
			MasterController.instance.BOSSController.DecrementMinesSpawnedQuantity ();
			mineActive = false;
		}
		PhysicsAndRenderObject.SetActive (false);
		enabled = false;
	}

	void ExplosionFX () {
		MasterController.instance.CameraShake.Use (2.0f, 0.4f);
		pooledExplosion = MasterController.instance.ShotController.FXExplosionPoolerScript.GetPooledObject ();
		pooledExplosionTransform = pooledExplosion.transform;
		pooledExplosionTransform.position = physicsAndRenderTransform.position;
		pooledExplosionTransform.localScale = explosionScale;
		// Turning it off and then on reruns the pooled effect's enable logic, even if the pool
		// returned an object that is still active.
		pooledExplosion.SetActive (false);
		pooledExplosion.SetActive (true);
	}

	public bool GetMineActive () {
		return mineActive;
	}

	public Transform GetPhysicsAndRenderTransform () {
		return physicsAndRenderTransform;
	}
}
