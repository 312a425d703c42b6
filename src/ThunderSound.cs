/*
 * Plays a random thunder clip, then waits a random time and starts the same coroutine again, which
 * repeats for the object's lifetime. The AudioSource volume is scaled by the FX volume once, at
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThunderSound : MonoBehaviour {
  [SerializeField]
  private AudioClip[] thunderClip;
  [SerializeField]
  private float waitingTimeToThunderPlay;
  private AudioSource audioSource;
  // Start is called before the first frame update
  void Start() {
    audioSource = this.transform.GetComponent<AudioSource>();
    audioSource.volume *= Singleton<GameManager>.Instance.SoundLoader.GetFxVolume();
    StartCoroutine(ThunderCorutine());
  }
  private IEnumerator ThunderCorutine() {
    // The wait runs from waitingTimeToThunderPlay/1.2 to waitingTimeToThunderPlay*1.5. For
    // example, 10 gives 8.33 to 15 seconds.
    float timeToWait = Random.Range(waitingTimeToThunderPlay / 1.2f,
                                    waitingTimeToThunderPlay * 1.5f);
    float elapsedTime = 0;
    // The integer Range excludes its upper bound, so any clip index from 0 to Length-1 can be
    // picked.
    audioSource.PlayOneShot(thunderClip[Random.Range(0, thunderClip.Length)]);
    while (elapsedTime < timeToWait) {
      elapsedTime += Time.deltaTime;
      yield return null;
    }
    // Each pass starts a new coroutine and the current one then ends, so only one loop is pending
    // at a time.
    StartCoroutine(ThunderCorutine());
  }
}
