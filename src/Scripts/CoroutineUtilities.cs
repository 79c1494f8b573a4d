using System.Collections;

public static class CoroutineUtilities
{
    //Waits in real time, so it also ends while the game is paused (Time.timeScale == 0)
    public static IEnumerator WaitForRealTime(float seconds)
    {
        return CoroutineUtil.WaitForRealSeconds(seconds);
    }
}
