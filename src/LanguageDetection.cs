/*
 * Maps Unity's Application.systemLanguage to a SuportedLanguages value. French, Spanish, German,
 * Italian and Portuguese each get their own code.
 */
using UnityEngine;

public class LanguageDetection : MonoBehaviour
{
    public static SuportedLanguages GetDeviceLanguage()
    {

        if (Application.systemLanguage == SystemLanguage.French)
        {
            return SuportedLanguages.FR;
            
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            return SuportedLanguages.ES;
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            return SuportedLanguages.DE;
        }
        else if (Application.systemLanguage == SystemLanguage.Italian)
        {
            return SuportedLanguages.IT;
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            return SuportedLanguages.PT;        
        }
        else
        {
            // Every system language without its own branch, including unknown, falls back to EN.
            return SuportedLanguages.EN;        
        }
    }
}
