using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HighscoreHudEffects : MonoBehaviour {

    public GameObject ConfettiPrefab;
    public RectTransform CoinConfettiSpawnpoint;
    public RectTransform GemConfettiSpawnpoint;

    [Header("Text color animation")]
    public Text CoinText;
    public Text GemText;
    [Tooltip("Colors to cycle through")]
    public Gradient AnimationColors;
    [Tooltip("Duration of one cycle")]
    public float AnimationCycleDuration = 1f;
    [Tooltip("Duration of the animation")]
    public float AnimationTotalDuration = 1f;

    /// <summary>
    /// Confetti plus a colour cycle on the coin text.
    /// </summary>
    public void OnCoinHighscore(int coins) {
        spawnConfetti(CoinConfettiSpawnpoint);
        StartCoroutine(animateColor(CoinText));
    }

    public void OnGemHighscore(int gems) {
        spawnConfetti(GemConfettiSpawnpoint);
        StartCoroutine(animateColor(GemText));
    }

    /// <summary>
    /// Passing false keeps the prefab's local layout relative to the spawn point.
    /// </summary>
    private void spawnConfetti(Transform parent) {
        GameObject instance = Instantiate(ConfettiPrefab);
        instance.transform.SetParent(parent, false);
    }

    // Each text's colour from before its first animation, so that an animation started while
    // another runs on the same text doesn't take the animated colour for the original.
    private readonly Dictionary<Text, Color> originalColors = new Dictionary<Text, Color>();

    private IEnumerator animateColor(Text text) {
        if (!originalColors.ContainsKey(text)) {
            originalColors[text] = text.color;
        }
        Color originalColor = originalColors[text];
        // One step per frame for the total duration. Afterwards the original colour is restored.
        for (float t = 0f; t < AnimationTotalDuration; t += Time.deltaTime) {
            // Cycle position normalised to 0..1. With a 1 s cycle, t 1.25 samples 0.25.
            text.color = AnimationColors.Evaluate(t % AnimationCycleDuration / AnimationCycleDuration);
            yield return null;
        }
        text.color = originalColor;
    }
}
