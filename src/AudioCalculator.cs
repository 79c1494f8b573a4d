using UnityEngine;

public static class AudioCalculator
{
    //  The quietest value of an AudioMixer volume parameter (silence)
    public const float minDecibels = -80f;

    /// <summary>
    ///  Converts a volume from 0..1 (a slider) into the mixer's decibels:
    ///    0 is -80 dB (silence), 1 is 0 dB, logarithmic in between (0.5 is about -6 dB).
    /// </summary>
    public static float PercentageInDecibels(float linear01)
    {
        linear01 = Mathf.Clamp01(linear01);

        if (linear01 <= 0.0001f)
        {
            return minDecibels;
        }

        return Mathf.Max(minDecibels, 20f * Mathf.Log10(linear01));
    }
}
