using UnityEngine;

/// <summary>
/// Coins, gems and powerups: taken when they reach a collider tagged "Looter", the case's payout
/// collector.
/// </summary>
public class LootOnContact : MonoBehaviour {

	public int Score = 1;
	public bool IsGem;


	private void OnTriggerEnter(Collider other) {
		if (!other.CompareTag("Looter")) {
			return;
		}

		// A gem counts towards the gems, anything else towards the looter's case payout.
		if (IsGem) {
			GameState.Instance.Gems++;
			FindObjectOfType<HighscoreUpdater>().NotifyGemLooted();
		} else {
			other.GetComponentInParent<CaseStateHolder>().State.PayoutCollected += Score;
		}

		foreach (LootEffect effect in GetComponents<LootEffect>()) {
			effect.Execute();
		}
		foreach (LooterEffect effect in other.GetComponents<LooterEffect>()) {
			effect.Execute(Score);
		}
		Destroy(gameObject);
	}
}
