/*
 * Lets the player drag a card with the mouse and snap it onto one of two drop points. While isKlik
 * is set and isKlik1 is not, dragging raycasts onto the table, and cekNilai places the card when
 * the hit is near a drop point whose arena value matches one end of the card. While both flags are
 * set, dragging turns the card around the vertical axis: freely on the first drop, and otherwise
 * within 45 degrees of its snapped angle unless it was placed as a double. InitAwal must run
 * before any mouse event.
 */
using UnityEngine;

public class KartuDropSingleS : MonoBehaviour {
	private Camera cam;
	private float posAwal;
	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 scanPos;
	private float baseAngle;
	private float kartuPrev0;
	private float kartuPrev1;
	private GameObject posDrop0;
	private GameObject posDrop1;
	private GameObject lookAtA0;
	private GameObject lookAtA1;
	private GameObject RotSprite;
	private bool isBalak0;
	private bool isBalak1;
	private int posisiKartu;
	private int jumDrop0;
	private int jumDrop1;
	private Vector3 oriRot;
	private Vector3 lookPos;

	public void InitAwal() {
		cam = Camera.main;
		posDrop0 = GameObject.FindGameObjectWithTag("posDrop0");
		posDrop1 = GameObject.FindGameObjectWithTag("posDrop1");
		lookAtA0 = GameObject.FindGameObjectWithTag("lookAtA0");
		lookAtA1 = GameObject.FindGameObjectWithTag("lookAtA1");
		// Child 0 of the card also carries NilaiKartu; its seventh child holds the sprite swapped
		// on press and release.
		RotSprite = transform.GetChild(0).GetChild(6).gameObject;
		Debug.Log(posDrop0 + ", " + posDrop1 + ", " + lookAtA0 + ", " + lookAtA1);
	}

	private void initRot() {
		oriRot = transform.eulerAngles;
	}

	private void OnMouseUp() {
		RotSprite.GetComponent<ListSprite>().changeSprite(0);
		GlobalVarSingleS.isTouchKartu = false;
		PlaySingleS.instance.ConfirmDropKartu();
	}

	private void OnMouseDown() {
		RotSprite.GetComponent<ListSprite>().changeSprite(1);
		GlobalVarSingleS.isTouchKartu = true;
		if (PlaySingleS.instance.isKlik && PlaySingleS.instance.isKlik1) {
			Vector3 arahMouse = Input.mousePosition - cam.WorldToScreenPoint(transform.position);
			// Subtracting the current yaw makes sudutMouse return the present yaw when the drag
			// starts, so the card does not jump. For example, a mouse angle of 30 with a yaw of 10
			// gives a baseAngle of 20, and the first sudutMouse result is 10.
			baseAngle = Mathf.Atan2(arahMouse.y, arahMouse.x) * Mathf.Rad2Deg;
			baseAngle -= transform.eulerAngles.y;
			Debug.Log("pos: " + arahMouse + ", baseAngle: " + baseAngle);
		}
	}

	private float sudutMouse() {
		Vector3 arahMouse = Input.mousePosition - cam.WorldToScreenPoint(transform.position);
		return Mathf.Atan2(arahMouse.y, arahMouse.x) * Mathf.Rad2Deg - baseAngle;
	}

