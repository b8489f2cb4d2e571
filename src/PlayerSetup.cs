/*
 * Holds per-player setup values (avatar index, name, number, local ID, ready flag) and a reference
 * to the player's PlayerS.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class PlayerSetup : MonoBehaviour {

	[Space]
	[Header("Network")]
	public int m_Avatar;
	public string m_PlayerName;
	public int m_PlayerNumber;
	public int m_LocalID;
	public bool m_IsReady;

	public PlayerS m_playerS;

	public void OnStartClient () {
	}

	public void Update(){
    }
}
