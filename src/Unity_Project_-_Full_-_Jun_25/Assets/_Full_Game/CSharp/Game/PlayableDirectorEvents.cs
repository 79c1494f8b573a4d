/*
 * Sends configured messages at set times while a PlayableDirector plays. Awake sorts the events by
 * executionTime, and Start begins the timeline. Each LateUpdate compares the director's time with
 * the previous frame's. When time moves forward, each event passed since the pointer is sent in
 * order through SendMessage. Otherwise the pointer is recomputed without sending anything, so
 * events fire again after a rewind when they are reached. Nothing happens while the director
 * component is disabled.
 */
using UnityEngine;
using UnityEngine.Playables;
using System.Collections.Generic;

namespace DraveZo
{
    [RequireComponent(typeof(PlayableDirector))]
    public class PlayableDirectorEvents : MonoBehaviour
    {
        /// <summary>
        /// One scheduled call: the method name, the time it fires, the target object, and which of
        /// the four typed fields, if any, is passed.
        /// </summary>
        [System.Serializable]
        public struct TimelineEventMessage
        {
            public enum ParameterType
            {
                _none,
                _bool,
                _int,
                _float,
                _string
            }

            public string function;
            public float executionTime;
            public GameObject gameObject;
            public ParameterType parameterType;

            public bool boolParameter;
            public int intParameter;
            public float floatParameter;
            public string stringParameter;

        }

        [SerializeField]
        public List<TimelineEventMessage> timelineEvents = new List<TimelineEventMessage>();
        private List<TimelineEventMessage> executor = new List<TimelineEventMessage>();

        private int i;
        private int executerPointer;
        private double previousTime;

        private PlayableDirector linkedDirector;

        void Awake()
        {
            linkedDirector = GetComponent<PlayableDirector>();                      //Store the PlayableDirector for this gameobject
            executerPointer = 0;                                                    //The index to track which timelineEvents has already been queued up to be fired
            previousTime = -1;                                                      //The last frame time of director, being -1 signifies as unplayed.

            SortTimelineEvents();
        }

        void Start()
        {
            StartTimeline();
        }

        void LateUpdate()
        {
            if (linkedDirector.enabled)
            {
                // For example, with events at 1.0 and 2.5 and the director moving from 0.9 to 2.6
                // in one frame, both fire in that frame in sorted order. An event exactly at the
                // current time waits for a later frame, because the test is strict.
                if (previousTime < linkedDirector.time)
                {
                    //Detect if there is any timeline events to execute for forwards in time. If so this will find it until the next timeline event is in future.
                    while (executerPointer < timelineEvents.Count && timelineEvents[executerPointer].executionTime < linkedDirector.time)
                    {
                        /// If we need to play the event, add it to the Queue
                        executor.Add(timelineEvents[executerPointer]);

                        executerPointer++;
                    }
                    // Events are collected first and then sent, so the pointer has already moved
                    // past them before any receiver runs.
                    for (i = 0; i < executor.Count; i++)
                    {
                        ExecuteEvent(executor[i]);
                    }
                    executor.Clear();

                    //set previous time for the next frame to this one
                    previousTime = linkedDirector.time;
                }
                else
                {
                    // Covers both a paused director, where time is unchanged, and a rewind. For
                    // example, jumping back to 1.5 resets the pointer to the 2.5 event, so it
                    // fires again when passed.
                    previousTime = linkedDirector.time;

                    //////Backwards in time. Find where our execution time is, as its not in the execution queue
                    executerPointer = 0;
                    while (executerPointer < timelineEvents.Count && timelineEvents[executerPointer].executionTime < linkedDirector.time)
                    {
                        executerPointer++;
                    }
                }
            }
        }

        void ExecuteEvent(TimelineEventMessage timelineEvent)
        {
            // Events without a target are skipped, and DontRequireReceiver means a missing method
            // produces no error.
            if (timelineEvent.gameObject != null)
            {
                switch (timelineEvent.parameterType)
                {
                    case TimelineEventMessage.ParameterType._bool:
                        timelineEvent.gameObject.SendMessage(timelineEvent.function, timelineEvent.boolParameter, SendMessageOptions.DontRequireReceiver);
                        break;
                    case TimelineEventMessage.ParameterType._int:
                        timelineEvent.gameObject.SendMessage(timelineEvent.function, timelineEvent.intParameter, SendMessageOptions.DontRequireReceiver);
                        break;
                    case TimelineEventMessage.ParameterType._float:
                        timelineEvent.gameObject.SendMessage(timelineEvent.function, timelineEvent.floatParameter, SendMessageOptions.DontRequireReceiver);
                        break;
                    case TimelineEventMessage.ParameterType._string:
                        timelineEvent.gameObject.SendMessage(timelineEvent.function, timelineEvent.stringParameter, SendMessageOptions.DontRequireReceiver);
                        break;
                    default:
                        // _none sends the message with no argument.
                        timelineEvent.gameObject.SendMessage(timelineEvent.function, SendMessageOptions.DontRequireReceiver);
                        break;
                }
            }
        }

        public void StartTimeline()
        {
            linkedDirector.Play();
        }

        [ContextMenu("Sort")]
        public void SortTimelineEvents()
        {
            // The pointer scan in LateUpdate depends on this ordering by time. List.Sort is not
            // stable, so events that share a time may fire in any order.
            timelineEvents.Sort(delegate (TimelineEventMessage a, TimelineEventMessage b) { return a.executionTime.CompareTo(b.executionTime); });
        }

        [ContextMenu("Resync")]
        public void Resync()
        {
            linkedDirector.timeUpdateMode = DirectorUpdateMode.GameTime;
        }

        /// <summary>
        /// SendMessage can reach private methods, so a timeline event naming this function can
        /// trigger it. Besides destroying the object, it unloads unused assets and forces a garbage
        /// collection.
        /// </summary>
        private void SelfDestruct()
        {
            Destroy(gameObject);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
}
