/*
 * Networked player that, on the local client, spawns its own avatar, drives the camera and turns
 * clicks on its hand tiles into card choices sent through GameManager; on other clients it only
 * spawns a labelled avatar. initAvatar must run before Update can pick tiles, and activeCam must
 * run before the avatar can follow the camera.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerS : NetworkBehaviour
{
    public PlayerManager playerManager;
    public int m_Avatar;
    public int m_PlayerNumber;
    public GameObject cam;
    public bool isKlik;

    CameraRotate camRotS;
    ZoomCamera camZoomS;

    GameObject avatarPrefabOwn;
    GameObject avatarPrefabOther;

    Vector3 camPosAwal;
    Quaternion camRotAwal;
    
    //class lain
    PlayerCard m_PlayerCard;

    public void initAvatar() {
        if (isLocalPlayer) {
            // The prefab path ends in the avatar number, e.g. 2 gives "Chara/single/Avatar2".
            avatarPrefabOwn = (GameObject)Instantiate(Resources.Load("Chara/single/Avatar" + m_Avatar), transform.position, transform.rotation);
            initKartuInHand();
        } else {
            avatarPrefabOther = (GameObject)Instantiate(Resources.Load("Chara/multi/Avatar" + m_Avatar), transform.position, transform.rotation);
            // Remote avatars show the player number in a Text two levels down under the first
            // child.
            avatarPrefabOther.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "" + m_PlayerNumber;
        }
    }

    public void activeCam() {
        if (!isLocalPlayer)
            return;

        cam.SetActive(true);
        camRotS = cam.GetComponent<CameraRotate>();
        camRotS.enabled = true;
        camZoomS = cam.GetComponent<ZoomCamera>();
        camZoomS.enabled = true;
        // Records the pose that CameraAnimBack returns to.
        posAwalCam(cam.transform);
    }

    void Update () {
        if (!isLocalPlayer)
        {
            return;
        }

        // The avatar follows the camera heading while the camera turns (no tile picked) or zooms
        // (a tile picked).
        if ((camRotS != null && camRotS.enabled && !isKlik && !GameManager.instance.isGameKelar || camZoomS != null && camZoomS.enabled && isKlik && !GameManager.instance.isGameKelar) && avatarPrefabOwn != null && cam != null)
        {
            avatarPrefabOwn.transform.eulerAngles = new Vector3(0, cam.transform.eulerAngles.y, 0);
        }
        
        if (avatarPrefabOwn != null) {
            clickKartuInHand();
        }
    }

    void initKartuInHand() {
        m_PlayerCard = GetComponent<PlayerCard>();
        // Expects a PlayerCard on this object and expects the avatar's first child to hold the
        // hand tiles.
        m_PlayerCard.KartuInHand = avatarPrefabOwn.transform.GetChild(0).gameObject;
        m_PlayerCard.initCard(m_PlayerNumber);

        m_PlayerCard.playerS = this;
    }

    void clickKartuInHand() {
        Ray ray = cam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        
        if (Physics.Raycast(ray, out hit)) {
            // A pick is taken only on the frame the button is pressed, during this player's turn,
            // and while no tile is already picked.
            if (Input.GetMouseButtonDown(0) && GameManager.instance.turnPlayerKe == m_PlayerNumber && !isKlik) {
                Debug.Log("turn: " + GameManager.instance.turnPlayerKe + ", playerKe: " + m_PlayerNumber);
                for (int i = 0; i < 7; i++) {
                    // The tile index is its child position under the hand, 0 to 6; kartuClicked is
                    // set before Cmd_CekKartu is called.
                    if (hit.collider == avatarPrefabOwn.transform.GetChild(0).GetChild(i).GetComponent<Collider>()) {
                        Debug.Log("click kartu ke" + i);
                        GameManager.instance.kartuClicked = i;
                        GameManager.instance.Cmd_CekKartu();
                        return;
                    }
                }
            }
        }
    }

    void posAwalCam(Transform awal) {
        // Keeps the camera's x and z but fixes its height at 1.485.
        camPosAwal = new Vector3(awal.transform.position.x, 1.485f, awal.transform.position.z);
        camRotAwal = awal.transform.rotation;
    }

    void CameraAnimBack() {
        cam.transform.DOMove(camPosAwal, .5f);
        cam.transform.DORotate(camRotAwal.eulerAngles, .5f);
        cam.GetComponent<Camera>().DOFieldOfView(60f, .5f);
    }

    public void CameraAnimIn()
    {
        // Moves to (0, 2, 1.4) and pitches to 90 degrees, facing straight down, over half a
        // second.
        cam.transform.DOMove(new Vector3(0, 2f, 1.4f), .5f);
        cam.transform.DORotate(new Vector3(90, 0, 0), .5f);
    }
}
