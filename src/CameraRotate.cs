/*
 * Turns the camera left or right while an on-screen button is held, keeping the yaw within 33
 * degrees either side of a starting angle, on every frame that the active game mode's play state
 * allows. initAwalRotX sets the starting angles and the yaw bounds. btnDown and btnUp set the held
 * flags that rotateCamByAcc reads each frame from Update. centerRotateY moves the target yaw
 * without changing the bounds, and setLockRotCam toggles a freeze.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour {
	public float Rotation_Speed;
	public float Rotation_Friction;
	public float Rotation_Smoothness;
	private float Resulting_Value_from_InputX,Resulting_Value_from_InputY;
	private Quaternion Quaternion_Rotate_From,Quaternion_Rotate_To;
	public float terkecil,terbesar;
	public bool isLock;
	private bool isLeftClick,isRightClick;

	/// <summary>
	/// Stores the target pitch and yaw and derives the yaw window from the yaw; for example, nilaiY
	/// 90 gives terkecil 57 and terbesar 123.
	/// </summary>
	public void initAwalRotX(float nilaiX,float nilaiY){
		Resulting_Value_from_InputX = nilaiX;
		Resulting_Value_from_InputY = nilaiY;
		float TempTerkecil = Resulting_Value_from_InputY - 33f;
		float TempTerbesar = Resulting_Value_from_InputY + 33f;
		Debug.Log ("nilaiY: " + nilaiY + ", TempTerkecil: " + TempTerkecil + ", TempTerbesar: " + TempTerbesar);
		if (TempTerkecil < TempTerbesar) {
			terkecil = TempTerkecil;
			terbesar = TempTerbesar;
		} else {
			terkecil = TempTerbesar;
			terbesar = TempTerkecil;
		}
	}

	public void setLockRotCam(){
		isLock = !isLock;
	}

	void Update () {
		// modeGame 0, 2 and 3 each pick the play-state singleton whose flags gate rotation; any
		// other mode leaves the camera untouched.
		if (PlayerStatS.instance.modeGame == 0) {
			if (PlaySingleS.instance.isPlayerCreate && !PlaySingleS.instance.isKlik && !PlaySingleS.instance.isLookMeja &&
				!GlobalVarSingleS.isGameKelar && !isLock) {
				rotateCamByAcc ();
			}
		} else if (PlayerStatS.instance.modeGame == 2) {
			if (PlayMultiS.instance.isPlayerCreate && !PlayMultiS.instance.isKlik && !PlayMultiS.instance.isLookMeja &&
				!GlobalVarMultiS.isGameKelar && !isLock) {
				rotateCamByAcc ();
			}
		} else if (PlayerStatS.instance.modeGame == 3) {
			if (PlayMMS.instance.isPlayerCreate && !PlayMMS.instance.isKlik && !PlayMMS.instance.isLookMeja &&
				!GlobalVarMMS.isGameKelar && !isLock) {
				rotateCamByAcc ();
			}
		}
	}

	void rotateCamByAcc(){
		// The pitch is forced to 21.32 every frame, so the X passed to initAwalRotX only lasts
		// until the first rotating frame.
		Resulting_Value_from_InputX = 21.32f;
		// Right wins when both buttons are held. The bound is checked before the step, so yaw can
		// pass terbesar by one step; the clamp below keeps the actual target inside the window.
		if (isRightClick && 
			Resulting_Value_from_InputY<terbesar) {
			Resulting_Value_from_InputY += (0.5f * Rotation_Speed) * Rotation_Friction;
		} else if (isLeftClick && 
			Resulting_Value_from_InputY>terkecil) {
			Resulting_Value_from_InputY += (-0.5f * Rotation_Speed) * Rotation_Friction;
		}
		Quaternion_Rotate_From = transform.rotation;
		Quaternion_Rotate_To = Quaternion.Euler (Resulting_Value_from_InputX, Mathf.Clamp(Resulting_Value_from_InputY,terkecil,terbesar), 0f);
		// Lerp eases toward the target by deltaTime times Rotation_Smoothness each frame; a factor
		// of 1 or more snaps straight to it.
		transform.rotation = Quaternion.Lerp (Quaternion_Rotate_From, Quaternion_Rotate_To, Time.deltaTime * Rotation_Smoothness);
	}

	public void centerRotateY(float nilai){
		Resulting_Value_from_InputY = nilai;
	}

	/// <summary>
	/// Any index other than 0 counts as the right button.
	/// </summary>
	public void btnDown(int ke){
		if (ke == 0) {
			isLeftClick = true;
		} else {
			isRightClick = true;
		}
	}

	public void btnUp(int ke){
		if (ke == 0) {
			isLeftClick = false;
		} else {
			isRightClick = false;
		}
	}
}
