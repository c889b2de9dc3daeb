/*
 * Drives the player each frame: moves the CharacterController from the Horizontal and Vertical
 * axes, turns to face the ground point under the cursor, drops a flare on F, and uses E to attach
 * or detach a dead bear through the object's FixedJoint. The grabbed bear is kept in
 * lastBearDragged and in the static BearAI.DraggingBear until it is released.
 */
using System.Linq;
using UnityEngine;

public class MovementScript : MonoBehaviour {

	private CharacterController controller;
	private FlareManager flareManager;
	private Transform lastBearDragged;
	private TooltipManager tooltipManager;
	private float originalMovementSpeed;
	private float myMovementSpeed;

	private void Start() {
		controller = transform.GetComponent<CharacterController>();
		flareManager = GameObject.Find("FlareManager").GetComponent<FlareManager>();
		tooltipManager = GameObject.Find("Canvas").GetComponent<TooltipManager>();
		originalMovementSpeed = 3.33f;
		myMovementSpeed = originalMovementSpeed;
	}
	
	private void Update() {
		Vector3 moveDirection = new Vector3(0, 0, 0);
		moveDirection.z = Input.GetAxis("Vertical");
		moveDirection.x = Input.GetAxis("Horizontal");
		// Axis values run from -1 to 1, so holding full forward at 60 frames per second moves
		// about 3.33 / 60 ≈ 0.056 units per frame.
		controller.Move(moveDirection * Time.deltaTime * myMovementSpeed);

		Vector3 mousePosition = Input.mousePosition;
		Ray ray = Camera.main.ScreenPointToRay(mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) {
			if (hit.transform.tag == "Ground") {
				Vector3 groundPoint = hit.point;
				groundPoint.y = 0f;

				transform.LookAt(groundPoint);
				Vector3 euler = transform.localEulerAngles;
				euler = Vector3.Lerp(transform.localEulerAngles, euler, Time.deltaTime * 0.1f);
				// Only the yaw is kept, so the body never pitches toward the ground point.
				euler.x = 0f;
				euler.z = 0f;
				transform.localEulerAngles = euler;
			}
		}

		// check if player wants to throw a flare
		if (Input.GetKeyDown(KeyCode.F)) {
			flareManager.SetFlareAtPosition(transform.position);
		}

		// check if player wants to pick up the bear
		var bearCollider = Physics.OverlapSphere(transform.position, 2f).Where(x => x.name == "Base HumanHead").FirstOrDefault();
		BearAI bearai = null;
		GameObject foundBear = null;
		if (bearCollider != null) {
			foundBear = bearCollider.transform.root.gameObject;
			bearai = foundBear.transform.GetComponent<BearAI>();
			
			if (bearai.IsDead) {
				tooltipManager.ShowToolTip(null, "Drag the bear to the well by pressing E and shred it as an offering to the supreme god Ukko!");
			}
			else {
				// A living bear is ignored, so E can grab only dead ones.
				bearCollider = null;
			}
		}
		// E is for grabbing the bear
		if (Input.GetKeyDown(KeyCode.E)) {
			// An empty joint means nothing is being dragged, so E picks up; otherwise it releases.
			if (transform.GetComponent<FixedJoint>().connectedBody == null) {
				// pick up the bear
				if (bearCollider != null) {
					transform.GetComponent<FixedJoint>().connectedBody = bearCollider.GetComponent<Rigidbody>();
					bearai.GettingDragged = true;
					lastBearDragged = foundBear.transform;
					BearAI.DraggingBear = foundBear;
				}
			}
			else {
				// release bear
				transform.GetComponent<FixedJoint>().connectedBody = null;
				// lastBearDragged is set only when a bear is grabbed here, so it can still be null
				// on release.
				if (lastBearDragged != null) {
					lastBearDragged.GetComponent<BearAI>().GettingDragged = false;
					BearAI.DraggingBear = null;
				}
			}
		}
	}

	public void Running (bool running) {
		myMovementSpeed = originalMovementSpeed;
		if (running) {
			// Running raises the speed to 3.33 × 1.66 ≈ 5.53 units per second.
			myMovementSpeed = originalMovementSpeed * 1.66f;
		}
	}
}
