/*
 * On a pointer press over this object, if the case can pay for a coin and interaction is enabled,
 * charges the case and spawns a coin at the raycast hit point. The coin is aligned with and
 * parented to this object and given a random spin.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpawnCoinOnClick : MonoBehaviour, IPointerDownHandler {

	public GameObject CoinPrefab;
	public float RandomRotationStrength = 1f;

	private GameState gameState;
	private CaseStateHolder caseStateHolder;


	private void Start() {
		gameState = GameState.Instance;
		caseStateHolder = GetComponentInParent<CaseStateHolder>();
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (caseStateHolder.State.CanPayForCoin && gameState.InteractionEnabled) {
			caseStateHolder.PayForCoin();

			GameObject instance = Instantiate(CoinPrefab);
			instance.transform.position = eventData.pointerPressRaycast.worldPosition;
			instance.transform.rotation = transform.rotation;
			// Passing true keeps the world position from the raycast hit when reparenting.
			instance.transform.SetParent(transform, true);

			if (RandomRotationStrength > 0) {
				// The prefab needs a Rigidbody on itself or a child for the torque.
				instance.GetComponentInChildren<Rigidbody>().AddTorque(Random.onUnitSphere * RandomRotationStrength);
			}
		}
	}
}
