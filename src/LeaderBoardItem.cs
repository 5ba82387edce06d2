/*
 * Fills one leaderboard row and shows it, choosing a rank badge from RankSprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardItem:MonoBehaviour
{
	public Image RankImageBg;
	public Text RankNum;
	public Text UserName;
	public Text UserScore;
	public Sprite[] RankSprites;


	public void UpdateDisplay(LeaderboardData data)
	{
		var rank = data.Rank;
		RankNum.text = rank.ToString();

		Sprite sprite;

		// Rank 1 uses the first sprite and ranks beyond the array use the last, e.g. with 3
		// sprites rank 5 uses index 2.
		if (rank -1 < RankSprites.Length)
		{
			sprite = RankSprites[rank -1];
		}
		else
		{
			sprite = RankSprites[RankSprites.Length - 1];
		}

		RankImageBg.overrideSprite = sprite;

		UserName.text = data.UserName;

		UserScore.text = data.UserScore + "%";
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
