/*
 * Records the highest coin count and case number each time a case state is assigned, and the gem
 * count each time a gem is looted. It triggers the HUD effect only when a stored record is
 * actually beaten.
 */
using UnityEngine;

public class HighscoreUpdater : MonoBehaviour, CaseStateAssignable {

	public Highscore HighscoreHolder;
    public HighscoreHudEffects HudEffects;

    private GameState gameState;


	private void Start() {
		gameState = GameState.Instance;
	}

	public void SetCaseState(CaseStateHolder caseStateHolder) {
		// A stored coin score of 0 counts as no earlier record, so the first coin record ever set
		// plays no effect.
		bool noEarlierCoinRecord = HighscoreHolder.GetScore("Coins") == 0;
		bool setOk = HighscoreHolder.SetScoreIfGreater("Coins", caseStateHolder.State.Coins);
		HighscoreHolder.SetScoreIfGreater("Cases", caseStateHolder.State.CaseNumber);

		if (!noEarlierCoinRecord && setOk) {
            HudEffects.OnCoinHighscore(caseStateHolder.State.Coins);
        }
	}

	public void NotifyGemLooted() {
		if (HighscoreHolder.SetScoreIfGreater("Gems", gameState.Gems)) {
            HudEffects.OnGemHighscore(gameState.Gems);
        }
	}
}
