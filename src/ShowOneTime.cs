/// <summary>
/// Twelve one-time display keys; their values differ from same-named PopupNames members, so match
/// the two by name.
/// </summary>
public enum ShowOneTime {TutorialControlSelect, TutorialSelectMission, TutorialAcceleration, CloseButtonSelectmission, TutorialRadar, TutorialSkipTime, TutorialParking, TutorialSideEngines, TutorialAnchor, TutorialBuySpeedboost, TutorialUseSpeedboost, TutorialLicense}
