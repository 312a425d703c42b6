/*
 * Sets the text language either automatically or from the inspector: with autoChangeLanguage on,
 * the first Update schedules ChangeLanguage to repeat every speed seconds; otherwise every frame
 * pushes currentLanguage to TextLoaderManager.
 */
using UnityEngine;

public class LanguageChecker : MonoBehaviour
{
    public bool autoChangeLanguage = true;

    public int speed = 1;
    public TextIds currentTextId;

    public Font font;

    public SuportedLanguages currentLanguage;

    void Start()
    {

    }
    bool auto = false;
    private int nr = 0;
    public float cutTextAt = 8.5f;
    public bool cutText;

    void Update()
    {
        if (autoChangeLanguage)
        {
            if (!auto)
            {
                auto = true;
                InvokeRepeating("ChangeLanguage", speed, speed);
            }
        }
        else
        {
            TextLoaderManager.SetCurrentLanguage(currentLanguage);
        }
    }
    void ChangeLanguage()
    {
        nr++;
        // Wraps after 13, so successive calls give 1, 2, … 13, 0, 1; the first call gives 1.
        if (nr > 13) nr = 0;
        TextLoaderManager.SetCurrentLanguage((SuportedLanguages)nr);
        currentLanguage = TextLoaderManager.GetCurrentLanguage();
    }

}
