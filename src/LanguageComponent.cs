/*
 * On Awake, fills the sibling UI Text with the current-language string for textId.
 */
using UnityEngine;

public class LanguageComponent : MonoBehaviour
{
    public TextIds textId;

    void Awake()
    {       
        gameObject.GetComponent<UnityEngine.UI.Text>().text = TextLoaderManager.GetText(textId.ToString());
    }
}
