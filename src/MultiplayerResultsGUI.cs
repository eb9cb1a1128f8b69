/*
 * Runs the multiplayer results screen after a race. Once the base show finishes, Init fills both
 * player cards and both race times from GameLogic's result data and may trigger a fullscreen ad.
 * The cards then slide in from opposite sides, and after that the buttons appear. Update routes
 * taps to restart, to the garage, or to the local loser's video offer. Card 1 is the local player
 * and card 2 is the opponent; both are read from the static records that MultiplayerVersusGUI
 * fills before the race.
 */
using UnityEngine;
using System.Collections;

public class MultiplayerResultsGUI : GUI_Base
{
    [Space(20f)]
    public Transform btn_back;
    public Transform btn_play;
    public MultiplayerPlayerInfoGUI playerInfo1;
    public MultiplayerPlayerInfoGUI playerInfo2;
    public TextMesh txt_time1;
    public TextMesh txt_time2;

    int WINNER_CASH;

    /// <summary>
    /// This counter is static, so it keeps counting across results screens in the session. Its
    /// parity picks the ad path in Init.
    /// </summary>
    static public int adcount = 0;

    void Awake()
    {
        TopBarGUI.activeGUIID = GUI2D.eID.multiplayer_results;
    }

    void Init()
    {
        SoundManager.Instance.PlayMusic(true);

        txt_time1.SetText(string.Empty);
        txt_time2.SetText(string.Empty);
        txt_time1.SetText(Util.GetFormattedTimeMillisec(GameLogic.Instance.multiplayerResultData.myTime));
        // If the opponent finished more than 4 s behind, their time counts up from the local time
        // plus 4 instead of appearing at once. For example, a local 60 s against their 70 s counts
        // up from 64 to 70.
        if (GameLogic.Instance.multiplayerResultData.myTime + 4f < GameLogic.Instance.multiplayerResultData.enemyTime)
            StartCoroutine(AnimateEnemyTime(GameLogic.Instance.multiplayerResultData.myTime + 4f, GameLogic.Instance.multiplayerResultData.enemyTime));
        else
            txt_time2.SetText(Util.GetFormattedTimeMillisec(GameLogic.Instance.multiplayerResultData.enemyTime));

        playerInfo1.Init(MultiplayerVersusGUI.player1);
        playerInfo2.Init(MultiplayerVersusGUI.player2);
        bool win1 = GameLogic.Instance.multiplayerResultData.localWin;
        int winnerCash = GameLogic.Instance.multiplayerResultData.winnerCash;
        // The card flags are mirrored: the local card gets isWinner equal to localWin and the
        // opponent card gets the opposite. Both cards show the same cash amount.
        playerInfo1.InitResults(true, win1, winnerCash);
        playerInfo2.InitResults(false, !win1, winnerCash);

        GhostData.CheckForMaxGhostDatas();

        ++GameLogic.PossibleAdCount;

        // No ad is shown when the counter hits 1, 4, 7 and so on, or while the user has 3 plays or
        // fewer. For example, the counter reaching 5 with 10 plays shows an ad.
        if (GameLogic.PossibleAdCount % 3 != 1 && User.PlayCount > 3)
        {
            ++adcount;
            // Every second ad shown here prefers a cached ad from one specific network and falls
            // back to the default call. The other ads use the default call directly.
            if (adcount % 2 == 0)
            {
                if (PluginManager.ads.HasCachedFullscreenAd(eAdNetwork.Chartboost))
                    PluginManager.ads.ShowFullscreenAd(eAdNetwork.Chartboost);
                else
                    PluginManager.ads.ShowFullscreenAd();
            }
            else
            {
                PluginManager.ads.ShowFullscreenAd();
            }
        }
    }

    IEnumerator AnimateEnemyTime(float timeFrom, float timeTo)
    {
        float time = timeFrom;
        // The count runs in real time, so a 6 s gap takes about 6 s. The final set snaps to the
        // exact end value, which the last frame may have overshot.
        while (time < timeTo)
        {
            time += Time.deltaTime;
            txt_time2.SetText(Util.GetFormattedTimeMillisec(time));
            yield return 0;
        }

        txt_time2.SetText(Util.GetFormattedTimeMillisec(timeTo));
    }

