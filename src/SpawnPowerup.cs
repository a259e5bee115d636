/*
 * Spawns a powerup each time the coins spent since the last spawn reach CoinSpendInterval, and
 * multiplies the interval by IntervalGrowthFactor after each spawn. It also supplies a preview
 * mesh built from the prefab and a progress fraction. The indicator shows while no powerup is out.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnPowerup : MonoBehaviour, UnlockablePreview, Progressable {
    
    public GameObject PowerupPrefab;
    public Transform SpawnPoint;
    public int CoinSpendInterval;
    public float IntervalGrowthFactor = 1f;
    public GameObject Indicator;

    private CaseState caseState;
    private GameObject currentPowerupInstance;
    private bool powerupSpawned;
    private int lastCoinsSpent;

	
	private void Start() {
		caseState = GetComponentInParent<CaseStateHolder>().State;
	}
	
	private void Update() {
        if (powerupSpawned) {
			if (currentPowerupInstance == null) {
				powerupSpawned = false;
			} else {
				// While a powerup is out, the baseline follows CoinsSpent, so coins spent
				// meanwhile don't count toward the next one.
				lastCoinsSpent = caseState.CoinsSpent;
				return;
			}
		}

		if (caseState.CoinsSpent >= lastCoinsSpent + CoinSpendInterval) {
			lastCoinsSpent = caseState.CoinsSpent;

			currentPowerupInstance = Instantiate(PowerupPrefab);
			currentPowerupInstance.transform.SetParent(SpawnPoint, false);
			powerupSpawned = true;

			// With interval 10 and factor 1.2, the interval goes to 12, then RoundToInt(14.4) =
			// 14.
			CoinSpendInterval = Mathf.RoundToInt(CoinSpendInterval * IntervalGrowthFactor);
		}
	}

	private void LateUpdate() {
		bool shouldShowIndicator = !powerupSpawned;
		if (Indicator.activeSelf != shouldShowIndicator) {
			Indicator.SetActive(shouldShowIndicator);
		}
	}

	public Mesh GetPreviewMesh() {
		// Builds a new combined mesh from the prefab's filters on each call.
		return MeshCombiner.CombineMeshesFromChildrenFilters(PowerupPrefab);
	}

	public Matrix4x4 GetPreviewTransform() {
		return SpawnPoint.localToWorldMatrix;
	}

    public float GetProgress() {
        // Spent since the baseline divided by the interval: 6 of 12 gives 0.5. While a powerup is
        // out, the baseline tracks CoinsSpent, which keeps this at 0.
        return (float)(caseState.CoinsSpent - lastCoinsSpent) / CoinSpendInterval;
    }
}
