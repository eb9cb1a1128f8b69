/*
 * Forwards review prompts, cloud load and save, the store link, the licence check and notification
 * calls to the ICoreAdapter given to the constructor. Every method checks for the adapter first.
 * Without one, it logs a message and returns a fallback (null, an empty string or false) instead
 * of throwing. Cloud saves are dropped when the player preference turns them off.
 */
using UnityEngine;
using System;

public class CoreManager {
    public bool isCloudDataArrived;
    public Action<string> OnCloudDataArrived;

    public enum eNotificationRepeatInterval { None, Hour, Day, Week };

    /// <summary>
    /// Set once by the constructor and may be null, so every method checks it instead of the
    /// constructor rejecting null.
    /// </summary>
    ICoreAdapter coreAdapter;

    public CoreManager(ICoreAdapter coreAdapter) {
        this.coreAdapter = coreAdapter;
    }

    public void ReviewNow() {
        if (coreAdapter != null) {
            coreAdapter.ReviewNow();
        } else {
            Debug.Log("There is no coreAdapter attached!");
        }
    }

    /// <summary>
    /// All counts, hour values and texts go straight to the adapter, with no checks or clamping
    /// here.
    /// </summary>
    public void AskForReview(int launchesUntilPrompt, float hoursUntilFirstPrompt, float hoursBetweenPrompts, string title, string IngameMessage) {
        if (coreAdapter != null) {
            coreAdapter.AskForReview(launchesUntilPrompt, hoursUntilFirstPrompt, hoursBetweenPrompts, title, IngameMessage);
        } else {
            Debug.Log("There is no coreAdapter attached!");
        }
    }

    public void LoadCloudData() {
        if (coreAdapter != null) {
            coreAdapter.LoadCloudData();
        } else {
            Debug.Log("There is no coreAdapter attached!");
        }
    }

    public void SaveCloudData(string data) {
        // Only an explicit 0 blocks the save: an unset key returns the default -1, so a fresh
        // install still saves.
        if (PlayerPrefs.GetInt("CloudEnabled", -1) == 0) return;

        if (coreAdapter != null) {
            coreAdapter.SaveCloudData(data);
        } else {
            Debug.Log("There is no coreAdapter attached!");
        }
    }

    public string GetCloudData() {
        if (coreAdapter != null) {
            return coreAdapter.GetCloudData();
        } else {
            Debug.Log("There is no coreAdapter attached!");
            // The fallback here is null, unlike the empty string from GetStoreLink, so callers
            // must check cloud data for null.
            return null;
        }
    }

    public string GetStoreLink() {
        if (coreAdapter != null) {
            return coreAdapter.GetStoreLink();
        } else {
            Debug.Log("There is no coreAdapter attached!");
            return string.Empty;
        }
    }
    public bool IsCracked() {
        if (coreAdapter != null) {
            return coreAdapter.IsCracked();
        } else {
            Debug.Log("There is no coreAdapter attached!");
            return false;
        }
    }

    public void ClearLocalNotifications() {
        if (coreAdapter != null) {
            coreAdapter.ClearLocalNotifications();
        } else {
            Debug.Log("There is no coreAdapter attached!");
        }
    }


    /// <summary>
    /// The seconds and repeat values are passed through unchanged, and the adapter does the
    /// scheduling.
    /// </summary>
    public void SendLocalNotification(float seconds, string message, CoreManager.eNotificationRepeatInterval repeat) {
        if (coreAdapter != null) {
            coreAdapter.SendLocalNotification(seconds, message, repeat);
        } else {
            Debug.Log("There is no coreAdapter attached!");
        }
    }

    public void RegisterPushnotification() {
        if (coreAdapter != null) {
            coreAdapter.RegisterPushnotification();
        } else {
            Debug.Log("There is no coreAdapter attached!");
        }
    }
}
