/*
 * Hides its children until both the gem count and the case number reach their thresholds, then
 * shows them again, removes any preview, queues the toast and disables itself. When no
 * CaseStateHolder parent exists, the case requirement counts as met. If the children are locked at
 * Start and unlocking during play is allowed, Update keeps polling. When the next gem would unlock
 * them, a preview mesh combined from their UnlockablePreview parts is placed.
 */
using UnityEngine;

public class UnlockByGameProgress : MonoBehaviour {

	public int CaseThreshold;
	public int GemThreshold;

	public string ToastText;
	public GameObject PreviewPrefab;
    public bool AllowUnlockDuringPlay = true;

    private GameState gameState;
    private CaseState caseState;
    private ToastManager toastManager;
    private GameObject currentPreview;


	private void Start() {
		gameState = GameState.Instance;
		CaseStateHolder caseStateHolder = GetComponentInParent<CaseStateHolder>();
		toastManager = ToastManager.Instance;

		if (CaseThreshold > 0 && caseStateHolder == null) {
			Debug.LogWarning("No CaseState present but a threshold was set.", this);
		}
		if (caseStateHolder != null) {
			caseState = caseStateHolder.State;
		}

		// Children that are already unlocked are never touched, and disabling here means Update
		// never polls them.
		if (!shouldBeUnlocked()) {
			disableChildren();
            if (!AllowUnlockDuringPlay) {
                enabled = false;
            } else {
                // The preview is only considered here, once at Start. Update doesn't place one
                // later.
                placeUnlockablePreviewIfApplicable();
            }
		} else {
            enabled = false;
        }
	}

	private bool shouldBeUnlocked() {
		return gameState.Gems >= GemThreshold && caseRequirementFulfilled();
	}

    private bool caseRequirementFulfilled() {
        return caseState == null || caseState.CaseNumber >= CaseThreshold;
    }

    private bool willBeUnlockedByNextGem() {
        // With GemThreshold 3 and 2 gems, 2 + 1 ≥ 3, so the preview is shown.
        return AllowUnlockDuringPlay && gameState.Gems + 1 >= GemThreshold && caseRequirementFulfilled();
    }

	private void Update() {
		if (shouldBeUnlocked()) {
            removePreviewIfPlaced();
            makeToastIfApplicable();
			enableChildren();
			enabled = false;
		}
	}

	private void disableChildren() {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}
	}

	private void enableChildren() {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(true);
		}
	}

    private void placeUnlockablePreviewIfApplicable() {
        if (currentPreview != null) return;
        if (!willBeUnlockedByNextGem()) return;
        if (PreviewPrefab == null) return;
        placeUnlockablePreview();
    }

    private void placeUnlockablePreview() {
        // Passing true matters because disableChildren has already deactivated these objects.
        var unlockablePreviews = GetComponentsInChildren<UnlockablePreview>(true);
        if (unlockablePreviews.Length == 0) {
            Debug.LogWarning("Tried to place unlockable preview, but no UnlockablePreview implementations found in children.", gameObject);
            return;
        }

        currentPreview = Instantiate(PreviewPrefab);
        currentPreview.transform.SetParent(transform);
        var meshFilter = currentPreview.GetComponent<MeshFilter>();

        MeshCombiner.CombinePreviews(unlockablePreviews, meshFilter);
	}

    private void removePreviewIfPlaced() {
        if (currentPreview != null) {
            Destroy(currentPreview);
        }
    }

    private void makeToastIfApplicable() {
        // An empty ToastText means no toast is queued.
        if (ToastText.Equals(string.Empty)) {
            return;
        }
        toastManager.QueueToast(ToastText);
    }
}
