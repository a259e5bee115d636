/*
 * Plays the clip once for each new lowest coin count that falls to or below Threshold during a
 * case, and never when the count reaches zero. The level resets with every case assignment.
 */
using UnityEngine;

public class PlaySoundOnLowCoins : MonoBehaviour, CaseStateAssignable {
    public AudioClip Clip;
    public int Threshold = 3;

    private SoundEffectManager soundEffectManager;
    private CaseState caseState;
    private int highestCoinCountSignalled;

	// Use this for initialization
	void Start() {
        soundEffectManager = SoundEffectManager.Instance;
	}
	
    public void SetCaseState(CaseStateHolder caseStateHolder) {
        caseState = caseStateHolder.State;
        // With Threshold 3 and 10 coins this starts at 4, so drops to 3, 2 and 1 each play once.
        // Starting with 2 coins, only a drop to 1 plays.
        highestCoinCountSignalled = Mathf.Min(Threshold + 1, caseState.Coins);
    }

	// Update is called once per frame
	void Update() {
        if (caseState != null && caseState.Coins < highestCoinCountSignalled && caseState.Coins > 0) {
            highestCoinCountSignalled = caseState.Coins;
            soundEffectManager.Play(Clip);
        }
	}
}
