/// <summary>
/// The state of one case: its coins, what was spent and collected, and its time.
/// </summary>
[System.Serializable]
public class CaseState {

	public int CaseNumber;
	public int Coins;
	public int CoinsSpent;
	public int PayoutCollected;
	// Both in seconds.
	public float TimeLeft;
	public float TimeSinceLoad;
	public bool UserStartedPlaying;


	public CaseState() {
	}

	public CaseState(CaseState other) {
		CaseNumber = other.CaseNumber;
		Coins = other.Coins;
		CoinsSpent = other.CoinsSpent;
		PayoutCollected = other.PayoutCollected;
		TimeLeft = other.TimeLeft;
		TimeSinceLoad = other.TimeSinceLoad;
		UserStartedPlaying = other.UserStartedPlaying;
	}

	public bool CanPayForCoin {
		get { return Coins > 0 && !IsCaseOver(); }
	}

	public bool IsCaseOver() {
		return TimeLeft <= 0;
	}
}
