using System.Collections.Generic;

/// <summary>
/// Class used to store each visual object value
/// </summary>
[System.Serializable]
public class UpgradeVisual
{
    public List<CustomColor> bodyColor;
    public List<TextBodyProperties> textBody;
    public FlagsEnum currentFlag;
    public List<FlagsEnum> ownedFlags;

    /// <summary>
    /// The lists are stored by reference, so later changes through this object alter the caller's
    /// lists.
    /// </summary>
    public UpgradeVisual(List<CustomColor> _bodyColor, List<TextBodyProperties> _textBody, FlagsEnum _flag, List<FlagsEnum> _ownedFlags)
    {
        this.bodyColor = _bodyColor;
        this.textBody = _textBody;
        this.currentFlag = _flag;
        this.ownedFlags = _ownedFlags;
    }

    /// <summary>
    /// Function that returns if the user owns the flag
    /// </summary>
    public bool OwnedFlag(FlagsEnum flag)
    {
        // ownedFlags must be non-null. A null list throws here and in AddFlag.
        return ownedFlags.Contains(flag);
    }

    /// <summary>
    /// Function that add a flag to the user
    /// </summary>
    public void AddFlag(FlagsEnum flag)
    {
        // There is no duplicate check, so adding a flag that is already owned stores it twice.
        ownedFlags.Add(flag);
    }
}

/// <summary>
/// Class that is storing each type of new object we are creating for the body of the boat ( Ex:TextBodyProperties,FlagBodyProperties)
/// </summary>
[System.Serializable]
public class TextBodyProperties
{
    public TextPosition textPosition;
    /// <summary>
    /// Text written on the boat body, with its position and colour.
    /// </summary>
    public string word;
    public CustomColor colorWord;
}
