/*
 * Plays a random seagull sound effect at random intervals while AllowSound is true.
 */
using UnityEngine;

public class SeagullSound : MonoBehaviour
{
    private float elapsedTime;
    private SoundLoaderManager soundLoader;
    private float timeToReset = 3.0f;

    public SoundLoaderManager SoundLoader
    {
        get
        {
            if (soundLoader == null)
            {
                soundLoader = Singleton<GameManager>.Instance.SoundLoader;
            }

            return soundLoader;
        }
    }

    public bool AllowSound { get; set; }
    
    private void Update()
    {
        if (!AllowSound)
        {
            return;
        }
        
        elapsedTime += Time.deltaTime;

        if (elapsedTime < timeToReset) return;
        
        
        elapsedTime = 0;
        // Integer Random.Range excludes its upper bound: the next wait is 4 to 7 seconds and the
        // clip is Seagull_1 to Seagull_4, a name that must exist in SoundNames.
        timeToReset = Random.Range(4, 8);

        var seagullSound = (SoundNames) System.Enum.Parse(typeof(SoundNames),
            "Seagull_" + Random.Range(1, 5));
        SoundLoader.AddFxSound(seagullSound, false);
    }
}
