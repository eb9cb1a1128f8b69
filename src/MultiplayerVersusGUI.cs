/*
 * Runs the multiplayer matchmaking screen. Show subscribes to social events, asks for a random
 * leaderboard player, and waits until one arrives and a random minimum search time has passed. It
 * then fills the static player1 and player2 records, which later screens read, initializes both
 * cards, and plays the slide-in and VS animations. Update routes taps to back, play and ranking.
 * Regaining focus sends the player to the garage unless the leaderboard was opened from here.
 */
using UnityEngine;
using System;
using System.Collections;

public class MultiplayerVersusGUI : GUI_Base
{
    [Space(20f)]
    public Transform btn_back;
    public Transform btn_play;
    public Transform btn_ranking;
    [Space(10f)]
    public GameObject goSearching;
    public GameObject goHasOpponent;
    public GameObject goPlayer1;
    public GameObject goPlayer2;
    public GameObject goVS;
    public MultiplayerPlayerInfoGUI player1Info;
    public MultiplayerPlayerInfoGUI player2Info;

    /// <summary>
    /// Chosen during Show. Its bike becomes the opponent's displayed bike.
    /// </summary>
    static public GhostData selectedGhostData = null;

    /// <summary>
    /// These records are static, so they outlive this screen and are shared with the results
    /// screen.
    /// </summary>
    static public MultiplayerPlayerInfo player1 = new MultiplayerPlayerInfo();
    static public MultiplayerPlayerInfo player2 = new MultiplayerPlayerInfo();

    string strFull = string.Empty;
    SocialFriend opponent;
    int opponentScore;
    int opponentRank;

    /// <summary>
    /// Taps are ignored while this is positive. Init resets it to 0, so taps are accepted from the
    /// first frame.
    /// </summary>
    float denyTime;

    public void Init()
    {
        TopBarGUI.activeGUIID = GUI2D.eID.multiplayer_versus;

        strFull = Localization.Localize("GAMEMODESELECTION_full");

        denyTime = 0f;
        btn_play.gameObject.SetActive(false);
    }

    public static void DeleteOpponentCacheFromDisc()
    {
        if (player2 == null || player2.id == null || player2.id == string.Empty)
            return;
    }

    void SearchForOpponent()
    {
        Debug.Log("SEARCHING FOR OPPONENT");

        // These handlers stay subscribed until OnDestroy removes them.
        PluginManager.social.OnMyScoreArrived += OnMyScoreArrived;
        PluginManager.social.OnRandomPlayerDataArrived += OnRandomPlayerDataArrived;
        PluginManager.social.OnPlayerPictureArrived += OnPlayerPictureArrived;

        PluginManager.social.GetRandomPlayerData(eSocialAdapter.GooglePlayServices, eLeaderboard.MultiplayerWins);
    }

    void OnMyScoreArrived(eSocialAdapter adapter, eLeaderboard lb, int score, int rank)
    {
        RefreshPlayer1Data();
    }

    void OnRandomPlayerDataArrived(eSocialAdapter adapter, SocialFriend sf, int score, int rank)
    {
        // The opponent is only stored here; Show's wait loop polls it to leave the search state.
        opponent = sf;

        opponentScore = score;
        opponentRank = rank;
    }

    void OnPlayerPictureArrived(eSocialAdapter adapter, SocialFriend sf)
    {
        RefreshPlayer2Pic(sf.id, sf.photo);
    }

    public IEnumerator Show()
    {
        OnEscapePressed = OnButtonBackIE;
        DeleteOpponentCacheFromDisc();

        goSearching.SetActive(true);
        goHasOpponent.SetActive(false);

        yield return GUI2D.Instance.StartCoroutine(base.Show());

        player1.isSet = true;
        player2.isSet = true;

        opponent = null;
        // The loop below starts after the 0.5 s wait, so the search screen lasts at least 0.5 s
        // plus this value. For example, a 3 s draw gives 3.5 s, and longer if no opponent has
        // arrived yet.
        float minTime = UnityEngine.Random.Range(2.5f, 6.5f);
        SearchForOpponent();

        yield return new WaitForSeconds(0.5f);

        // The ghost's bike is read below as the opponent's bike, so a ghost is needed by then.
        selectedGhostData = GameLogic.FindSuitableGhostData();
        while (opponent == null || minTime > 0f)
        {
            minTime -= Time.deltaTime;
            yield return 0;
        }

        player2.bikeID = selectedGhostData.bike;
        player2.name = opponent.name;
        player2.pic = opponent.photo;
        player2.rank = opponentRank;
        player2.wins = opponentScore;
        player2.id = opponent.id;

        while (!player1.isSet || !player2.isSet)
        {
            yield return 0;
        }
            
        goSearching.SetActive(false);
        goHasOpponent.SetActive(true);
        goVS.SetActive(false);

        SocialFriend me = PluginManager.social.GetMe();
        // Without a signed-in profile, a placeholder with an empty id and no photo is used.
        // RefreshPic then keeps the card's existing picture.
        if (me == null)
            me = new SocialFriend("Local Player", string.Empty, null);

        player1.bikeID = (eBike)User.SelectedBike;
        player1.name = me.name;
        player1.pic = me.photo;
        player1.wins = User.MultiplayerWins;
        player1.rank = User.MultiplayerRank;
        player1.id = me.id;

        player1Info.Init(player1);
        player2Info.Init(player2);

        btn_play.gameObject.SetActive(true);

        // The saved positions are the targets. Each group slides in from 1000 units away with t
        // squared, finishing in about 0.67 s.
        Vector3 player1_pos = goPlayer1.transform.position;
        Vector3 player2_pos = goPlayer2.transform.position;

        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * 1.5f;
            t = Mathf.Clamp01(t);
            goPlayer1.transform.position = Vector3.Lerp(player1_pos + Vector3.left * 1000, player1_pos, t * t);
            goPlayer2.transform.position = Vector3.Lerp(player2_pos + Vector3.right * 1000, player2_pos, t * t);
            yield return 0;
        }

