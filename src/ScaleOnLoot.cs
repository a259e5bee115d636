/*
 * Each time score is gained, multiplies the subject's local scale per axis by Direction raised to
 * that score, then clamps the result between MinScale and MaxScale. A positive Limit caps the
 * total score handled and disables the component once it is used up, after which Execute ignores
 * calls. A Limit of 0 means no cap.
 */
using UnityEngine;

public class ScaleOnLoot : MonoBehaviour, LooterEffect {

    [Tooltip("Optional, defaults to self. Can be used to scale a parent or a different element altogether.")]
    public Transform Subject;

    [Header("Limits")]
    [Tooltip("The amount of score that is handled before ceasing to scale.")]
    public int Limit;
    private int limitLeft;

    [Tooltip("Amount to scale (relatively) for every point of score gained. Set values below one for shrinking.")]
    public Vector3 Direction = Vector3.one;
    public Vector3 MinScale = Vector3.zero;
    public Vector3 MaxScale = Vector3.one * float.PositiveInfinity;


    void Start() {
        if (Subject == null) {
            Subject = transform;
        }
        limitLeft = Limit;
    }

    public void Execute(int scoreGained) {
        if (!enabled || !Subject.gameObject.activeInHierarchy) {
            return;
        }

        int scoreToHandle;
        // Limit 0 means every point is handled. limitLeft is still reduced below, but it is only
        // checked when Limit is positive.
        if (Limit == 0) {
            scoreToHandle = scoreGained;
        } else {
            // With Limit 5, 3 points already handled and a gain of 3, limitLeft is 2, so only 2
            // points scale.
            scoreToHandle = Mathf.Min(scoreGained, limitLeft);
        }

        Vector3 scale = Subject.transform.localScale;

        // Direction (1.1, 1, 1) with 2 points multiplies x by 1.21 and leaves y and z unchanged.
        scale.Scale(scalePow(Direction, scoreToHandle));
        Subject.transform.localScale = Vector3.Min(Vector3.Max(MinScale, scale), MaxScale);

        // perform deduction & disable if necessary (limited)
        limitLeft -= scoreToHandle;
        if (Limit > 0 && limitLeft <= 0) {
            enabled = false;
        }
    }

	private Vector3 scalePow(Vector3 input, int exponent) {
		return new Vector3(
			Mathf.Pow(input.x, exponent),
			Mathf.Pow(input.y, exponent),
			Mathf.Pow(input.z, exponent)
		);
	}
}
