/*
 * Space widens the light to 160 degrees at three times its starting intensity. FixedUpdate then
 * eases both back toward the values read in Start, and once neither is above its original it snaps
 * them exactly and stops.
 */
using UnityEngine;

public class Spotlight : MonoBehaviour {

	private Light myLight;
	private float originalIntensity;
	private float originalAngle;
	private float deltaTimeMultiplier;
	private bool spotlightPowerup;
	
	private void Start() {
		myLight = transform.GetComponent<Light>();
		originalIntensity = myLight.intensity;
		originalAngle = myLight.spotAngle;
	}

	private void Update() {
		if (Input.GetKeyDown(KeyCode.Space)) {
			spotlightPowerup = true;
			myLight.spotAngle = 160f;
			myLight.intensity = originalIntensity * 3f;
			deltaTimeMultiplier = 0.2f;
		}
	}

	private void FixedUpdate() {
		// reduce light angle and intensity back to original
		if (spotlightPowerup) {
			myLight.spotAngle = Mathf.Lerp(myLight.spotAngle, originalAngle, Time.deltaTime * deltaTimeMultiplier);
			myLight.intensity = Mathf.Lerp(myLight.intensity, originalIntensity, Time.deltaTime * deltaTimeMultiplier);
			// The easing rate grows 5% per step (0.2, 0.21, 0.2205), so the return speeds up until
			// Lerp's clamped t reaches 1.
			deltaTimeMultiplier *= 1.05f;

			// back to original?
			if (myLight.spotAngle <= originalAngle && myLight.intensity <= originalIntensity) {
				spotlightPowerup = false;
				myLight.spotAngle = originalAngle;
				myLight.intensity = originalIntensity;
			}
		}
	}
}
