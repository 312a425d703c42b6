using UnityEngine;
using System;
using UnityEngine.Events;

public class TimeManagerWrapper : MonoBehaviour
{

	/// <summary>
	/// Returns the TimeManager on any found GameObject with this name, ignoring the given length
	/// and callback; otherwise creates one under GameManager and runs Init.
	/// </summary>
	public TimeManager CreateNewTimeManager(string name, TimeSpan time, UnityAction<string> _method, bool writeInSave = true)
	{
		GameObject temp = GameObject.Find(name);
		if (temp)
		{
			return temp.GetComponent<TimeManager>();
		}

		temp = new GameObject(name);
		temp.transform.SetParent(Singleton<GameManager>.Instance.transform, false);
		TimeManager timeManager = temp.AddComponent<TimeManager>();
		timeManager.Init(name, time, _method, writeInSave);
		return timeManager;
	}

}
