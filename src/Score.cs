/*
 * One leaderboard entry: the player, the value and the rank.
 */
using UnityEngine;

public class Score {
	public SocialFriend friend;
	public int score;
	public int rank;

	public Score(SocialFriend friend, int score, int rank) {
		this.friend = friend;
		this.score = score;
		this.rank = rank;
	}
}
