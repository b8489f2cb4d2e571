/*
 * Handles one two-valued piece once it is played. cekNilai snaps the piece onto one of two drop
 * points and turns it according to which half matches that end's value. getRotatekartuArena then
 * records it as that end's previous piece. The mouse callbacks let the player drag the piece's
 * yaw, and LateUpdate keeps that yaw inside the window built by initRotAwal. Every handler
 * branches on PlayerStatS.instance.modeGame (0, 2 or 3) to reach the matching global and play
 * classes, and InitAwal must run before any of them.
 */
using UnityEngine;

public class KartuDropS : MonoBehaviour {
	private Camera cam;
	private float posAwal;
	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 scanPos;
	private float baseAngle;

	/// <summary>
	/// Yaw stored for end 0 and end 1 of this component by getRotatekartuArena; cekNilai adds 90 to
	/// it when a piece whose halves both equal that end's value is placed there.
	/// </summary>
	private float kartuPrev0;
	private float kartuPrev1;

	private GameObject posDrop0;
	private GameObject posDrop1;
	private GameObject lookAtA0;
	private GameObject lookAtA1;
	private GameObject RotSprite;
	/// <summary>
	/// Set by cekNilai. While the flag for the end in posisiKartu is true, OnMouseDrag does not
	/// turn the piece and initRotAwal hides RotSprite.
	/// </summary>
	public bool isBalak0 = false;//true jika get kartu balak/saru/besar
	public bool isBalak1 = false;
	public int posisiKartu;//pos kartu saat ini, 0: drop di Drop0, 1:Drop di drop1

	/// <summary>
	/// Per-end counters for rotateForAutoDrop; they cycle through 1 to 4 and choose the auto-drop
	/// yaw offset.
	/// </summary>
	private int jumDrop0;
	private int jumDrop1;
	private Vector3 oriRot;
	private Vector3 lookPos;

	/// <summary>
	/// Yaw bounds set by initRotAwal. Both stay 0 until it runs, but LateUpdate clamps against them
	/// from the first drop on.
	/// </summary>
	private float terkecil;
	private float terbesar;

	/// <summary>
	/// Looks up the drop points and aim targets by tag, and takes RotSprite as child 6 of child 0.
	/// GetChild throws if the hierarchy lacks those children.
	/// </summary>
	public void InitAwal (){
		cam = Camera.main;
		posDrop0 = GameObject.FindGameObjectWithTag ("posDrop0");
		posDrop1 = GameObject.FindGameObjectWithTag ("posDrop1");
		lookAtA0 = GameObject.FindGameObjectWithTag ("lookAtA0");
		lookAtA1 = GameObject.FindGameObjectWithTag ("lookAtA1");
		RotSprite = transform.GetChild (0).GetChild (6).gameObject;
		print (""+posDrop0+", "+posDrop0+", "+lookAtA0+", "+lookAtA1);
	}

	void initRot(){
		oriRot = transform.eulerAngles;
	}

	/// <summary>
	/// On release, RotSprite returns to image 0 and the mode's touch flag clears. On the first drop
	/// (dropKe 0), both click flags are set before ConfirmDropKartu runs. A true isKlik1 also makes
	/// rotateForAutoDrop skip its turn.
	/// </summary>
	void OnMouseUp(){
		RotSprite.GetComponent<ListSprite>().changeSprite(0);

		if(PlayerStatS.instance.modeGame == 0){
			GlobalVarSingleS.isTouchKartu = false;
			if (GlobalVarSingleS.dropKe==0) {
				PlaySingleS.instance.isKlik = true;
				PlaySingleS.instance.isKlik1 = true;
			}
			PlaySingleS.instance.ConfirmDropKartu ();
		}else if(PlayerStatS.instance.modeGame == 2){
			GlobalVarMultiS.isTouchKartu = false;
			if (GlobalVarMultiS.dropKe==0) {
				PlayMultiS.instance.isKlik = true;
				PlayMultiS.instance.isKlik1 = true;
			}
			PlayMultiS.instance.ConfirmDropKartu ();
		}else if(PlayerStatS.instance.modeGame == 3){
			GlobalVarMMS.isTouchKartu = false;
			if (GlobalVarMMS.dropKe==0) {
				PlayMMS.instance.isKlik = true;
				PlayMMS.instance.isKlik1 = true;
			}
			PlayMMS.instance.ConfirmDropKartu ();
		}
	}

