/*
 * Tracks which of the four crane direction buttons are held. On Start it subscribes to
 * UserInputManager's static button-down and button-up events, setting or clearing the matching
 * CraneInput flag by button name, and it unsubscribes in OnDestroy. Other code polls the flags
 * through GetCraneInput and disables directions with UpdateCraneInterface.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

[System.Serializable]
public class CraneInput {
	/// <summary>
	/// Each flag is true while its button is pressed, and several can be true at once.
	/// </summary>
	public bool up, down, left, right;
}

public class InGameInterfaceCrane : GenericInterfaceController
{
	CraneInput craneInput;
	[SerializeField] Button upButton;
	[SerializeField] Button downButton;
	[SerializeField] Button leftButton;
	[SerializeField] Button rightButton;


	public override void Start ()
	{
		base.Start ();

		craneInput = new CraneInput ();
		// The events are static, so the matching unsubscribe in OnDestroy is needed to stop
		// callbacks from reaching this instance after it is destroyed.
		UserInputManager.onButtonDown += UserInputManager_onButtonDown;
		UserInputManager.onButtonUp += UserInputManager_onButtonUp;

	}
	void UserInputManager_onButtonUp (GameObject button, int id)
	{
		if (button.name == "MoveUpButton")
			craneInput.up = false;
		if (button.name == "MoveDownButton")
			craneInput.down = false;
		if (button.name == "MoveLeftButton")
			craneInput.left = false;
		if (button.name == "MoveRightButton")
			craneInput.right = false;
		
	}

	void UserInputManager_onButtonDown (GameObject button, int id)
	{
		if (button.name == "MoveUpButton")
			craneInput.up = true;
		if (button.name == "MoveDownButton")
			craneInput.down = true;
		if (button.name == "MoveLeftButton")
			craneInput.left = true;
		if (button.name == "MoveRightButton")
			craneInput.right = true;
	}

	/// <summary>
	/// Returns the same object each time, so callers see later changes without calling again; it is
	/// null before Start runs.
	/// </summary>
	public CraneInput GetCraneInput()
	{
		return craneInput;
	}
	public void UpdateCraneInterface(bool upActive, bool downActive, bool rightActive, bool leftActive)
	{
		upButton.interactable = upActive;
		downButton.interactable = downActive;
		leftButton.interactable = leftActive;
		rightButton.interactable = rightActive;
	}
	public override void BackButtonPresssed()
	{
		base.BackButtonPresssed ();

	}
	public override void PerformClickActions (GameObject button, int id)
	{
		base.PerformClickActions (button, id);
		if (button.name == "MenuButton") {
		} else if (button.name == "CameraButton") {
		} 
	}

	public override void PopupWasClosed (string name)
	{
		base.PopupWasClosed (name);
	}
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		UserInputManager.onButtonDown -= UserInputManager_onButtonDown;
		UserInputManager.onButtonUp -= UserInputManager_onButtonUp;
	}
}
