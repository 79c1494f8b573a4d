using UnityEngine;

//Logs only while running in the editor; builds stay silent
public static class DebugOnEditor
{
    public static void Log(string msg)
    {
        if (Application.isEditor)
        {
            Debug.Log(msg);
        }
    }

    public static void Log(string msg, Object context)
    {
        if (Application.isEditor)
        {
            Debug.Log(msg, context);
        }
    }
}
