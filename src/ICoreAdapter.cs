/*
 * Base of the core service adapters that CoreManager forwards to. The constructor runs Init, so an
 * adapter is ready as soon as it is made. Clearing local notifications does nothing unless an
 * adapter overrides it.
 */
using UnityEngine;
using System;

public abstract class ICoreAdapter {

	public ICoreAdapter() {
		Init();
	}

	abstract protected void Init();

	abstract public void AskForReview(int launchesUntilPrompt, float hoursUntilFirstPrompt, float hoursBetweenPrompts, string title, string IngameMessage);

	abstract public bool IsCracked();

	abstract public string GetCloudData();

	abstract public void LoadCloudData();

	abstract public string GetStoreLink();

	abstract public void RegisterPushnotification();

	abstract public void ReviewNow();

	abstract public void SaveCloudData(string data);

	abstract public void SendLocalNotification(float seconds, string message, CoreManager.eNotificationRepeatInterval repeat);

	virtual public void ClearLocalNotifications() {

	}
}
