using UnityEngine;

/// <summary>
/// Measures the frame rate while the new game's first screens are open, so the automatic settings
/// can pick a quality level from it. Lives on its own object that survives scene loads.
/// </summary>
public class FpsCounter : MonoBehaviour
{
    private static FpsCounter instance;
    public static FpsCounter Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject counterObject = new GameObject("FpsCounter");
                DontDestroyOnLoad(counterObject);
                instance = counterObject.AddComponent<FpsCounter>();
            }
            return instance;
        }
    }

    private bool sampling;
    private float fpsSum;
    private int samples;

    /// <summary>
    /// Starts sampling anew from the next frame.
    /// </summary>
    public void Init()
    {
        fpsSum = 0;
        samples = 0;
        sampling = true;
    }

    private void Update()
    {
        if (sampling && Time.unscaledDeltaTime > 0)
        {
            fpsSum += 1f / Time.unscaledDeltaTime;
            samples++;
        }
    }

    /// <summary>
    /// The average of the samples so far; with none yet, the rate of the current frame.
    /// </summary>
    public float GetFPSAverage()
    {
        if (samples == 0)
        {
            return Time.unscaledDeltaTime > 0 ? 1f / Time.unscaledDeltaTime : 0;
        }
        return fpsSum / samples;
    }

    public void DestroyInstance()
    {
        sampling = false;
        Destroy(gameObject);
        if (instance == this)
        {
            instance = null;
        }
    }
}
