/*
 * Holds inspector-assigned font, material and bitmap-font prefab arrays; it has no behaviour of
 * its own.
 */
using UnityEngine;

public class SuportedFonts : MonoBehaviour
{

    public Font[] fontGui;
    public Font[] fontScena;
    public Font[] fontInterfete;
    public Material[] materialFontScena;
    public GameObject[] bitmapFontPrefabs;
}
