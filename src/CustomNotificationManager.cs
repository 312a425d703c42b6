/*
 * A singleton created lazily on first access, on a new GameObject named NotificationManager that
 * persists across scene loads. All three notification methods have empty bodies, so calling them
 * has no effect.
 */
using System;
using UnityEngine;


public class CustomNotificationManager : MonoBehaviour {

#region singleton 
        private static CustomNotificationManager instance = null;
        public static CustomNotificationManager Instance {
        
        get {
            if (instance == null) {
                var go = new GameObject();
                go.name = "NotificationManager";
                instance = go.AddComponent<CustomNotificationManager>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }
#endregion
    
	public void AddNotification(string title, string body, TimeSpan time) {
	}

	public void CancelAll(){
	}

	public void RequestNotificationPermission() {
	}
}
