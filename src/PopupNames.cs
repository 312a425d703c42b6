/// <summary>
/// Forty popup identifiers valued by declaration order. Tutorial members share names with
/// ShowOneTime but not values: TutorialControlSelect is 27 here and 0 there, so map between the two
/// enums by name, never by integer.
/// </summary>
public enum PopupNames { ParentPopup, ExitPopup , InstallGamesPopup , LevelCompletePopup , LevelFailPopup , SaveLoadCloudPopup, CloudPopup , SettingsPopup , CoinsShopPopup , DailyRewardPopup , AboutPopup , SubscribePopup , RatePopup , InGameMenuPopup , MapPopup, DestinationReachPopup, SelectMissionPopup, LoadCargoPopup, RepairPopup, RefuelPopup, SOSPopup, DockingModePopup, SpeedBoostPopup, ChangeBoatPopup, StatisticsPopup, NewGamePopup, TutorialPausePopup, TutorialControlSelect, CalibrateTiltPopup, TutorialSelectMission, TutorialAcceleration, TutorialRadar, TutorialSkipTime, TutorialParking, TutorialSideEngines, TutorialAnchor, TutorialBuySpeedboost, TutorialUseSpeedboost, TutorialLicense, IncomeOverviewPopup }
