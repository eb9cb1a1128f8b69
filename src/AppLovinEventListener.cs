/*
 * Passes each event string it receives on to every subscriber of the static event, and does
 * nothing when there are none.
 */
using System;
using UnityEngine;

public class AppLovinEventListener : MonoBehaviour {
    public static event Action<string> OnAppLovinEventReceived;

    private void onAppLovinEventReceived(string ev) {
        if (OnAppLovinEventReceived != null) OnAppLovinEventReceived(ev);
    }
}
