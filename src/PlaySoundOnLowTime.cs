/*
 * Starts the audio source once the time left falls to Threshold while the case runs, and stops it
 * when the case ends or a new case is assigned. Play is called whenever the source isn't playing,
 * so a clip that finishes is started again while time stays low.
 */
using UnityEngine;

public class PlaySoundOnLowTime : MonoBehaviour, CaseStateAssignable {

	public int Threshold;
	public AudioSource Source;

	private CaseState caseState;


	public void SetCaseState(CaseStateHolder caseStateHolder) {
		caseState = caseStateHolder.State;
		Source.Stop();
    }

	private void Update() {
		if (caseState == null) {
			return;
		}

		if (Source.isPlaying) {
			if (caseState.IsCaseOver()) {
				Source.Stop();
			}
		} else if (caseState.TimeLeft <= Threshold && !caseState.IsCaseOver()) {
			Source.Play();
		}
	}
}
