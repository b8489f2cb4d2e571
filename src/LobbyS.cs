/*
 * Each frame, pressing Escape destroys lobbyS and loads the MenuS scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LobbyS : MonoBehaviour {

	public GameObject lobbyS;

	void Start () {
		
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			Destroy(lobbyS);
			SceneManager.LoadScene ("MenuS");
		}
	}
}
