/*
 * Keeps the process-wide current language and looks up text. ReadXML fills
 * LanguageXMLManager.SavedItems. GetText scans SavedItems in order for a matching stringID and
 * returns the first non-empty entry for currentLanguage upper-cased, or null when there is none.
 */
using UnityEngine;

public static class TextLoaderManager
{
    public static void ReadXML(string xmlName = "GameTextXML")
    {
        LanguageXMLManager.Load(xmlName);
    }

    /// <summary>
    /// Holds the enum's default value until SetCurrentLanguage is called.
    /// </summary>
    private static SuportedLanguages currentLanguage;

    public static SuportedLanguages GetCurrentLanguage()
    {
        return currentLanguage;
    }

    public static void SetCurrentLanguage(SuportedLanguages currentLang)
    {
        currentLanguage = currentLang;
    }

    public static string GetText(string stringId, bool upperCase = true)
    {
        upperCase = true;
        for (int i = 0; i < LanguageXMLManager.SavedItems.Count; i++)
        {
            if (LanguageXMLManager.SavedItems[i].stringID == stringId)
            {
                string tempString = LanguageXMLManager.SavedItems[i].GetTextFromLanguage(currentLanguage);
                // An empty entry doesn't stop the scan, so a later item with the same ID can still
                // supply the text.
                if (tempString != string.Empty)
                {
                    if (upperCase)
                        return tempString.ToUpper();
                    else
                        return tempString;
                }
            }
        }
        return null;
    }
}