	private void OnMouseDrag() {
		if (!PlaySingleS.instance.isKlik) {
			return;
		}
		if (!PlaySingleS.instance.isKlik1) {
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) {
				// The hit is lifted to the card's height, so the 0.075 distance is measured on the
				// table plane only.
				Vector3 titik = new Vector3(hit.point.x, transform.position.y, hit.point.z);
				if (Vector3.Distance(titik, posDrop0.transform.position) < 0.075f) {
					cekNilai(0);
				} else if (Vector3.Distance(titik, posDrop1.transform.position) < 0.075f) {
					cekNilai(1);
				}
			}
		} else if (GlobalVarSingleS.dropKe == 0) {
			transform.rotation = Quaternion.AngleAxis(sudutMouse(), Vector3.up);
		} else if ((!isBalak0 && posisiKartu == 0) || (!isBalak1 && posisiKartu == 1)) {
			float sudut = sudutMouse();
			float batasBawah = oriRot.y - 45f;
			float batasAtas = oriRot.y + 45f;
			if (sudut < batasBawah) {
				sudut = batasBawah;
			}
			if (sudut > batasAtas) {
				sudut = batasAtas;
			}
			transform.rotation = Quaternion.AngleAxis(Mathf.Clamp(sudut, batasBawah, batasAtas), Vector3.up);
		}
	}

	/// <summary>
	/// Shifts the card's child 0.05 along local Z toward the matching end, then faces lookAt, or
	/// away from it when balik is set.
	/// </summary>
	private void taruhMenghadap(GameObject posDrop, GameObject lookAt, float geserZ, bool balik, int pos, string labelLog, string labelPrev, float kartuPrev) {
		transform.position = posDrop.transform.position;
		transform.GetChild(0).transform.localPosition = new Vector3(0f, 0f, geserZ);
		lookPos = lookAt.transform.position - transform.position;
		// Zeroing the height keeps LookRotation to a yaw-only turn.
		lookPos.y = 0f;
		transform.rotation = Quaternion.LookRotation(balik ? -lookPos : lookPos);
		rotateForAutoDrop(pos);
		Debug.Log(labelLog + transform.eulerAngles.y + labelPrev + kartuPrev);
	}

	private void taruhBalak(GameObject posDrop, float kartuPrev) {
		transform.position = posDrop.transform.position;
		transform.GetChild(0).transform.localPosition = new Vector3(0f, 0f, 0f);
		// A double lies across the line, 90 degrees from the yaw stored for the previous card on
		// that side.
		transform.eulerAngles = new Vector3(0f, kartuPrev + 90f, 0f);
	}

	public void cekNilai(int posKe) {
		posisiKartu = posKe;
		int nilaiArena0 = posDrop0.GetComponent<KartuDiArena>().nilai;
		int nilaiArena1 = posDrop1.GetComponent<KartuDiArena>().nilai;
		NilaiKartu nilaiKartu = transform.GetChild(0).GetComponent<NilaiKartu>();
		int atas = nilaiKartu.nilaiKartuAtas;
		int bawah = nilaiKartu.nilaiKartuBawah;
		if (posKe == 0) {
			// A card that matches neither end is not moved, but initRot below still records its
			// current rotation.
			if (nilaiArena0 == atas && atas == bawah) {
				taruhBalak(posDrop0, kartuPrev0);
				isBalak0 = true;
			} else if (nilaiArena0 == atas) {
				taruhMenghadap(posDrop0, lookAtA0, -0.05f, true, 0, "posY0: ", ", posYP0: ", kartuPrev0);
				isBalak0 = false;
			} else if (nilaiArena0 == bawah) {
				taruhMenghadap(posDrop0, lookAtA0, 0.05f, false, 0, "posY0: ", ", posYP1: ", kartuPrev0);
				isBalak0 = false;
			}
		} else if (posKe == 1) {
			if (nilaiArena1 == atas && atas == bawah) {
				taruhBalak(posDrop1, kartuPrev1);
				isBalak1 = true;
			} else if (nilaiArena1 == bawah) {
				taruhMenghadap(posDrop1, lookAtA1, 0.05f, false, 1, "posY1: ", ", posYP1: ", kartuPrev1);
				isBalak1 = false;
			} else if (nilaiArena1 == atas) {
				taruhMenghadap(posDrop1, lookAtA1, -0.05f, true, 1, "posY1: ", ", posYP0: ", kartuPrev1);
				isBalak1 = false;
			}
		}
		// The snapped yaw becomes the centre of the ±45 degree range used while rotating.
		initRot();
	}

	private void putarY(float derajat) {
		Vector3 rot = transform.eulerAngles;
		transform.eulerAngles = new Vector3(rot.x, rot.y + derajat, rot.z);
	}

	private void rotateForAutoDrop(int pos) {
		if (PlaySingleS.instance.isKlik1 || !GlobalVarSingleS.isAutoDrop) {
			return;
		}
		if (pos == 0) {
			jumDrop0++;
			if (jumDrop0 < 2) {
				putarY(45f);
			} else if (jumDrop0 < 4) {
				putarY(-45f);
			} else {
				jumDrop0 = 0;
			}
			Debug.Log("audropDrop0, isklik1: " + PlaySingleS.instance.isKlik1 + ", isAutoDrop: " + GlobalVarSingleS.isAutoDrop);
		} else {
			jumDrop1++;
			if (jumDrop1 < 2) {
				putarY(-45f);
			} else if (jumDrop1 < 4) {
				putarY(45f);
			} else {
				jumDrop1 = 0;
			}
			Debug.Log("audropDrop1, isklik1: " + PlaySingleS.instance.isKlik1 + ", isAutoDrop: " + GlobalVarSingleS.isAutoDrop);
		}
	}

	public void getRotatekartuArena(GameObject currkartuDropFix, int posKe) {
		RotSprite.GetComponent<ListSprite>().changeSprite(0);
		// On the first drop, both sides take this card as their previous card and take its yaw.
		if (GlobalVarSingleS.dropKe == 0) {
			posDrop0.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
			posDrop1.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
			kartuPrev0 = transform.eulerAngles.y;
			kartuPrev1 = transform.eulerAngles.y;
		} else if (posKe == 0) {
			posDrop0.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
			// After a double the stored yaw is not updated, so the next card still lines up with
			// the card placed before the double.
			if (!isBalak0) {
				kartuPrev0 = transform.eulerAngles.y;
			}
		} else {
			posDrop1.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
			if (!isBalak1) {
				kartuPrev1 = transform.eulerAngles.y;
			}
		}
		// Rotation is reset once the yaw has been stored.
		transform.eulerAngles = Vector3.zero;
	}
}
