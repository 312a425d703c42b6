/*
 * Plays the attached Animation once after a random delay, then again repeatedly at longer random
 * intervals.
 */
using System.Collections;
using UnityEngine;

public class SeaAnimalsController : MonoBehaviour {

    Animation animComponent;

    
	void Start () {
        animComponent = transform.GetComponent<Animation>();
        StartCoroutine(StartMoveDolphin(UnityEngine.Random.Range(1, 5)));
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }


    IEnumerator StartMoveDolphin(int restartCorutineTime)
    {
        float elapsedTime = 0;

        while (elapsedTime < restartCorutineTime)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        animComponent.Play();
        // Each cycle starts a fresh coroutine with a 30 to 59 second wait; OnDestroy stops the
        // chain.
        StartCoroutine(StartMoveDolphin(UnityEngine.Random.Range(30, 60)));
    }

}
