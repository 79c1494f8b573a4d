using System.Collections;
using UnityEngine;

namespace DraveZo
{
    //An explosive prop (barrel, gas canister...). Shot, it explodes: enemies and hostages in reach are blown away,
    //and breakables, trash cans and other explosive props in reach go with it.
    public class ExplodableProp : MonoBehaviour
    {
        [SerializeField]
        private bool isActive = true;
        [SerializeField]
        private bool exposedToGlobalActivator = true;
        [SerializeField]
        private bool isPierceable;

        [Header("Explosion")]
        [SerializeField]
        private float explosionRadius = 5f;
        [SerializeField]
        private float explosionForce = 1f;
        [SerializeField]
        private float chainReactionDelay = 0.15f;
        [SerializeField]
        private Vector3 explosionScale = Vector3.one;
        [SerializeField]
        private SoundController.BeakableObjectsSounds explosionSound = SoundController.BeakableObjectsSounds.GasExplosion;

        [Header("Models")]
        [SerializeField]
        private GameObject intactModel;
        [SerializeField]
        private GameObject explodedModel;

        private bool exploded;
        private Collider[] myColliders;
        private Transform myTransform;
        private GameObject pooledExplosion;

        private void Awake()
        {
            myTransform = transform;

            if (explodedModel != null)
            {
                explodedModel.SetActive(false);
            }
        }

        #region Global activator
        public void Activate()
        {
            isActive = true;
            SetCollidersEnabled(!exploded);
        }

        public void Deactivate()
        {
            isActive = false;
            SetCollidersEnabled(false);
        }

        public bool IsExposedToGlobalActivator()
        {
            return exposedToGlobalActivator;
        }
        #endregion

        public bool IsPierceable()
        {
            return isPierceable;
        }

        //Called by the shot (SendMessage "Animate")
        public void Animate(RaycastHit hit)
        {
            if (!isActive || exploded)
            {
                return;
            }
            Explosion();
        }

        //Called by another explosion in reach: goes off a moment later
        public void Explode(ExplodeParameters explodeParameters)
        {
            if (!isActive || exploded)
            {
                return;
            }

            if (gameObject.activeInHierarchy && chainReactionDelay > 0f)
            {
                StartCoroutine(DelayedExplosion());
            }
            else
            {
                Explosion();
            }
        }

        private IEnumerator DelayedExplosion()
        {
            yield return new WaitForSeconds(chainReactionDelay);

            if (!exploded)
            {
                Explosion();
            }
        }

        private void Explosion()
        {
            exploded = true;
            if (myTransform == null)
            {
                myTransform = transform;
            }
            Vector3 center = myTransform.position;

            SetCollidersEnabled(false);
            if (intactModel != null)
            {
                intactModel.SetActive(false);
            }
            if (explodedModel != null)
            {
                explodedModel.SetActive(true);
            }

            ExplosionFX(center);
            SoundController.instance.PlayBreakableSound(explosionSound);
            MasterController.instance.GameController.IncreaseBrokenObjects();

            HitEverythingInReach(center);
        }

        private void ExplosionFX(Vector3 center)
        {
            if (MasterController.instance.CameraShake != null)
            {
                MasterController.instance.CameraShake.Use(1.5f, 0.3f);
            }

            pooledExplosion = MasterController.instance.ShotController.FXExplosionPoolerScript.GetPooledObject();
            pooledExplosion.transform.position = center;
            pooledExplosion.transform.localScale = explosionScale;
            pooledExplosion.SetActive(false);
            pooledExplosion.SetActive(true);
        }

        private void HitEverythingInReach(Vector3 center)
        {
            foreach (HumanController human in FindObjectsOfType<HumanController>())
            {
                if (human.gameObject.activeInHierarchy && !human.GetHumanIsDead() && InReach(center, human.transform.position))
                {
                    human.Explode(GetExplodeParameters(center, human.transform.position));
                }
            }

            foreach (TrashCanCollectableBottom trashCan in FindObjectsOfType<TrashCanCollectableBottom>())
            {
                if (trashCan.gameObject.activeInHierarchy && trashCan.GetIsEnabled && InReach(center, trashCan.transform.position))
                {
                    trashCan.Explode(GetExplodeParameters(center, trashCan.transform.position));
                }
            }

            foreach (BreakableObject_Intact breakable in FindObjectsOfType<BreakableObject_Intact>())
            {
                if (breakable.gameObject.activeInHierarchy && !breakable.GetGotHit() && InReach(center, breakable.transform.position))
                {
                    breakable.Explode(GetExplodeParameters(center, breakable.transform.position));
                }
            }

            foreach (ExplodableProp prop in FindObjectsOfType<ExplodableProp>())
            {
                if (prop != this && prop.gameObject.activeInHierarchy && InReach(center, prop.transform.position))
                {
                    prop.Explode(GetExplodeParameters(center, prop.transform.position));
                }
            }
        }

        private bool InReach(Vector3 center, Vector3 position)
        {
            return Vector3.Distance(center, position) <= explosionRadius;
        }

        private ExplodeParameters GetExplodeParameters(Vector3 center, Vector3 target)
        {
            ExplodeParameters explodeParameters = new ExplodeParameters();
            explodeParameters.explosionForce = explosionForce;
            explodeParameters.myRay = new Ray(center, target - center);

            RaycastHit hit = new RaycastHit();
            hit.point = target;
            hit.normal = (center - target).normalized;
            explodeParameters.myHit = hit;

            return explodeParameters;
        }

        private void SetCollidersEnabled(bool newState)
        {
            if (myColliders == null)
            {
                myColliders = GetComponents<Collider>();
            }

            for (int i = 0; i < myColliders.Length; i++)
            {
                myColliders[i].enabled = newState;
            }
        }
    }
}
