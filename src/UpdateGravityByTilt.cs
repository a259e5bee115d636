/*
 * While interaction is enabled, sets physics gravity each frame by tilting InitialGravity about
 * the view axis according to the device's sideways acceleration, mapping it through the main
 * camera, and blending by Factor.
 */
using UnityEngine;

public class UpdateGravityByTilt : MonoBehaviour {

    public Vector3 InitialGravity = new Vector3(0, -9.81f, 0);
    public float Factor = 1f;

	private GameState gameState;


	private void Start() {
		gameState = GameState.Instance;
	}

	private void Update() {
		if (!gameState.InteractionEnabled) {
			return;
		}

		float tilt = Input.acceleration.x;

		// Relative to camera view
		float angle = 90f * tilt;
		// An x acceleration of 0.5 gives a 45° rotation about Z.
		Vector3 tiltedGravity = Quaternion.AngleAxis(angle, Vector3.forward) * InitialGravity;

		// Determine gravity in screen axes
		Vector3 gravityInCoords = Camera.main.transform.TransformVector(tiltedGravity);
		
        // Factor 0 keeps InitialGravity and 1 uses the full tilted gravity. Lerp clamps values
        // outside 0 to 1.
        Physics.gravity = Vector3.Lerp(InitialGravity, gravityInCoords, Factor);
    }
}
