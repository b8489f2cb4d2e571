/*
 * Links a spawned player object to its seat. Setup copies the seat number, avatar, name and local
 * ID into the object's PlayerSetup and PlayerS components and gives PlayerS a reference back here,
 * and setAwal moves the object to its start point. Setup needs p_instance to be assigned first.
 */
using UnityEngine;

/// <summary>
/// One seat of the network prototype (GameManager): the spawned player object and what it shows.
/// </summary>
[System.Serializable]
public class PlayerManager
{
	public GameObject p_instance;
	public int playerKe;
	public int avatar;
	public string p_nama;
	public int p_localID;
	public Transform transPoint;
	[HideInInspector] public PlayerSetup m_Setup;
	[HideInInspector] public PlayerS m_PlayerS;

	public void Setup ()
	{
		m_Setup = p_instance.GetComponent<PlayerSetup> ();
		m_PlayerS = p_instance.GetComponent<PlayerS> ();
		m_Setup.m_PlayerNumber = playerKe;
		m_Setup.m_Avatar = avatar;
		m_Setup.m_PlayerName = p_nama;
		m_Setup.m_LocalID = p_localID;
		m_Setup.m_playerS = m_PlayerS;
		m_PlayerS.playerManager = this;
		m_PlayerS.m_PlayerNumber = playerKe;
		m_PlayerS.m_Avatar = avatar;
	}

	public void setAwal ()
	{
		p_instance.transform.position = transPoint.position;
		p_instance.transform.rotation = transPoint.rotation;
	}
}
