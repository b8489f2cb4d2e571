using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Pans and pinch-zooms the single-player table camera only while the table view is open and the
/// game is not over.
/// </summary>
public class ZoomCameraSingle : MonoBehaviour {
	Touch[] touches;
	private bool invertMoveX = false;
	private bool invertMoveY = false;
	public float perspectiveZoomSpeed = 0.5f;
	public float orthoZoomSpeed = 0.5f;
	private float moveSensitivityX = 0.15f;
	private float moveSensitivityY = 0.15f;

	void Update () {
		if (PlaySingleS.instance.isKlik || PlaySingleS.instance.isLookMeja) {
			if (!GlobalVarSingleS.isGameKelar) {
				touches = Input.touches;
				moveCamByTouchDrag ();
				zoomCamByPinch ();
			}
		}
	}

	/// <summary>
	/// Clamping runs after Update so the position set by this frame's drag is pulled back inside
	/// the table bounds before rendering.
	/// </summary>
	void LateUpdate(){
		if (PlaySingleS.instance.isKlik || PlaySingleS.instance.isLookMeja) {
			if (!GlobalVarSingleS.isGameKelar) {
				Vector3 posn = transform.position;
				transform.position = new Vector3 (
					Mathf.Clamp (posn.x, -0.52f, 0.54f),
					transform.position.y, 
					Mathf.Clamp (posn.z, 1.29f, 1.36f));
			}
		}
	}

	void moveCamByTouchDrag(){
		// Move the cam based on the touch drag
		if (touches.Length == 1 && touches[0].phase==TouchPhase.Moved &&
			!GlobalVarSingleS.isTouchKartu) {
			Vector2 deltaPos = touches [0].deltaPosition;
			// Scaling by Time.deltaTime keeps pan speed tied to frame time; with 0.15 sensitivity
			// a 100 pixel drag at 60 fps moves about 0.25 units.
			float movementX = deltaPos.x * moveSensitivityX * Time.deltaTime;
			// By default the camera moves against the finger so the table appears to follow the
			// drag.
			movementX = invertMoveX ? movementX : movementX * -1;
			float movementY = deltaPos.y * moveSensitivityY * Time.deltaTime;
			movementY = invertMoveY ? movementY : movementY * -1;
			transform.position += new Vector3 (movementX, 0, movementY);
		}
	}

	void zoomCamByPinch(){
		// If there are two touches on the device...
		if (touches.Length == 2) {
			// Find the position in the previous frame of each touch.
			Vector2 touchZero = touches [0].position - touches [0].deltaPosition;
			Vector2 touchOne = touches [1].position - touches [1].deltaPosition;

			// Find the magnitude of the vector (the distance) between the touches in each frame.
			float prevTouchDeltaMag = (touchZero - touchOne).magnitude;
			float touchDeltaMag = (touches [0].position - touches [1].position).magnitude;

			// Find the difference in the distances between each frame.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

			// A perspective camera ignores orthographicSize, so only the branch matching the
			// camera mode has any effect.
			if (GetComponent<Camera> ().orthographic) {
				// ... change the orthographic size based on the change in distance between the touches.
				GetComponent<Camera>().orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;

				// Make sure the orthographic size never drops below zero.
				GetComponent<Camera>().orthographicSize = Mathf.Max(GetComponent<Camera>().orthographicSize, 0.1f);
			}
			else {
				// Otherwise change the field of view based on the change in distance between the touches.
				GetComponent<Camera>().fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;

				// Clamp the field of view to make sure it's between 40 and 60.
				GetComponent<Camera>().fieldOfView = Mathf.Clamp(GetComponent<Camera>().fieldOfView, 40f, 60f);
			}
		}
	}
}
