/*
 * Shows two localized tilt-calibration hints and stores the device's current z acceleration as the
 * level's tilt origin before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalibrateTiltPopup : GenericPopup {

	[SerializeField] Text mainText;
	[SerializeField] Text secondText;

	public override void Start () {
		base.Start ();
		mainText.text = TextLoaderManager.GetText (TextIds.TiltCalibrateInfo1.ToString ());
		secondText.text = TextLoaderManager.GetText (TextIds.TiltCalibrateInfo2.ToString ());
	}
	public override void PerformClickActionsPopup (GameObject button, int id)
	{
		base.PerformClickActionsPopup (button, id);
		// No button name is checked, so every click recalibrates with the tilt held at that
		// moment.
		LevelManager.Instance.UpdateOrigin (Input.acceleration.z);
		ClosePopup (true);
	}
}
