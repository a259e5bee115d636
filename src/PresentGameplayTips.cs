/*
 * Shows one-time tip toasts. A runtime tip is checked each frame while no toast is showing. When a
 * new case state replaces the previous one, at most one end-of-level tip about the finished case
 * is shown. Each tip's flag is set from MakeToastIfNoneActive's result, so a tip that could not be
 * shown stays eligible. The end-of-level checks run in priority order and stop at the first
 * eligible tip.
 */
using UnityEngine;

public class PresentGameplayTips : MonoBehaviour, CaseStateAssignable {

    private CaseState currentCaseState;
    private GameObject currentCase;

    private GameState gameState;
    private ToastManager toastManager;

    private bool warnedNoInteraction;
    private bool warnedUntakenGems;
    private bool warnedSpawnGems;
    private bool warnedUnspentCoins;
    private bool warnedSlowProgress;


    void Start() {
        gameState = GameState.Instance;
        toastManager = ToastManager.Instance;
    }

    void Update() {
        if (toastManager.IsToastActive) {
            return;
        }

        givePossibleRuntimeTips();
    }

    public void SetCaseState(CaseStateHolder caseStateHolder) {
        // This runs before the fields are replaced, so the checks read the finished case and its
        // object. On the first assignment there is no previous case to judge.
        if (currentCaseState != null && !toastManager.IsToastActive) {
            givePossibleEndOfLevelTips();
        }

        currentCaseState = caseStateHolder.State;
        currentCase = caseStateHolder.gameObject;
    }

    private void givePossibleRuntimeTips() {
        // Only on case 1, when play hasn't started and more than 5 has passed on TimeSinceLoad.
        if (!warnedNoInteraction && !currentCaseState.UserStartedPlaying && currentCaseState.CaseNumber == 1 && currentCaseState.TimeSinceLoad > 5) {
            warnedNoInteraction = toastManager.MakeToastIfNoneActive("Tap here to drop coins.");
            return;
        }
    }

    private void givePossibleEndOfLevelTips() {
        if (!warnedUntakenGems && untakenGemsPresent()) {
            warnedUntakenGems = toastManager.MakeToastIfNoneActive("Take gems by hitting them with coins.");
            return;
        }
        // Requires no gems yet, a SpawnGems in the case and no gem left untaken, so it never
        // overlaps the untaken-gems tip.
        if (!warnedSpawnGems && gameState.Gems == 0 && gemSpawnerPresent() && !untakenGemsPresent()) {
            warnedSpawnGems = toastManager.MakeToastIfNoneActive("Score enough coins to spawn gems, they are important!");
            return;
        }
        if (!warnedUnspentCoins && currentCaseState.Coins > 0) {
            warnedUnspentCoins = toastManager.MakeToastIfNoneActive(string.Format("You lost {0} unspent coins!", currentCaseState.Coins));
            return;
        }
        if (!warnedSlowProgress && isSlowProgress(currentCaseState.CaseNumber, gameState.Gems)) {
            warnedSlowProgress = toastManager.MakeToastIfNoneActive("Earn gems to keep up with increasing difficulty.");
            return;
        }
    }

    private bool untakenGemsPresent() {
        // Without the includeInactive argument, only LootOnContact components on active objects
        // are found.
        var lootables = currentCase.GetComponentsInChildren<LootOnContact>();
        foreach (LootOnContact lo in lootables) {
            if (lo.IsGem) {
                return true;
            }
        }
        return false;
    }

    private bool gemSpawnerPresent() {
        return currentCase.GetComponentInChildren<SpawnGems>() != null;
    }

    private bool isSlowProgress(int caseNumber, int gems) {
        // Case 5 with 0 gems is slow, case 7 with 1 gem is slow, and case 7 with 2 gems is not.
        return (caseNumber > 4 && gems < 1) || (caseNumber > 6 && gems < 2);
    }
}