    public IEnumerator Show()
    {
        // The cards and buttons start hidden, so nothing is visible or tappable before the
        // animation.
        btn_play.gameObject.SetActive(false);
        btn_back.gameObject.SetActive(false);
        playerInfo1.gameObject.SetActive(false);
        playerInfo2.gameObject.SetActive(false);

        // Init runs only after the base show completes, so the ad and the time count-up start with
        // the screen already visible.
        yield return GUI2D.Instance.StartCoroutine(base.Show());
        Init();

        yield return new WaitForSeconds(0.5f);
        playerInfo1.gameObject.SetActive(true);
        playerInfo2.gameObject.SetActive(true);

        Vector3 player1_pos = playerInfo1.transform.position;
        Vector3 player2_pos = playerInfo2.transform.position;
        float t = 0f;
        float tt = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * 1.5f;
            t = Mathf.Clamp01(t);
            // t reaches 1 in about 0.67 s. tt runs 0.15 ahead and is squared for easing, so the
            // cards start about 98% of the 1000-unit offset away and land once t reaches 0.85.
            tt = Mathf.Clamp01(t + 0.15f);
            playerInfo1.transform.position = Vector3.Lerp(player1_pos + Vector3.left * 1000, player1_pos, tt * tt);
            playerInfo2.transform.position = Vector3.Lerp(player2_pos + Vector3.right * 1000, player2_pos, tt * tt);
            yield return 0;
        }

        StartCoroutine(GUIAnimation.PlayShake(playerInfo1.gameObject, 5f, 10f));
        StartCoroutine(GUIAnimation.PlayShake(playerInfo2.gameObject, 5f, 10f));

        yield return new WaitForSeconds(0.5f);
        btn_play.gameObject.SetActive(true);
        btn_back.gameObject.SetActive(true);
    }

    protected override void Update()
    {
        base.Update();

        if (GUI2D.Instance.tappedObject != null)
        {
            // Only the local card's video button is checked here; InitResults never enables the
            // opponent card's button.
            if (GUI2D.Instance.tappedObject == btn_play)
                GUI2D.Instance.StartCoroutine(OnButtonRestartIE());
            else if (GUI2D.Instance.tappedObject == btn_back)
                GUI2D.Instance.StartCoroutine(OnButtonGarageIE());
            else if (GUI2D.Instance.tappedObject == playerInfo1.btn_loser_video)
                GUI2D.Instance.StartCoroutine(OnButtonLoserVideoIE());
        }
    }

    IEnumerator OnButtonRestartIE()
    {
        MultiplayerVersusGUI.DeleteOpponentCacheFromDisc();

        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);

        // A rematch needs both a network connection and the social login. If either is missing, a
        // popup appears and the screen stays open.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
        }
        else if (!PluginManager.social.IsLoggedIn(eSocialAdapter.GooglePlayServices))
        {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_login_googleplayservices")));
        }
        else
        {
            GUI2D.Instance.HideTopBarGUI();
            GUI2D.Instance.HandleNavigationNext(this);
        }
    }

    IEnumerator OnButtonGarageIE()
    {
        MultiplayerVersusGUI.DeleteOpponentCacheFromDisc();

        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
        yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseAll());
        Application.LoadLevel((int)eScene.Garage);
    }

    IEnumerator OnButtonLoserVideoIE()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
        }
        else if (PluginManager.ads.IsVideoAdAvailable())
        {
            // The completion callback is stored globally before the ad starts. OnVideoCompleted
            // then credits the winner cash amount.
            Game.LastVideoAction = OnVideoCompleted;
            PluginManager.ads.ShowVideoAd();
        }
        else
        {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_novideoad")));
        }

        // This runs after every branch, so the video offer can be tried only once per results
        // screen.
        playerInfo1.btn_loser_video.gameObject.SetActive(false);
    }

    IEnumerator OnVideoCompleted()
    {
        User.EarnCash(GameLogic.Instance.multiplayerResultData.winnerCash);
        yield return 0;
    }
}