	/// <summary>
	/// Shows image 1 on RotSprite and raises the active mode's isTouchKartu until OnMouseUp lowers
	/// it.
	/// </summary>
	void OnMouseDown(){
		RotSprite.GetComponent<ListSprite>().changeSprite(1);
		if(PlayerStatS.instance.modeGame == 0){
			GlobalVarSingleS.isTouchKartu = true;
		}else if(PlayerStatS.instance.modeGame == 2){
			GlobalVarMultiS.isTouchKartu = true;
		}else if(PlayerStatS.instance.modeGame == 3){
			GlobalVarMMS.isTouchKartu = true;
		}
	}

	/// <summary>
	/// Builds a 90 degree yaw window centred on the current yaw. Because y - 45 is always below y +
	/// 45, terkecil takes the lower bound. For a yaw of 20 the bounds are -25 and 65.
	/// </summary>
	public void initRotAwal(){
		if (transform.eulerAngles.y - 45f < transform.eulerAngles.y + 45f) {
			terkecil = transform.eulerAngles.y - 45f;
			terbesar = transform.eulerAngles.y + 45f;
		}else{
			terkecil = transform.eulerAngles.y + 45f;
			terbesar = transform.eulerAngles.y - 45f;
		}


		// The && binds tighter than ||, so this reads (isBalak0 at end 0) or (isBalak1 at end 1).
		// Such a piece loses its RotSprite, and its bounds are left unshifted.
		if (isBalak0 && posisiKartu == 0 || isBalak1 && posisiKartu == 1) {
			RotSprite.SetActive (false);
		}else{
			RotSprite.SetActive (true);
			// The lower bound goes negative only when the yaw is below 45. Adding 360 to both
			// bounds keeps the width at 90: for example, -25 and 65 become 335 and 425, and
			// Mathf.DeltaAngle in LateUpdate treats 425 as 65.
			if ( terkecil < 0) {
				terkecil += 360;
				terbesar += 360;	
			}
			if ( terbesar <0 ) {
				terkecil += 360;
				terbesar += 360;	
			}
		}
		print ("terkecil: " + terkecil + ", terbesar: " + terbesar+", EA: "+transform.eulerAngles.y);
	}

	/// <summary>
	/// Clamps yaw, compared the short way round, every frame after the first drop of the round;
	/// the 1.5 degree margin pushes the tile back inside so it does not sit exactly on a bound.
	/// </summary>
	void LateUpdate(){
		if (PlayerStatS.instance.modeGame == 0) {
			if (GlobalVarSingleS.dropKe > 0) {
				// With bounds 335 and 425, a yaw of 330 gives DeltaAngle -5 and is set to 336.5. A
				// yaw of 70 passes this test (95) but gives DeltaAngle(425, 70) = 5 below, so it
				// is set to 423.5, which Unity stores as 63.5.
				if (Mathf.DeltaAngle (terkecil, transform.eulerAngles.y) <= 0) {
					transform.eulerAngles = new Vector3 (transform.eulerAngles.x, terkecil + 1.5f, transform.eulerAngles.z);
				}
				if (Mathf.DeltaAngle (terbesar, transform.eulerAngles.y) >= 0) {
					transform.eulerAngles = new Vector3 (transform.eulerAngles.x, terbesar - 1.5f, transform.eulerAngles.z);
				}
			}
		}else if (PlayerStatS.instance.modeGame == 2) {
			if (GlobalVarMultiS.dropKe > 0) {
				if (Mathf.DeltaAngle (terkecil, transform.eulerAngles.y) <= 0) {
					transform.eulerAngles = new Vector3 (transform.eulerAngles.x, terkecil + 1.5f, transform.eulerAngles.z);
				}
				if (Mathf.DeltaAngle (terbesar, transform.eulerAngles.y) >= 0) {
					transform.eulerAngles = new Vector3 (transform.eulerAngles.x, terbesar - 1.5f, transform.eulerAngles.z);
				}
			}
		}else if (PlayerStatS.instance.modeGame == 3) {
			if (GlobalVarMMS.dropKe > 0) {
				if (Mathf.DeltaAngle (terkecil, transform.eulerAngles.y) <= 0) {
					transform.eulerAngles = new Vector3 (transform.eulerAngles.x, terkecil + 1.5f, transform.eulerAngles.z);
				}
				if (Mathf.DeltaAngle (terbesar, transform.eulerAngles.y) >= 0) {
					transform.eulerAngles = new Vector3 (transform.eulerAngles.x, terbesar - 1.5f, transform.eulerAngles.z);
				}
			}
		}
		
		
	}

