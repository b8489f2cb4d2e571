/*
 * Recentres the table. A singleton array holds the two drop points, their aim targets, two lights
 * and each registered piece. MoveCuzLimit calls cek, which shifts all of these together so that
 * the midpoint of the drop points lands on titikTengah.
 */
using UnityEngine;

public class LimitDropCardS : MonoBehaviour {
	public static LimitDropCardS instance;

	public GameObject contCard;
	public GameObject[] listCardObj = new GameObject[32];
	int ke = 6;
	Vector3 titikTengah = new Vector3(0, 0.658f, 1.482f);

	void Awake(){
		instance = this;
	}

	void Start () {
		listCardObj [0] 	= GameObject.FindGameObjectWithTag ("posDrop0");
		listCardObj [1] 	= GameObject.FindGameObjectWithTag ("posDrop1");
		listCardObj [2] 	= GameObject.FindGameObjectWithTag ("lookAtA0");
		listCardObj [3] 	= GameObject.FindGameObjectWithTag ("lookAtA1");
		listCardObj [4] 	= GameObject.FindGameObjectWithTag ("DropLight0");
		listCardObj [5] 	= GameObject.FindGameObjectWithTag ("DropLight1");

	}

	public void addToArray(GameObject obj){
		// Fills slots from 6 upward; the 27th call runs past the 32 slots and throws.
		listCardObj[ke] = obj;
		ke++;	
	}

	public void MoveCuzLimit(string tag){
		print ("kena "+tag);
		cek();
	}

	void cek(){
		// Parenting everything under contCard at the midpoint and then moving contCard moves every
		// object by one offset. For example, drop points at (0,0,2) and (0,0,4) give a shift of
		// (0, 0.658, -1.518). Unparenting then leaves each object at the scene root.
		Vector3 mediumMutlak = ((listCardObj[1].transform.position - listCardObj[0].transform.position)/2) + listCardObj[0].transform.position;
		contCard.transform.position = mediumMutlak;
		for(int a=0; a < listCardObj.Length ; a++){
			if (listCardObj [a] != null) {
				if(listCardObj[a].GetComponent<Rigidbody>() != null && a > 6){
					listCardObj[a].GetComponent<Rigidbody>().useGravity = false;
				}

				listCardObj [a].transform.SetParent (contCard.transform);
			}
		}
		contCard.transform.position = titikTengah;
		for(int a=0; a < listCardObj.Length ; a++){
			if (listCardObj [a] != null) {
				if(listCardObj[a].GetComponent<Rigidbody>() != null && a > 6){
					listCardObj[a].GetComponent<Rigidbody>().useGravity = true;
				}

				listCardObj [a].transform.parent = null;
			}
		}
	}
}
