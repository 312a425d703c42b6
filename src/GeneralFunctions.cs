using System.Text;
using UnityEngine;

/// <summary>
/// Text and unit helpers shared by the screens. Values come in the game's own units (speed in knots,
/// distance in nautical miles, length in metres, weight in tonnes) and go out as whole numbers in the
/// unit that SettingsManager.Metric selects: Knots keeps the nautical units, Metric gives km/h and
/// km, Imperial gives mph, miles, feet and short tons.
/// </summary>
public static class GeneralFunctions
{
    private const float knotsToKmh = 1.852f;
    private const float knotsToMph = 1.15078f;
    private const float metresToFeet = 3.28084f;
    private const float tonnesToShortTons = 1.10231f;

    private static GameObject loadingIndicator;

    private static Metrics Metric
    {
        get
        {
            return Singleton<GameManager>.Instance.SettingsManager.Metric;
        }
    }

    /// <summary>
    /// Wraps the text in a rich-text colour tag, e.g. red gives "&lt;color=#FF0000FF&gt;text&lt;/color&gt;".
    /// </summary>
    public static string ColoredText(string text, Color color)
    {
        return "<color=#" + ColorUtility.ToHtmlStringRGBA(color) + ">" + text + "</color>";
    }

    /// <summary>
    /// A space before each capital that follows a lower-case letter: "TelAviv" gives "Tel Aviv".
    /// </summary>
    public static string AddSpaceInString(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        StringBuilder result = new StringBuilder(text.Length + 4);
        for (int i = 0; i < text.Length; i++)
        {
            if (i > 0 && char.IsUpper(text[i]) && char.IsLower(text[i - 1]))
            {
                result.Append(' ');
            }
            result.Append(text[i]);
        }
        return result.ToString();
    }

    #region Units

    public static int GetSpeed(float knots)
    {
        switch (Metric)
        {
            case Metrics.Metric: return (int)(knots * knotsToKmh);
            case Metrics.Imperial: return (int)(knots * knotsToMph);
            default: return (int)knots;
        }
    }

    public static string GetSpeedUnit()
    {
        switch (Metric)
        {
            case Metrics.Metric: return "KMH";
            case Metrics.Imperial: return "MPH";
            default: return "KN";
        }
    }

    public static int GetDistance(float nauticalMiles)
    {
        switch (Metric)
        {
            case Metrics.Metric: return (int)(nauticalMiles * knotsToKmh);
            case Metrics.Imperial: return (int)(nauticalMiles * knotsToMph);
            default: return (int)nauticalMiles;
        }
    }

    public static string GetDistanceUnit()
    {
        switch (Metric)
        {
            case Metrics.Metric: return "KM";
            case Metrics.Imperial: return "MI";
            default: return "NM";
        }
    }

    public static int GetLength(float metres)
    {
        return Metric == Metrics.Imperial ? (int)(metres * metresToFeet) : (int)metres;
    }

    public static string GetLengthUnit()
    {
        return Metric == Metrics.Imperial ? "FT" : "M";
    }

    public static int GetWeight(float tonnes)
    {
        return Metric == Metrics.Imperial ? (int)(tonnes * tonnesToShortTons) : (int)tonnes;
    }

    public static string GetWeightUnit()
    {
        return Metric == Metrics.Imperial ? "ST" : "T";
    }

    /// <summary>
    /// Tankers carry barrels, container ships TEU, cruise ships passengers.
    /// </summary>
    public static string GetCargoUnit(BoatCategory category)
    {
        switch (category)
        {
            case BoatCategory.Tanker: return "BBL";
            case BoatCategory.Container: return "TEU";
            default: return "PAX";
        }
    }

    #endregion

    /// <summary>
    /// Shows the loading indicator over the popups, at most one at a time.
    /// </summary>
    public static void StartLoadingIndicator()
    {
        if (loadingIndicator == null)
        {
            loadingIndicator = Object.Instantiate(Resources.Load<GameObject>("Loading/LoadingIndicator"), GameObject.Find("PopupCanvas").transform, false);
        }
    }

    public static void StopLoadingIndicator()
    {
        if (loadingIndicator != null)
        {
            Object.Destroy(loadingIndicator);
            loadingIndicator = null;
        }
    }

    public static Vector2 WorldToScreen(Vector3 position, Camera camera)
    {
        return camera.WorldToScreenPoint(position);
    }
}
