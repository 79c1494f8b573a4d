using System.Collections.Generic;
using DraveZo;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class TimelineTests : GameTest
{
    public class Receiver : MonoBehaviour
    {
        public List<int> received = new List<int>();
        void Open(int door) { received.Add(door); }
    }

    [Fact]
    public void TimelineEventsReachTheirTargetOnceTheirTimeHasPassed()
    {
        StartGame();
        Receiver target = new GameObject("Door").AddComponent<Receiver>();
        GameObject timeline = new GameObject("Timeline");
        timeline.SetActive(false);
        PlayableDirectorEvents events = timeline.AddComponent<PlayableDirectorEvents>();
        events.timelineEvents.Add(new PlayableDirectorEvents.TimelineEventMessage { function = "Open", executionTime = 2f, gameObject = target.gameObject, parameterType = PlayableDirectorEvents.TimelineEventMessage.ParameterType._int, intParameter = 7 });
        events.timelineEvents.Add(new PlayableDirectorEvents.TimelineEventMessage { function = "Open", executionTime = 1f, gameObject = target.gameObject, parameterType = PlayableDirectorEvents.TimelineEventMessage.ParameterType._int, intParameter = 3 });
        timeline.SetActive(true);

        Host.RunSeconds(1.5f);
        Assert.Equal(new[] { 3 }, target.received);
        Host.RunSeconds(1f);
        Assert.Equal(new[] { 3, 7 }, target.received);
        Assert.NotNull(timeline.GetComponent<PlayableDirector>());
    }
}