        StartCoroutine(GUIAnimation.PlayShake(goPlayer1, 5f, 10f));
        StartCoroutine(GUIAnimation.PlayShake(goPlayer2, 5f, 10f));

        goVS.SetActive(true);
        float sc = goVS.transform.localScale.x;
        t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * 5f;
            t = Mathf.Clamp01(t);
            // The VS label shrinks from 2.5 times its scale back to its own scale over about 0.2 s
            // with cubic easing, while z stays at 1.
            goVS.transform.localScale = Vector3.Lerp(new Vector3(sc * 2.5f, sc * 2.5f, 1f), new Vector3(sc, sc, 1f), t * t * t);
            yield return 0;
        }

        StartCoroutine(GUIAnimation.PlayShake(goVS, 10f, 15f));

        MissionSystem.OnResetLastMatchData();
    }

    protected override void Update()
    {
        base.Update();

        denyTime -= Time.deltaTime;

        if (GUI2D.Instance.tappedObject != null && denyTime <= 0f)
        {
            if (GUI2D.Instance.tappedObject == btn_back)
                GUI2D.Instance.StartCoroutine(OnButtonBackIE());
            else if (GUI2D.Instance.tappedObject == btn_play)
                GUI2D.Instance.StartCoroutine(OnButtonPlayIE());
            else if (GUI2D.Instance.tappedObject == btn_ranking)
                OnButtonRanking();
        }
    }

    void RefreshPlayer1Data()
    {
        if (player1 != null)
        {
            player1.wins = User.MultiplayerWins;
            player1.rank = User.MultiplayerRank;
            player1Info.RefreshRank(player1.wins, player1.rank);
        }
    }

    public void RefreshPlayer2Pic(string playerId, Texture2D texture)
    {
        // The id check drops pictures that arrive for anyone other than the current opponent card.
        if (player2Info != null && player2Info.info != null && playerId == player2Info.info.id)
            player2Info.RefreshPic(texture);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        PluginManager.social.OnMyScoreArrived -= OnMyScoreArrived;
        PluginManager.social.OnRandomPlayerDataArrived -= OnRandomPlayerDataArrived;
        PluginManager.social.OnPlayerPictureArrived -= OnPlayerPictureArrived;
    }

    IEnumerator OnButtonBackIE()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
        // Inside the garage scene this is a normal back navigation; from any other scene it loads
        // the garage.
        if (Application.loadedLevel == (int)eScene.Garage)
        {
            GUI2D.Instance.HandleNavigationBack(this);
        }
        else
        {
            Application.LoadLevel((int)eScene.Garage);
        }
        yield break;
    }

    bool isPlayTapped = false;
    IEnumerator OnButtonPlayIE()
    {
        // Guards against repeated taps starting a second scene load. The flag is never cleared in
        // this class, so play works once per instance.
        if (isPlayTapped == true)
            yield break;

        isPlayTapped = true;

        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);

        // Non-premium users get a 0.1 s pause before the mode is saved and the scene loads.
        if (!User.HasPremiumIAP)
            yield return new WaitForSeconds(0.1f);

        User.GameMode = eGameMode.Multiplayer;
        User.SaveData();
        yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseAll());
        Application.LoadLevel("game");
    }

    void OnButtonRanking()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
        isRankingShown = true;
        PluginManager.social.ShowLeaderboards(eLeaderboard.MultiplayerWins);
    }

    // Coming back from the leaderboard that btn_ranking opened keeps the match.
    bool isRankingShown = false;
    void OnApplicationFocus(bool focus)
    {
        // Any return to focus reloads the garage, except the first return after the leaderboard
        // opens. The flag is then cleared, so a later focus loss and return reloads again.
        if (focus && !isRankingShown)
            Application.LoadLevel((int)eScene.Garage);
        if (focus)
            isRankingShown = false;
    }

    public class MultiplayerPlayerInfo
    {
        /// <summary>
        /// With these defaults, rank 0 makes the card show N/A for both rank and wins.
        /// </summary>
        public bool isSet = false;
        public string name = "Player";
        public Texture2D pic = null;
        public int wins = 0;
        public int rank = 0;
        public eBike bikeID= eBike.Crusier;
        public string id = string.Empty;
    }
}
