/*
 * At Start, fills the assigned TextMesh with the current-language string for textId.
 */
using UnityEngine;

public class SetTextMeshLanguage : MonoBehaviour
{
    [SerializeField]
    private TextIds textId;
    [SerializeField]
    private TextMesh text;
    void Start()
    {
        text.text = TextLoaderManager.GetText(textId.ToString());
    }

}
