/*
 * Fills one player's card on the multiplayer screens from a MultiplayerPlayerInfo record: the
 * name, the rank and win count, the player picture, and the bike's name and picture looked up from
 * its bike ID. Callers run Init first. The results screen then calls InitResults to switch the
 * card to its winner or loser state. RefreshRank and RefreshPic can be called later, when data
 * arrives.
 */
using UnityEngine;

public class MultiplayerPlayerInfoGUI : MonoBehaviour
{
    [Header("Basic")]
    public TextMesh txt_name;
    public TextMesh txt_wins;
    public TextMesh txt_rank;
    public TextMesh txt_bikename;
    public MeshRenderer pic_bike;
    public MeshRenderer pic_player;

    [Header("Results")]
    public GameObject go_winner;
    public GameObject go_loser;
    public TextMesh txt_cash;
    public TextMesh txt_cash_loser;
    public Transform btn_loser_video;

    [System.NonSerialized]
    public MultiplayerVersusGUI.MultiplayerPlayerInfo info;

    public void Init(MultiplayerVersusGUI.MultiplayerPlayerInfo info)
    {
        this.info = info;

        txt_name.SetText(info.name);
        RefreshRank(info.wins, info.rank);
        RefreshPic(info.pic);

        BikeData bikeData = BikeDatas.GetBikeDataByID(info.bikeID);
        txt_bikename.SetText(bikeData.Name);
        pic_bike.material.mainTexture = Resources.Load<Texture2D>("pic_" + bikeData.PrefabName);
    }

    public void RefreshRank(int wins, int rank)
    {
        // A rank below 1 means there is no ranking. For example, the default rank 0 shows N/A in
        // both fields, so the win count is hidden as well.
        if (rank < 1)
        {
            txt_rank.SetText("N/A");
            txt_wins.SetText("N/A");
        }
        else
        {
            txt_rank.SetText("#" + Util.FormatCash(rank));
            txt_wins.SetText(wins.ToString());
        }
    }

    public void RefreshPic(Texture2D pic)
    {
        // A null picture leaves the current texture in place instead of blanking it.
        if (pic != null)
            pic_player.material.mainTexture = pic;
    }

    public void InitResults(bool isLocal, bool isWinner, int winnerCash)
    {
        go_winner.SetActive(isWinner);
        go_loser.SetActive(!isWinner);
        // Only the local player's card offers the video button, and only after a loss.
        btn_loser_video.gameObject.SetActive(isLocal && !isWinner);
        txt_cash.SetText("$" + Util.FormatCash(winnerCash));
        txt_cash_loser.SetText("+$" + Util.FormatCash(winnerCash));
    }
}
