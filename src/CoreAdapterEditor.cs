/*
 * Does nothing for store, cloud-save and notification calls in the editor. Cloud data stays empty,
 * the store link is a fixed text, and the build never reports as cracked.
 */
using UnityEngine;
using System;


public class CoreAdapterEditor : ICoreAdapter {
    #region VARIABLES
    string cloudData = string.Empty;
    #endregion

    public CoreAdapterEditor() { }

    override protected void Init() {

    }

    override public void AskForReview(int launchesUntilPrompt, float hoursUntilFirstPrompt, float hoursBetweenPrompts, string title, string IngameMessage) {
        // A stored RateNever of 1 ends the review check at once.
        if (PlayerPrefs.GetInt("RateNever") == 1) return;
        // The default "no" means no rate time was ever stored; any other value must parse as a
        // DateTime or Parse throws.
        string last = PlayerPrefs.GetString("LastRate", "no");
        if (last != "no") {
            DateTime lastRate = DateTime.Parse(last);
            // Even past this check nothing is prompted; the method simply returns.
            if ((DateTime.Now - lastRate).Minutes < (int)(hoursBetweenPrompts * 60f)) return;
        }
    }

    override public bool IsCracked() {
        return false;
    }

    override public string GetCloudData() {
        return cloudData;
    }

    override public void LoadCloudData() {

    }

    override public string GetStoreLink() {
        return "Editor";
    }

    override public void RegisterPushnotification() {

    }

    override public void ReviewNow() {

    }

    override public void SaveCloudData(string data) {

    }

    override public void SendLocalNotification(float seconds, string message, CoreManager.eNotificationRepeatInterval repeat) {

    }
}