	/// <summary>
	/// Turns mouse motion into yaw at 20 degrees per axis unit, converted to radians for this
	/// two-argument RotateAround overload. The horizontal and vertical axes act with opposite
	/// signs. For example, Mouse X 0.5 and Mouse Y 0.25 at end 0 give 10 - 5 = 5 degrees, and end 1
	/// mirrors both signs. The piece never turns on the first drop, or while it is flagged balak at
	/// its own end.
	/// </summary>
	void OnMouseDrag() {
		if (PlayerStatS.instance.modeGame == 0) {
			float rotX = Input.GetAxis ("Mouse X")* 20 * Mathf.Deg2Rad;
			float rotY = Input.GetAxis ("Mouse Y")* 20 * Mathf.Deg2Rad;
			if (GlobalVarSingleS.dropKe == 0) {
				//nothing
			}else{
				if (!isBalak0 && posisiKartu == 0 || !isBalak1 && posisiKartu == 1) {
					if (posisiKartu == 0) {
						transform.RotateAround (Vector3.up, rotX);
						transform.RotateAround (Vector3.up, -rotY);
					}else{
						transform.RotateAround (Vector3.up, -rotX);
						transform.RotateAround (Vector3.up, rotY);
					}
				}
			}
		}else
		if (PlayerStatS.instance.modeGame == 2) {
			float rotX = Input.GetAxis ("Mouse X")* 20 * Mathf.Deg2Rad;
			float rotY = Input.GetAxis ("Mouse Y")* 20 * Mathf.Deg2Rad;
			if (GlobalVarMultiS.dropKe == 0) {
				//nothing
			}else{
				if (!isBalak0 && posisiKartu == 0 || !isBalak1 && posisiKartu == 1) {
					if (posisiKartu == 0) {
						transform.RotateAround (Vector3.up, rotX);
						transform.RotateAround (Vector3.up, -rotY);
					}else{
						transform.RotateAround (Vector3.up, -rotX);
						transform.RotateAround (Vector3.up, rotY);
					}
				}
			}
		}else
		if (PlayerStatS.instance.modeGame == 3) {
			float rotX = Input.GetAxis ("Mouse X")* 20 * Mathf.Deg2Rad;
			float rotY = Input.GetAxis ("Mouse Y")* 20 * Mathf.Deg2Rad;
			if (GlobalVarMMS.dropKe == 0) {
				//nothing
			}else{
				if (!isBalak0 && posisiKartu == 0 || !isBalak1 && posisiKartu == 1) {
					if (posisiKartu == 0) {
						transform.RotateAround (Vector3.up, rotX);
						transform.RotateAround (Vector3.up, -rotY);
					}else{
						transform.RotateAround (Vector3.up, -rotX);
						transform.RotateAround (Vector3.up, rotY);
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Places the piece at drop point posKe. nkbaOut and nkbbOut are the current values at ends 0
	/// and 1, and nkba and nkbb are the piece's top and bottom halves. The both-halves-equal test
	/// comes first. In that case the piece is set crosswise at the stored yaw + 90, its child is
	/// centred and it is flagged balak. If no half matches, the piece is not moved and its balak
	/// flag keeps its old value.
	/// </summary>
	public void cekNilai(int posKe){
		posisiKartu = posKe;
		int nkbaOut = posDrop0.GetComponent<KartuDiArena> ().nilai;
		int nkbbOut = posDrop1.GetComponent<KartuDiArena> ().nilai;
		int nkba = transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartuAtas;
		int nkbb = transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartuBawah;
		Transform titikTengah = transform.GetChild (0).transform;
		if (posKe == 0) {
			if (nkbaOut == nkba && nkba == nkbb) {
				transform.position = posDrop0.transform.position;
				titikTengah.localPosition = new Vector3 (0, 0, 0);
				transform.eulerAngles = new Vector3 (0, kartuPrev0+90, 0);
				isBalak0 = true;
			}else if (nkba == nkbaOut) {
				transform.position = posDrop0.transform.position;
				// The child's z offset follows the facing: -0.05 when facing away from lookAt and
				// +0.05 when facing toward it. Either way, the child ends up 0.05 units nearer the
				// lookAt target.
				titikTengah.localPosition = new Vector3 ( 0, 0, -0.05f);
				lookPos = lookAtA0.transform.transform.position - transform.position;
				// Zeroing y makes LookRotation a pure yaw, so the piece stays level.
				lookPos.y = 0;
				transform.rotation = Quaternion.LookRotation (-lookPos);
				// Runs after the facing is set, so the auto-drop offset is added to it. For a
				// remote turn, tempRotate replaces it.
				rotateForAutoDrop (0);
				isBalak0 = false;
			}else if (nkbb == nkbaOut) {
				transform.position = posDrop0.transform.position;
				titikTengah.localPosition = new Vector3 (0,0,0.05f);
				lookPos = lookAtA0.transform.transform.position - transform.position;
				lookPos.y = 0;
				transform.rotation= Quaternion.LookRotation (lookPos);
				rotateForAutoDrop (0);
				isBalak0 = false;
			}
		}else if (posKe == 1) {
			// End 1 mirrors end 0: the bottom half is tested first and turns the piece toward
			// lookAtA1.
			if (nkbbOut == nkba && nkba == nkbb) {
				transform.position = posDrop1.transform.position;
				titikTengah.localPosition = new Vector3 (0,0,0);
				transform.eulerAngles = new Vector3 (0, kartuPrev1+90, 0);
				isBalak1 = true;
			}else if (nkbb == nkbbOut) {
				transform.position = posDrop1.transform.position;
				titikTengah.localPosition = new Vector3 (0,0,0.05f);
				lookPos = lookAtA1.transform.transform.position - transform.position;
				lookPos.y = 0;
				transform.rotation= Quaternion.LookRotation (lookPos);
				rotateForAutoDrop (1);
				isBalak1 = false;
			}else if (nkba == nkbbOut) {
				transform.position = posDrop1.transform.position;
				titikTengah.localPosition = new Vector3 (0, 0, -0.05f);
				lookPos = lookAtA1.transform.transform.position - transform.position;
				lookPos.y = 0;
				transform.rotation = Quaternion.LookRotation (-lookPos);
				rotateForAutoDrop (1);
				isBalak1 = false;
			}
		}
		initRot ();
	}

	/// <summary>
	/// Adds a yaw offset only when the mode's isAutoDrop is on and isKlik1 is off. At end 0, calls
	/// 1 to 4 give +45, -45, -45, then no turn with the counter reset to 0, so the fifth call gives
	/// +45 again. End 1 uses the opposite signs.
	/// </summary>
	void rotateForAutoDrop(int pos){
		if(PlayerStatS.instance.modeGame == 0){
			if (!PlaySingleS.instance.isKlik1 && GlobalVarSingleS.isAutoDrop) {
				if (pos == 0) {
					jumDrop0++;
					if (jumDrop0 < 2) {
						transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + 45f, transform.eulerAngles.z);
					} else if (jumDrop0 < 4) {
						transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y - 45f, transform.eulerAngles.z);
					} else {
						jumDrop0 = 0;
					}
					print ("audropDrop0, isklik1: "+PlaySingleS.instance.isKlik1+", isAutoDrop: "+GlobalVarSingleS.isAutoDrop);
				}else {
					jumDrop1++;
					if (jumDrop1 < 2) {
						transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y - 45f, transform.eulerAngles.z);
					} else if (jumDrop1 < 4) {
						transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + 45f, transform.eulerAngles.z);
					} else {
						jumDrop1 = 0;
					}
					print ("audropDrop1, isklik1: "+PlaySingleS.instance.isKlik1+", isAutoDrop: "+GlobalVarSingleS.isAutoDrop);
				}
			}
		}else if(PlayerStatS.instance.modeGame == 2){
			// In this mode the offset applies only when noPemain equals the turn player, or when
			// cekPemainRobotDanSiapaSuperUser accepts the turn player. Otherwise the yaw is copied
			// from tempRotate.
			if (PlayMultiS.instance.noPemain == GlobalVarMultiS.turnPlayerKe || PlayMultiS.instance.cekPemainRobotDanSiapaSuperUser(GlobalVarMultiS.turnPlayerKe)) {
				if (!PlayMultiS.instance.isKlik1 && GlobalVarMultiS.isAutoDrop) {
					if (pos == 0) {
						jumDrop0++;
						if (jumDrop0 < 2) {
							transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + 45f, transform.eulerAngles.z);
						} else if (jumDrop0 < 4) {
							transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y - 45f, transform.eulerAngles.z);
						} else {
							jumDrop0 = 0;
						}
						print ("audropDrop0, isklik1: "+PlayMultiS.instance.isKlik1+", isAutoDrop: "+GlobalVarMultiS.isAutoDrop);
					}else {
						jumDrop1++;
						if (jumDrop1 < 2) {
							transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y - 45f, transform.eulerAngles.z);
						} else if (jumDrop1 < 4) {
							transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + 45f, transform.eulerAngles.z);
						} else {
							jumDrop1 = 0;
						}
						print ("audropDrop1, isklik1: "+PlayMultiS.instance.isKlik1+", isAutoDrop: "+GlobalVarMultiS.isAutoDrop);
					}
				}
			}else{
				print ("other pemain rotate:"+PlayMultiS.instance.tempRotate);
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x, PlayMultiS.instance.tempRotate, transform.eulerAngles.z);
			}
		}else if (PlayerStatS.instance.modeGame == 3) {
			if (PlayMMS.instance.noPemain == GlobalVarMMS.turnPlayerKe || PlayMMS.instance.cekPemainRobotDanSiapaSuperUser(GlobalVarMMS.turnPlayerKe)) {
				if (!PlayMMS.instance.isKlik1 && GlobalVarMMS.isAutoDrop) {
					if (pos == 0) {
						jumDrop0++;
						if (jumDrop0 < 2) {
							transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + 45f, transform.eulerAngles.z);
						} else if (jumDrop0 < 4) {
							transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y - 45f, transform.eulerAngles.z);
						} else {
							jumDrop0 = 0;
						}
						print ("audropDrop0, isklik1: "+PlayMMS.instance.isKlik1+", isAutoDrop: "+GlobalVarMMS.isAutoDrop);
					}else {
						jumDrop1++;
						if (jumDrop1 < 2) {
							transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y - 45f, transform.eulerAngles.z);
						} else if (jumDrop1 < 4) {
							transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + 45f, transform.eulerAngles.z);
						} else {
							jumDrop1 = 0;
						}
						print ("audropDrop1, isklik1: "+PlayMMS.instance.isKlik1+", isAutoDrop: "+GlobalVarMMS.isAutoDrop);
					}
				}
			}else{
				print ("other pemain rotate:"+PlayMMS.instance.tempRotate);
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x, PlayMMS.instance.tempRotate, transform.eulerAngles.z);
			}
		}
		
	}

	/// <summary>
	/// Records a fixed piece as kartuPrev of its drop point, and stores its yaw unless it is
	/// flagged balak. A balak piece therefore leaves the last non-balak yaw in place for cekNilai.
	/// On the first drop, the piece and its yaw go to both ends. Any posKe other than 0 is treated
	/// as end 1.
	/// </summary>
	public void getRotatekartuArena(GameObject currkartuDropFix, int posKe){
		RotSprite.GetComponent<ListSprite> ().changeSprite(0);

		if(PlayerStatS.instance.modeGame == 0){
			if (GlobalVarSingleS.dropKe == 0) {
				posDrop0.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				posDrop1.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				kartuPrev0 = transform.eulerAngles.y;
				kartuPrev1 = transform.eulerAngles.y;
			}else if (posKe == 0) {
				posDrop0.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				if (!isBalak0) {
					kartuPrev0 = transform.eulerAngles.y;	
				}
				print ("KD: isBalak0: "+isBalak0+", kartuPrev0: "+kartuPrev0);
			} else {
				posDrop1.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				if (!isBalak1) {
					kartuPrev1 = transform.eulerAngles.y;	
				}
				print ("KD: isBalak1: "+isBalak1+", kartuPrev1: "+kartuPrev1);
			}
		}else if(PlayerStatS.instance.modeGame == 2){
			if (GlobalVarMultiS.dropKe == 0) {
				posDrop0.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				posDrop1.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				kartuPrev0 = transform.eulerAngles.y;
				kartuPrev1 = transform.eulerAngles.y;
			}else if (posKe == 0) {
				posDrop0.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				if (!isBalak0) {
					kartuPrev0 = transform.eulerAngles.y;	
				}
				print ("KD: isBalak0: "+isBalak0+", kartuPrev0: "+kartuPrev0);
			} else {
				posDrop1.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				if (!isBalak1) {
					kartuPrev1 = transform.eulerAngles.y;	
				}
				print ("KD: isBalak1: "+isBalak1+", kartuPrev1: "+kartuPrev1);
			}
		}else if(PlayerStatS.instance.modeGame == 3){
			if (GlobalVarMMS.dropKe == 0) {
				posDrop0.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				posDrop1.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				kartuPrev0 = transform.eulerAngles.y;
				kartuPrev1 = transform.eulerAngles.y;
			}else if (posKe == 0) {
				posDrop0.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				if (!isBalak0) {
					kartuPrev0 = transform.eulerAngles.y;	
				}
				print ("KD: isBalak0: "+isBalak0+", kartuPrev0: "+kartuPrev0);
			} else {
				posDrop1.GetComponent<KartuDiArena> ().kartuPrev = currkartuDropFix;
				if (!isBalak1) {
					kartuPrev1 = transform.eulerAngles.y;	
				}
				print ("KD: isBalak1: "+isBalak1+", kartuPrev1: "+kartuPrev1);
			}
		}

	}

}
