/*
 * Fires the Animator's Start trigger when the object starts; LoadNewScene replaces the scene with
 * MainScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroPopup : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        transform.GetComponent<Animator>().SetTrigger("Start");
    }

    public void LoadNewScene()
    {
        SceneManager.LoadScene("MainScene");
    }
}
