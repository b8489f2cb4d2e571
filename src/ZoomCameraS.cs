using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Mode-aware table camera for modes 0, 2 and 3; it pans only and does not call its pinch zoom.
/// </summary>
public class ZoomCameraS : MonoBehaviour {
	Touch[] touches;
	private bool invertMoveX = false;
	private bool invertMoveY = false;
	public float perspectiveZoomSpeed = 0.5f;
	public float orthoZoomSpeed = 0.5f;
	private float moveSensitivityX = 0.15f;
	private float moveSensitivityY = 0.15f;

	void Update () {
		// Each line is one mode: its table view must be open and its game not over.
		if ((PlayerStatS.instance.modeGame == 0 && (PlaySingleS.instance.isKlik || PlaySingleS.instance.isLookMeja) && !GlobalVarSingleS.isGameKelar) ||
			(PlayerStatS.instance.modeGame == 2 && (PlayMultiS.instance.isKlik || PlayMultiS.instance.isLookMeja) && !GlobalVarMultiS.isGameKelar) ||
			(PlayerStatS.instance.modeGame == 3 && (PlayMMS.instance.isKlik || PlayMMS.instance.isLookMeja) && !GlobalVarMMS.isGameKelar)) {
			touches = Input.touches;
			moveCamByTouchDrag ();
		}
	}

	/// <summary>
	/// Bounds here are looser than the other scripts, x from -1 to 1 and z from 1 to 2, applied
	/// after the drag moves the camera.
	/// </summary>
	void LateUpdate(){
		if ((PlayerStatS.instance.modeGame == 0 && (PlaySingleS.instance.isKlik || PlaySingleS.instance.isLookMeja) && !GlobalVarSingleS.isGameKelar) ||
			(PlayerStatS.instance.modeGame == 2 && (PlayMultiS.instance.isKlik || PlayMultiS.instance.isLookMeja) && !GlobalVarMultiS.isGameKelar) ||
			(PlayerStatS.instance.modeGame == 3 && (PlayMMS.instance.isKlik || PlayMMS.instance.isLookMeja) && !GlobalVarMMS.isGameKelar)) {
			Vector3 posn = transform.position;
			transform.position = new Vector3 (
				Mathf.Clamp (posn.x, -1f, 1f),
				transform.position.y,
				Mathf.Clamp (posn.z, 1f, 2f));
		}
	}

	void moveCamByTouchDrag(){
		if (touches.Length == 1) {
			// Move the cam based on the touch drag
			if (touches[0].phase==TouchPhase.Moved && PlayerStatS.instance.modeGame == 0 &&
				!GlobalVarSingleS.isTouchKartu
				|| (PlayerStatS.instance.modeGame == 2 && !GlobalVarMultiS.isTouchKartu) ||
				(PlayerStatS.instance.modeGame == 3 && !GlobalVarMMS.isTouchKartu)) {
				// A stationary or just-begun touch has zero deltaPosition, so it adds no movement.
				Vector2 deltaPos = touches [0].deltaPosition;
				float movementX = deltaPos.x * moveSensitivityX * Time.deltaTime;
				movementX = invertMoveX ? movementX : movementX * -1;
				float movementY = deltaPos.y * moveSensitivityY * Time.deltaTime;
				movementY = invertMoveY ? movementY : movementY * -1;
				transform.position += new Vector3 (movementX, 0, movementY);
			}
		}
	}

	/// <summary>
	/// Only called from nowhere in this class; pinch does nothing here as it stands.
	/// </summary>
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
