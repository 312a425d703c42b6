/// <summary>
/// Six language codes: EN 0, FR 1, ES 2, DE 3, IT 4 and PT 5.
/// </summary>
public enum SuportedLanguages { EN, FR, ES, DE, IT, PT};
