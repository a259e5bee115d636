/*
 * Spawns one gem when the case's collected payout reaches a goal, then waits until that gem
 * instance is destroyed before setting the next goal. The indicator is shown whenever no gem is
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnGems : MonoBehaviour {

	public GameObject GemPrefab;
	public Transform SpawnPoint;
	public GameObject Indicator;

	private GameState gameState;
	private CaseState caseState;
	private GameObject currentGemInstance;
	private bool gemSpawned;
	private int currentGemGoal;

	public int CurrentGemGoal {
		get { return currentGemGoal; }
	}


	private void Start() {
		gameState = GameState.Instance;
		caseState = GetComponentInParent<CaseStateHolder>().State;
		determineNextGemGoal();
	}

	private void determineNextGemGoal() {
		// The goal sits 25 × (gems + 1) above the current payout. With 2 gems and 40 collected, it
		// is 3 × 25 + 40 = 115.
		int coinsGoalBase = (1 + gameState.Gems) * 25;
		currentGemGoal = coinsGoalBase + caseState.PayoutCollected;
	}

	private void Update() {

		if (gemSpawned) {
			// A destroyed Unity object compares equal to null, so taking the gem frees the slot
			// here.
			if (currentGemInstance == null) {
				gemSpawned = false;
				determineNextGemGoal();
			} else {
				return;
			}
		}

		if (gemGoalReached()) {
			currentGemInstance = Instantiate(GemPrefab);
			currentGemInstance.transform.SetParent(SpawnPoint, false);
			gemSpawned = true;
		}

	}

	private void LateUpdate() {
		bool shouldShowIndicator = !gemSpawned;
		if (Indicator.activeSelf != shouldShowIndicator) {
			Indicator.SetActive(shouldShowIndicator);
		}
	}


	private bool gemGoalReached() {
		return caseState.PayoutCollected >= currentGemGoal;
	}
}
