using UnityEngine;

/// <summary>
/// Sits on a case's root and runs its state's clock.
/// </summary>
public class CaseStateHolder : MonoBehaviour {

	public CaseState State;


	private void Update() {
		if (!State.IsCaseOver()) {
			State.TimeSinceLoad += Time.deltaTime;
			State.TimeLeft -= Time.deltaTime;
		}
	}

	public void PayForCoin() {
		State.Coins--;
		State.CoinsSpent++;
		State.UserStartedPlaying = true;
	}
}
