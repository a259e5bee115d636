/*
 * Snapshots a copy of the case state when it is assigned, then rewrites the text every frame,
 * comparing the starting coins with the current collected payout.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SummarizeCase : MonoBehaviour, CaseStateAssignable {

	private Text textField;
	private CaseState currentCaseState;
	private CaseState stateAtBegin;


	private void Start() {
		textField = GetComponent<Text>();
		textField.text = string.Empty;
	}

	private void Update() {
		if (stateAtBegin != null) {
			textField.text = makeSummary(stateAtBegin, currentCaseState);
		}
	}

	public void SetCaseState(CaseStateHolder caseStateHolder) {
		currentCaseState = caseStateHolder.State;
		// A copy, so later changes to the live state don't alter the starting values.
		stateAtBegin = new CaseState(currentCaseState);
	}


	private string makeSummary(CaseState start, CaseState end) {
		int coinIncome = end.PayoutCollected - start.Coins;
		// Starting with 20 coins and 30 collected gives an income of 10 and a factor of 0.5, shown
		// as "+50%".
		float incomeFactor = (float)coinIncome / start.Coins;
		return string.Format("Level {0} complete!\nCoins at start: {1}\nCoins at end: {2} ({3:+#%;-#%;+0%})", start.CaseNumber, start.Coins, end.PayoutCollected, incomeFactor);
	}
}
