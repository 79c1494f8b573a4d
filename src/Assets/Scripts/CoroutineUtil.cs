using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
    //Waits in real time, so it also ends while the game is paused (Time.timeScale == 0)
    public static IEnumerator WaitForRealSeconds(float seconds)
    {
        float endTime = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }
    }
}
