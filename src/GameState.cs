using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the gems and screws one case after another into view. Runs after the other scripts, since
/// Highscore's caches exist only after its Start.
/// </summary>
[DefaultExecutionOrder(100)]
public class GameState : MonoBehaviour {

	public int Gems;
	public bool InteractionEnabled = true;
	public GameObject CasePrefab;
	public ScrewMovement Screw;

	private CaseStateHolder currentCase;

	public static GameState Instance {
		get {
			// Throws if no object has the GameState tag.
			return GameObject.FindGameObjectWithTag("GameState").GetComponent<GameState>();
		}
	}


	private void Start() {
		StartNextCase();
	}

	/// <summary>
	/// The next case starts with the previous case's payout as its coins.
	/// </summary>
	public void StartNextCase() {
		CaseStateHolder previousCase = currentCase;

		// Placed so that the screw's next step brings it to where the screw started.
		GameObject instance = Instantiate(CasePrefab);
		instance.transform.SetParent(Screw.transform, false);
		instance.transform.localRotation = Quaternion.Inverse(Screw.GetWorldRotationDeltaForNextStep());
		instance.transform.localPosition = instance.transform.localRotation * -Screw.GetWorldPositionDeltaForNextStep();

		// The prefab's own state is the template, for the time and the first case's coins.
		currentCase = instance.GetComponent<CaseStateHolder>();
		currentCase.State = new CaseState(CasePrefab.GetComponent<CaseStateHolder>().State);
		currentCase.State.CaseNumber = previousCase == null ? 1 : previousCase.State.CaseNumber + 1;
		if (previousCase != null) {
			currentCase.State.Coins = previousCase.State.PayoutCollected;
		}

		foreach (CaseStateAssignable assignable in FindObjectsOfType<MonoBehaviour>(true).OfType<CaseStateAssignable>()) {
			assignable.SetCaseState(currentCase);
		}
		StartCoroutine(transitionFrom(previousCase));
	}

	private IEnumerator transitionFrom(CaseStateHolder previousCase) {
		InteractionEnabled = false;
		Light[] fadeOut = previousCase == null ? new Light[0] : previousCase.GetComponentsInChildren<Light>();
		yield return Screw.TransitionToNextStep(fadeOut, currentCase.GetComponentsInChildren<Light>());
		if (previousCase != null) {
			Destroy(previousCase.gameObject);
		}
		InteractionEnabled = true;
	}
}
