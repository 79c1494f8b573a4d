/*
 * Measures frame rate from unscaled frame time and shows it as text coloured by thresholds derived
 * from fpsTarget. Update collects a per-frame rate and, every updateInterval real seconds,
 * averages it, writes the label to a TextMesh or Text and, while logMinMaxAvg is set, appends the
 * average to fpsLog. StartLogging clears the log and StopLogging reduces it to min, average and
 * max. When writeLogFile is set, StopLogging also appends a report to LOG_FPS.txt. Logging begins
 * either from Start (when the flag is preset) or through SetBoolAndStartLogging.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.IO;

public class HUDFPS : MonoBehaviour
{
    /// <summary>
    /// This field is static, so it is shared by every HUDFPS instance and always holds the most
    /// recent interval average from whichever instance updated last.
    /// </summary>
    public static float fpsAtual = 0;

    // Attach this to a Text or TextMesh to make a frames/second indicator.
    //
    // It calculates frames/second over each updateInterval,
    // so the display does not keep changing wildly.
    //
    // It is also fairly accurate at very low FPS counts (<10).
    // We do this not by simply counting frames per interval, but
    // by accumulating FPS for each frame. This way we end up with
    // correct overall FPS even if the interval renders something like
    // 5.5 frames.

    public float updateInterval = 0.5F;
    [SerializeField] bool logMinMaxAvg;
    [SerializeField] bool writeLogFile;

    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval
    int criticalTarget;
    float fps;
    float acceptableTarget;

    string fpsText = " FPS";
    string format;

    [SerializeField] int fpsTarget = 60;

    List<float> fpsLog;
    Text myText;
    TextMesh myTextMesh;
    Color tempColor;
    Vector3 _fpsLogValues;
    /// <summary>
    /// x is the minimum, y the average and z the maximum of the logged interval averages. All three
    /// stay zero until StopLogging runs with a non-empty log.
    /// </summary>
    public Vector3 fpsLogValues
    {
        get
        {
            return _fpsLogValues;
        }
    }

    void Awake()
    {
        myText = GetComponent<Text>();
        myTextMesh = GetComponent<TextMesh>();
        timeleft = updateInterval;
        // These thresholds are computed once, so later changes to fpsTarget have no effect. With a
        // target of 60, criticalTarget is 30 (after int truncation) and acceptableTarget is 51.
        criticalTarget = (int)(fpsTarget * 0.5f);
        acceptableTarget = fpsTarget * 0.85f;
        fpsLog = new List<float>();
    }

    IEnumerator Start () 
	{
        if (logMinMaxAvg)
        {
            Debug.Log("=== Started FPS logger ===");
            // Intervals gathered during this wait are discarded, because StartLogging clears
            // fpsLog afterwards.
            yield return CoroutineUtil.WaitForRealSeconds(1.0f);
            StartLogging();
        }
    }

    public void SetBoolAndStartLogging()
    {
        logMinMaxAvg = true;
        StartLogging();
    }

    /// <summary>
    /// This resets the data but not the flag, so samples are only collected if logMinMaxAvg is
    /// already true.
    /// </summary>
    public void StartLogging()
    {
        fpsLog.Clear();
        _fpsLogValues = Vector3.zero;
    }

    public void StopLogging()
    {
        // The flag is cleared at the end, so a second call without restarting logging does
        // nothing.
        if (logMinMaxAvg)
        {
            int i, j;
            float minAverage = 0;
            float maxAverage = 0;
            float average = 0;

            j = fpsLog.Count;
            // With an empty log, all three stats stay 0, and the file report, if enabled, records
            // zeros.
            if (j > 0)
            {
                minAverage = fpsLog[0];
                maxAverage = fpsLog[0];
                average = fpsLog[0];

                for (i = 1; i < j; i++)
                {
                    if (fpsLog[i] < minAverage)
                    {
                        minAverage = fpsLog[i];
                    }

                    if (fpsLog[i] > maxAverage)
                    {
                        maxAverage = fpsLog[i];
                    }

                    average += fpsLog[i];
                }
                // For example, a log of 30, 60 and 45 gives min 30, max 60 and average 135 / 3 =
                // 45.
                average /= j;

                _fpsLogValues.x = minAverage;
                _fpsLogValues.y = average;
                _fpsLogValues.z = maxAverage;
            }

            if (writeLogFile)
            {
                string toLog = "\n== FPS Logger ==\n" +
                    string.Format("Scene: \"{0}\"\n", SceneManager.GetActiveScene().name) +
                    string.Format("\tMIN \t\tMAX \t\tAVG \n\t{0:F2} \t\t{1:F2} \t\t{2:F2} \n", minAverage, maxAverage, average);

                string path = Application.persistentDataPath + "/LOG_FPS.txt";
                Debug.Log("Logger file path: \"" + path + "\"");
                string logFileString = string.Empty;

                Debug.Log(toLog);

                // Appends by reading the whole file and rewriting it with the new report added at
                // the end.
                if (File.Exists(path))
                {
                    logFileString = File.ReadAllText(path);
                }
                logFileString += toLog;
                File.WriteAllText(path, logFileString);
            }

            logMinMaxAvg = false;
        }
    }

	void Update()
	{
        // Update FPS
        timeleft -= Time.unscaledDeltaTime;
        // Unscaled time keeps the measurement independent of Time.timeScale, so a paused game
        // still reports real rendering speed.
        accum += 1.0f / Time.unscaledDeltaTime;
        ++frames;

        // Time to update FPS?
        if (timeleft <= 0.0)
        {
            fps = accum / frames;

            fpsAtual = accum / frames;

            // The value is truncated and then incremented, so an average of 59.4 shows as "60 FPS"
            // and exactly 60.0 shows as "61 FPS".
            format = ((int)fps + 1) + fpsText;
            // With a target of 60: 51 or more is green, below 30 is red, and anything in between
            // is yellow.
            if(fps >= acceptableTarget)
            {
                tempColor = Color.green;
            }
            else if(fps < criticalTarget)
            {
                tempColor = Color.red;
            }
            else
            {
                tempColor = Color.yellow;
            }

            // When both components exist, only the TextMesh is updated.
            if (myTextMesh != null)
            {
                myTextMesh.text = format;
                myTextMesh.color = tempColor;
            }
            else if (myText != null)
            {
                myText.text = format;
                myText.color = tempColor;
            }

            if (logMinMaxAvg)
            {
                // Intervals averaging 1 FPS or less are left out of the statistics.
                if (fps > 1)
                {
                    fpsLog.Add(fps);
                }
            }

            // The interval restarts from its full length, so any overshoot past zero is dropped
            // rather than carried over.
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;

        }
	}
}
