/*
 * Runs a countdown that survives restarts by storing its start time in the game status time holder
 * under a name. Init records the length and callback; the start time is loaded and the polling
 * coroutine started there only when writeInSave is set, otherwise by InitWriteInSave, which needs
 * the name Init stored. On expiry the callback runs, the stored entry is deleted and saved, and
 * the object destroys itself.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Events;

public class TimeManager : MonoBehaviour
{

	private GameStatusTracker gameStatus;
	private GameStatusTracker GameStatus
	{
		get
		{
			if (gameStatus == null)
			{
				gameStatus = Singleton<GameManager>.Instance.GameStatus;
			}
			return gameStatus;
		}
	}


	private UnityAction<string> OnCompleteMethod;

	private DateTime savedTime;
	private TimeSpan expireTime;
	private string saveName;

	public void Init(string name, TimeSpan _expireTime, UnityAction<string> _onCompleteMethod, bool writeInSave)
	{
		expireTime = _expireTime;
		saveName = name;
		OnCompleteMethod = _onCompleteMethod;
		if (writeInSave)
		{
			savedTime = LoadTime(saveName);
			CheckIfTimeExpire();
		}
	}

	public void InitWriteInSave()
	{
		savedTime = LoadTime(saveName);
		CheckIfTimeExpire();
	}
	
	public bool CheckIfExistInSave()
	{
		return GameStatus.CheckIfExistInTimeHolder(saveName);
	}

	void CheckIfTimeExpire()
	{
		StartCoroutine(Countdown());
	}

	IEnumerator Countdown()
	{
		while(true)
		{
			TimeSpan difference = SubstractTime(savedTime);
			// Integer division turns positive once whole elapsed seconds reach the length: with
			// 3600, elapsed 3599 gives 0 and 3600 gives 1.
			if ((int)difference.TotalSeconds / (int)expireTime.TotalSeconds > 0)
			{
				OnCompleteMethod(saveName);
				TimeExipre();
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	public void TimeExipre()
	{
		GameStatus.DeleteTimeFromTimeHolder(saveName);
		GameStatus.SaveGameStatus(false);
		StopAllCoroutines();
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Elapsed minus length is negative while time remains, so its absolute value is the time left;
	/// after expiry it is the overrun.
	/// </summary>
	public double GetRemainingHours()
	{
		TimeSpan tempTimeSpan = SubstractTime(savedTime);
		tempTimeSpan = tempTimeSpan.Subtract(expireTime);
		return Math.Abs(tempTimeSpan.TotalHours);
	}

	public double GetRemainingMinutes()
	{
		TimeSpan tempTimeSpan = SubstractTime(savedTime);
		tempTimeSpan = tempTimeSpan.Subtract(expireTime);
		return Math.Abs(tempTimeSpan.TotalMinutes);
	}

	public double GetRemainingSeconds()
	{
		TimeSpan tempTimeSpan = SubstractTime(savedTime);
		tempTimeSpan = tempTimeSpan.Subtract(expireTime);
		return Math.Abs(tempTimeSpan.TotalSeconds);
	}

	/// <summary>
	/// Keeps the sign, unlike the other getters: negative before expiry.
	/// </summary>
	public TimeSpan GetRemainingTimeSpan()
	{
		TimeSpan tempTimeSpan = SubstractTime(savedTime);
		tempTimeSpan = tempTimeSpan.Subtract(expireTime);
		return tempTimeSpan;
	}

	public string GetRemainingTime()
	{
		TimeSpan tempTimeSpan = SubstractTime(savedTime);
		tempTimeSpan = tempTimeSpan.Subtract(expireTime);
		// Hours come from TotalHours so spans over a day are not wrapped: 30 minutes into two
		// hours gives -1.5 h and -30 min, shown as "01:30:00".
		return string.Format("{0:D2}:{1:D2}:{2:D2}", Mathf.Abs((int)tempTimeSpan.TotalHours), Mathf.Abs(tempTimeSpan.Minutes), Mathf.Abs(tempTimeSpan.Seconds));
	}

	TimeSpan SubstractTime(DateTime oldTime)
	{
		return DateTime.Now.Subtract(oldTime);
	}

	/// <summary>
	/// A name with no entry starts its countdown now and is written to the save.
	/// </summary>
	public DateTime LoadTime(string saveName)
	{
		if(!GameStatus.CheckIfExistInTimeHolder(saveName))
		{
			SaveTime(saveName);
			return DateTime.Now;
		}

		long temp = Convert.ToInt64(GameStatus.GetValueFromKeyTimeHodler(saveName));
		return DateTime.FromBinary(temp);
	}

	public void SaveTime(string saveName)
	{
		GameStatus.AddTimeToTimeHolder(saveName, DateTime.Now.ToBinary().ToString(), expireTime.ToString());
		GameStatus.SaveGameStatus(false);
	}
}
