/*
 * On Awake, gathers the ExplodableProp components on this object and its children that report
 * IsExposedToGlobalActivator, then switches them all on or off according to startActive. Activate
 * and Deactivate later toggle that same set together, and SelfDestruct removes the GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DraveZo
{
    public class TimelineObjectActivator : MonoBehaviour
    {
        [SerializeField]
        private bool startActive;

        private ExplodableProp[] allExplodableProps;
        public List<ExplodableProp> controlledProps = new List<ExplodableProp>();

        private void Awake()
        {
            Initialize();
        }
        private void Initialize()
        {
            // Clearing first discards any props assigned to the public list in the Inspector, so
            // the list holds only what the scan finds.
            controlledProps.Clear();
            FindEverythingInGO(gameObject);
            if (startActive)
            {
                Activate();
            }
            else
            {
                Deactivate();
            }
        }
        public void Activate()
        {
            foreach (ExplodableProp e in controlledProps)
            {
                e.Activate();
            }
        }
        public void Deactivate()
        {
            foreach (ExplodableProp e in controlledProps)
            {
                e.Deactivate();
            }
        }
        private void FindEverythingInGO(GameObject g)
        {
            // GetComponentsInChildren without arguments includes this object but skips inactive
            // GameObjects, so props under objects that are inactive at Awake are not controlled.
            allExplodableProps = g.GetComponentsInChildren<ExplodableProp>();
            for (var i = 0; i < allExplodableProps.Length; i++)
            {
                if (allExplodableProps[i] != null)
                {
                    if (allExplodableProps[i].IsExposedToGlobalActivator())
                    {
                        controlledProps.Add(allExplodableProps[i]);
                    }
                }
            }
        }
        public void SelfDestruct()
        {
            Destroy(gameObject);
        }
    }
}
