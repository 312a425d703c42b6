/*
 * Parses a localisation XML from Resources into a static table of XMLColumns, with one entry per
 * child of the document's first node. Each entry starts with an empty text for every
 * SuportedLanguages name, in enum order, and the node's attributes then fill it. An attribute
 * whose name contains StringID sets the ID; any other name is matched against the language names.
 * Each Load replaces SavedItems, which TextLoaderManager.GetText reads.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Linq;

public class XMLColumns
{
    public string stringID;

    public List<LanguageInfo> languageInfo = new List<LanguageInfo>();

    public string GetTextFromLanguage(SuportedLanguages lang)
    {
        // First throws if the language has no entry; after Load every language has one, though it
        // may be empty.
        return languageInfo.First(cond => cond.language == lang).text;
    }
}

public class LanguageInfo
{
    public SuportedLanguages language;

    public string text;

    public LanguageInfo(SuportedLanguages _language, string _text)
    {
        language = _language;
        text = _text;
    }
}

public class LanguageXMLManager
{
    public static List<XMLColumns> SavedItems = new List<XMLColumns>();

    public static void Load(string xmlName)
    {
        TextAsset xmlTextAsset = Resources.Load<TextAsset>("XML/" + xmlName);
        XmlDocument doc = new XmlDocument();
        // Disables resolving external resources, such as DTDs referenced by the text.
        doc.XmlResolver = null;
        SavedItems = new List<XMLColumns>();

        doc.LoadXml(xmlTextAsset.text);

        XmlNode root = doc.FirstChild;
        
        string[] languages = System.Enum.GetNames(typeof(SuportedLanguages));

        for (int i = 0; i < root.ChildNodes.Count; i++)
        {
            var attributes = root.ChildNodes[i].Attributes;

            XMLColumns xmlCol = new XMLColumns();


            // Prefilling in GetNames order makes index l in languageInfo line up with
            // languages[l], which the attribute loop relies on.
            for (int j = 0; j < languages.Length; j++)
            {
                xmlCol.languageInfo.Add(new LanguageInfo((SuportedLanguages)System.Enum.Parse(typeof(SuportedLanguages), languages[j]), string.Empty));
            }

            for (int k = 0; k < attributes.Count; k++)
            {
                if (attributes[k].LocalName.Contains("StringID"))
                {
                    xmlCol.stringID = attributes[k].Value;
                }
                else
                {
                    for (int l = 0; l < languages.Length; l++)
                    {
                        // Substring match on the attribute name: an attribute named Text_FR with
                        // value Bonjour fills the FR entry, and a name containing several codes
                        // fills the first in enum order.
                        if (attributes[k].LocalName.Contains(languages[l]))
                        {                          
                             xmlCol.languageInfo[l].text = attributes[k].Value;
                             l = languages.Length;
                        }
                    }
                }
            }

            CheckIfMissingSomeLanguage(xmlCol);
            SavedItems.Add(xmlCol);
        }

    }

    private static void CheckIfMissingSomeLanguage(XMLColumns col)
    {
        for (int i = 0; i < col.languageInfo.Count; i++)
        {
            if (col.languageInfo[i].text == string.Empty)
            {
            }
        }
    }
}
