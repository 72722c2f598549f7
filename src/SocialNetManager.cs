using UnityEngine;

/// <summary>
/// Reports scores to the leaderboard service.
/// </summary>
public class SocialNetManager : MonoBehaviour
{
	public static SocialNetManager manager;

	void Awake()
	{
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
	}

	public void GameCenterSetBestScore(int score, string leaderboard)
	{
		Leaderboard.ReportScore(score, leaderboard);
	}
}
