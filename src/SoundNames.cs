/// <summary>
/// Twenty-seven sound identifiers. Numbered groups are contiguous: Seagull_1 to Seagull_4 are 12 to
/// 15, AreaDocking 16 to 19 and RadioVoice 20 to 26, so any group member equals the group's first
/// member plus an offset.
/// </summary>
public enum SoundNames
{
    PopupOpen, PopupClose, ButtonGenericTap, PayButton, ReceiveMoney, PlayButton, ActionDeniedButton, MissionComplete, MessageBoard, RadarWarning, BoatHit, HarborSound, Seagull_1, Seagull_2, Seagull_3, Seagull_4, AreaDocking_1, AreaDocking_2, AreaDocking_3, AreaDocking_4, RadioVoice_1, RadioVoice_2, RadioVoice_3, RadioVoice_4, RadioVoice_5, RadioVoice_6, RadioVoice_7,
};
