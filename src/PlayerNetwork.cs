using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Holds no state or behaviour of its own; Start and Update are empty.
/// </summary>
public class PlayerNetwork : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
