/*
 * Adapts the shared core interface to Android using Google Play Games, Prime31 plugins and
 * PlayerPrefs. Init wires up plugin events. A loaded snapshot is decoded into cloudData and passed
 * to the core's callback. Focus and resume both re-enable immersive mode, and resume also cancels
 * stored notifications. Cloud saves and loads use one snapshot name and only run while the player
 * is signed in. Scheduled notification ids pile up in notifIds and are stored as a comma-separated
 * string, so a later clear can cancel them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Prime31;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////

public class CoreAdapterGP: ICoreAdapter
{
    /// <summary>
    /// Holds the last snapshot text and stays empty until a load succeeds, so GetCloudData returns
    /// an empty string before then.
    /// </summary>
    private string                  cloudData       = string.Empty;
    /// <summary>
    /// Ids of each notification scheduled in this session, in scheduling order; the "LN" string is
    /// built from this list.
    /// </summary>
    private List<int>               notifIds        = new List<int>();

    //------------------------------------------------------------------------

    public CoreAdapterGP()
    {
    }

    //------------------------------------------------------------------------

    override protected void Init()
    {
        // Cancels notifications left from an earlier session before any listeners are attached.
        ClearLocalNotifications();

        // Listen to all the events.
        GPGManager.loadSnapshotSucceededEvent += (GPGSnapshot data) =>
        {	           
            // ASCII decoding matches the ASCII encoding in SaveCloudData, so saved text must stay
            // within ASCII to round-trip.
            cloudData = Encoding.ASCII.GetString(data.snapshotData);

            // The null check skips the callback when nothing has subscribed to it.
            if(PluginManager.core.OnCloudDataArrived != null)
                PluginManager.core.OnCloudDataArrived(cloudData);
        };

        PluginManager.OnApplicationFocusEvent += (focus) =>
        {
            if(focus)
                EtceteraAndroid.enableImmersiveMode(true);
        };

        // Runs on resume, when pause is false: it restores immersive mode and cancels pending
        // notifications because the player is back.
        PluginManager.OnApplicationPauseEvent += (pause) =>
        {
            if(!pause)
            {
                EtceteraAndroid.enableImmersiveMode(true);

                ClearLocalNotifications();
            }
        };

        EtceteraAndroid.enableImmersiveMode(true);
    }

    //------------------------------------------------------------------------

    override public void AskForReview(int launchesUntilPrompt, float hoursUntilFirstPrompt, float hoursBetweenPrompts, string title, string IngameMessage)
    {
        // The int casts truncate the hour values, so 1.9 hours becomes 1.
        EtceteraAndroid.askForReview(launchesUntilPrompt, (int)hoursUntilFirstPrompt, (int)hoursBetweenPrompts, title, IngameMessage, false);
    }

    //------------------------------------------------------------------------

    override public bool IsCracked()
    {
        return false;
    }

    //------------------------------------------------------------------------

    override public string GetCloudData()
    {
        return cloudData;
    }

    //------------------------------------------------------------------------

    override public void LoadCloudData()
    {
        // If the player is not signed in, no request is made, OnCloudDataArrived is not raised and
        // cloudData keeps its old value.
        if(PlayGameServices.isSignedIn())
        {
            PlayGameServices.loadSnapshot("saveData");
        }
    }

    //------------------------------------------------------------------------

    override public string GetStoreLink()
    {
        return PlatformData.StoreLink;
    }

    //------------------------------------------------------------------------

    override public void ReviewNow()
    {
        EtceteraAndroid.openReviewPageInPlayStore(false);
    }

    //------------------------------------------------------------------------

    override public void SaveCloudData(string data)
    {
        if(PlayGameServices.isSignedIn())
        {
            // When snapshots conflict, the most recently modified one wins.
            PlayGameServices.saveSnapshot("saveData", true, Encoding.ASCII.GetBytes(data), "Save Data", GPGSnapshotConflictPolicy.MostRecentlyModified);
        }
    }

    //------------------------------------------------------------------------

    override public void SendLocalNotification(float seconds, string message, CoreManager.eNotificationRepeatInterval repeat)
    {
        // Seconds are truncated to a whole count, so 4.7 becomes 4; the repeat argument is not
        // passed on.
        int id = EtceteraAndroid.scheduleNotification((long)seconds, "Traffic Rider", message, string.Empty, string.Empty, -1);
        notifIds.Add(id);

        PlayerPrefs.SetString("AndroidNoti", MiniJSON.JsonEncode(notifIds));

        // Rewrites "LN" from the whole list, so it holds every id scheduled this session.
        SaveLocalNotifications();
    }

    //------------------------------------------------------------------------

    override public void ClearLocalNotifications() 
    {
        // "LN" holds ids such as "3,7,12". An empty string splits into one empty item, which
        // TryParse rejects, so nothing is cancelled.
        string notif = PlayerPrefs.GetString("LN", string.Empty);
        string[] ids = notif.Split(',');

        foreach (var item in ids)
        {
            int i = 0;
            if (int.TryParse(item, out i))
            {
                EtceteraAndroid.cancelNotification(i);
            }
        }

        // Clearing the key stops the same ids from being cancelled again.
        PlayerPrefs.SetString("LN", string.Empty);
    }

    //------------------------------------------------------------------------
    // Check for inmersive mode Quick fix for Xiaomi. No visible on screen, only notification bar

    IEnumerator CheckForImmersive()
    {
        yield return new WaitForSeconds(2.0f);

        EtceteraAndroid.enableImmersiveMode(true);

        // The coroutine restarts itself, so once started it re-enables immersive mode every two
        // seconds without end.
        PluginManager.Instance.StartCoroutine(CheckForImmersive());
    }

    //------------------------------------------------------------------------

    private void SaveLocalNotifications()
    {
        string n = string.Empty;

        // Joins the ids with commas and no trailing comma, so [3,7] gives "3,7".
        for (int i = 0; i < this.notifIds.Count; i++)
        {
            n += this.notifIds[i].ToString();
            if (i < this.notifIds.Count - 1)
                n += ",";
        }

        PlayerPrefs.SetString("LN", n);
    }

    public override void RegisterPushnotification()
    {
        
    }

    //------------------------------------------------------------------------
}
