using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the texts of its object out over the last FadeDuration seconds of Lifetime, then destroys
/// the object. Disabled, it keeps the object as it is.
/// </summary>
public class FadingExpiry : MonoBehaviour {

	public float Lifetime = 3f;
	public float FadeDuration = 1f;

	private float age;


	private void Update() {
		age += Time.deltaTime;
		float alpha = Mathf.Clamp01((Lifetime - age) / FadeDuration);
		foreach (Text text in GetComponentsInChildren<Text>()) {
			Color color = text.color;
			color.a = alpha;
			text.color = color;
		}

		if (age >= Lifetime) {
			Destroy(gameObject);
		}
	}
}
