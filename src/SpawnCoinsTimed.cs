/*
 * Spawns a coin at this object's position every Interval seconds of level time, parented to it and
 * given a random spin.
 */
using UnityEngine;

public class SpawnCoinsTimed : MonoBehaviour {
	
	public GameObject CoinPrefab;
	public float Interval = 1f;
	public float RandomRotationStrength = 1f;

	private float lastSpawn;
	
	
	private void Update() {
		// lastSpawn starts at 0, so the first coin comes at Interval seconds. At most one coin
		// spawns per frame, and the timer restarts from the actual spawn time.
		if (Time.timeSinceLevelLoad < lastSpawn+Interval) {
            return;
        }
      	
		GameObject instance = Instantiate(CoinPrefab);
		instance.transform.position = transform.position;
		instance.transform.rotation = transform.rotation;
		instance.transform.SetParent(transform, true);

		if (RandomRotationStrength > 0) {
			instance.GetComponentInChildren<Rigidbody>().AddTorque(Random.onUnitSphere * RandomRotationStrength);
		}

        lastSpawn = Time.timeSinceLevelLoad;
    }
}
