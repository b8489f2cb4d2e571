/*
 * Places a highlight object at one of the two open ends of the tile line, turns it to show how a
 * tile would sit there, and forwards clicks on it to the controller for the current mode. Start
 * finds the two end markers and their look-at targets by tag and takes the end number from the
 * object's name. cekNilai compares a tile's two values with the end value stored on that marker's
 * KartuDiArena and sets position, offset and facing; rotateForAutoDrop may then tilt it.
 * getRotatekartuArena records the resulting yaw as the reference for a later double. modeGame 0, 2
 * and 3 select PlaySingleS, PlayMultiS or PlayMMS with their global state, and any other value
 * does nothing.
 */
using UnityEngine;

public class LightDropS : MonoBehaviour
{
    /// <summary>
    /// Parsed in Start from the last character of the object's name, so a name ending in 1 gives 1;
    /// it is passed to ClickHead. A last character that is not a digit makes Convert.ToInt32 throw.
    /// </summary>
    private int palaKe;
    /// <summary>
    /// The yaw in degrees of the last non-double placement at each end; a double placed there is
    /// turned 90 degrees from it.
    /// </summary>
    public float kartuPrev0, kartuPrev1;
    private GameObject posDrop0,posDrop1, lookAtA0, lookAtA1;
    /// <summary>
    /// Whether the last cekNilai placement at that end was a double, in which case
    /// getRotatekartuArena keeps the old yaw.
    /// </summary>
    public bool isBalak0, isBalak1;
    private int posisiKartu;
    /// <summary>
    /// Auto-drop tilt counters, one per end, stepping 1, 2, 3 and going back to 0 on the fourth
    /// call.
    /// </summary>
    private int jumDrop0, jumDrop1;
    private Vector3 oriRot, lookPos;

    // Use this for initialization
    void Start()
    {
        posDrop0 = GameObject.FindGameObjectWithTag("posDrop0");
        posDrop1 = GameObject.FindGameObjectWithTag("posDrop1");
        lookAtA0 = GameObject.FindGameObjectWithTag("lookAtA0");
        lookAtA1 = GameObject.FindGameObjectWithTag("lookAtA1");
        palaKe = System.Convert.ToInt32(this.gameObject.name.Substring (this.gameObject.name.Length-1));
        Debug.Log("init awal LightDrop");
    }

    public void klik()
    {
        Debug.Log("di klik");
        // Both click flags are set before ClickHead so the controller sees a manual click; isKlik1
        // being true also stops rotateForAutoDrop from tilting.
        if(PlayerStatS.instance.modeGame == 0)
        {
            PlaySingleS.instance.isKlik = true;
            PlaySingleS.instance.isKlik1 = true;   
            PlaySingleS.instance.ClickHead(palaKe);
        }
        else if(PlayerStatS.instance.modeGame == 2)
        {
            PlayMultiS.instance.isKlik = true;
            PlayMultiS.instance.isKlik1 = true;   
            PlayMultiS.instance.ClickHead(palaKe);
        }
        else if(PlayerStatS.instance.modeGame == 3)
        {
            PlayMMS.instance.isKlik = true;
            PlayMMS.instance.isKlik1 = true;   
            PlayMMS.instance.ClickHead(palaKe);
        }
    }
    
    void initRot()
    {
        // Stores the final angles after cekNilai has placed and possibly tilted the object.
        oriRot = transform.eulerAngles;
    }

    /// <summary>
    /// posKe chooses the end, 0 or 1; any other value only records posisiKartu and oriRot. A tile
    /// whose two values both equal the end value is handled as a double before the single-side
    /// checks. If neither value matches, the object stays where it was.
    /// </summary>
    public void cekNilai(int posKe, int nilaiKAtas, int nilaiKBawah)
    {
        posisiKartu = posKe;//antisipasi bikin error
        int nilaiTengah0 = posDrop0.GetComponent<KartuDiArena>().nilai;
        int nilaiTengah1 = posDrop1.GetComponent<KartuDiArena>().nilai;
        int nilaiAtas = nilaiKAtas;
        int nilaiBawah = nilaiKBawah;
        // Child 0 is shifted 0.05 along local z, backward or forward, so the highlight sits over
        // the matching half; a double keeps it centered.
        Transform titikTengah = transform.GetChild (0).transform;
        if(posKe==0)
        {
            // Example: an end value of 4 and a tile of 4|4 put it crosswise at kartuPrev0 + 90, so
            // a kartuPrev0 of 30 gives 120.
            if(nilaiTengah0==nilaiAtas && nilaiAtas==nilaiBawah)
            {
                transform.position = posDrop0.transform.position;
                titikTengah.localPosition = new Vector3(0,0,0);
                transform.eulerAngles = new Vector3(0,kartuPrev0+90,0);
                isBalak0 = true;
                Debug.Log("balak0, kartuPref: "+kartuPrev0);
            }
            else if(nilaiTengah0==nilaiAtas)
            {
                // A matching top value faces away from lookAtA0 with the center pulled back; a
                // matching bottom value faces toward it with the center pushed forward.
                transform.position = posDrop0.transform.position;
                titikTengah.localPosition = new Vector3(0,0,-0.05f);
                lookPos = lookAtA0.transform.position - transform.position;
                // Zeroing y keeps LookRotation to a turn about the vertical axis.
                lookPos.y = 0;
                transform.rotation = Quaternion.LookRotation(-lookPos);
                rotateForAutoDrop(0);
                Debug.Log("posY0: "+this.transform.eulerAngles.y+", posYP0: "+kartuPrev0);
                isBalak0 = false;
            }
            else if(nilaiTengah0==nilaiBawah)
            {
                transform.position = posDrop0.transform.position;
                titikTengah.localPosition = new Vector3(0, 0, 0.05f);
                lookPos = lookAtA0.transform.position - transform.position;
                lookPos.y = 0;
                transform.rotation = Quaternion.LookRotation(lookPos);
                rotateForAutoDrop(0);
                Debug.Log("posY0: "+this.transform.eulerAngles.y+", posYP1: "+kartuPrev0);
                isBalak0 = false;
            }
        }
        else if(posKe==1)
        {
            // Same placement as end 0, using posDrop1, lookAtA1 and kartuPrev1; with unequal
            // values only one side can match, so checking the bottom first changes nothing.
            if(nilaiTengah1==nilaiAtas && nilaiAtas==nilaiBawah)
            {
                transform.position = posDrop1.transform.position;
                titikTengah.localPosition = new Vector3(0,0,0);
                transform.eulerAngles = new Vector3(0,kartuPrev1+90,0);
                isBalak1 = true;
                Debug.Log("balak1, kartuPrev1: "+kartuPrev1);
            }
            else if(nilaiTengah1==nilaiBawah)
            {
                transform.position = posDrop1.transform.position;
                titikTengah.localPosition = new Vector3(0,0,0.05f);
                lookPos = lookAtA1.transform.position - transform.position;
                lookPos.y = 0;
                transform.rotation = Quaternion.LookRotation(lookPos);
                rotateForAutoDrop(1);
                Debug.Log("posY1: "+this.transform.eulerAngles.y+", posYP1: "+kartuPrev1);
                isBalak1 = false;
            }
            else if(nilaiTengah1==nilaiAtas)
            {
                transform.position = posDrop1.transform.position;
                titikTengah.localPosition = new Vector3(0,0,-0.05f);
                lookPos = lookAtA1.transform.position - transform.position;
                lookPos.y = 0;
                transform.rotation = Quaternion.LookRotation(-lookPos);
                rotateForAutoDrop(1);
                Debug.Log("posY1: "+this.transform.eulerAngles.y+", posYP0: "+kartuPrev1);
                isBalak1 = false;
            }
        }
        // oriRot is taken after any auto-drop tilt, so it holds the angle actually shown.
        initRot();
    }

    /// <summary>
    /// Tilts only automatic moves, when isKlik1 is false and the mode's isAutoDrop is true. Example
    /// for end 0: the first auto drop adds 45 degrees, the second and third subtract 45, and the
    /// fourth resets the count without turning; end 1 uses the opposite signs.
    /// </summary>
    void rotateForAutoDrop(int pos)
    {
        if(PlayerStatS.instance.modeGame == 0)
        {
            if(!PlaySingleS.instance.isKlik1 && GlobalVarSingleS.isAutoDrop == true)
            {
                if(pos == 0)
                {
                    jumDrop0++;
                    if(jumDrop0 < 2)
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 45, transform.eulerAngles.z);
                    else if(jumDrop0 < 4)
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 45, transform.eulerAngles.z);
                    else
                        jumDrop0 = 0;
                    Debug.Log("audropDrop0, isklik1: "+PlaySingleS.instance.isKlik1+", isAutoDrop: "+GlobalVarSingleS.isAutoDrop);
                }
                else
                {
                    jumDrop1++;
                    if(jumDrop1 < 2)
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 45, transform.eulerAngles.z);
                    else if(jumDrop1 < 4)
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 45, transform.eulerAngles.z);
                    else
                        jumDrop1 = 0;
                    Debug.Log("audropDrop1, isklik1: "+PlaySingleS.instance.isKlik1+", isAutoDrop: "+GlobalVarSingleS.isAutoDrop);
                }
            }
        }
        else if(PlayerStatS.instance.modeGame == 2)
        {
            // In multiplayer only the seat whose turn it is works out the tilt; on other seats the
            // yaw is replaced by the controller's tempRotate, whether or not the move was
            // automatic.
            if(PlayMultiS.instance.noPemain == GlobalVarMultiS.turnPlayerKe)
            {
                if(!PlayMultiS.instance.isKlik1 && GlobalVarMultiS.isAutoDrop == true)
                {
                    if(pos == 0)
                    {
                        jumDrop0++;
                        if(jumDrop0 < 2)
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 45, transform.eulerAngles.z);
                        else if(jumDrop0 < 4)
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 45, transform.eulerAngles.z);
                        else
                            jumDrop0 = 0;
                        Debug.Log("audropDrop0, isklik1: "+PlayMultiS.instance.isKlik1+", isAutoDrop: "+GlobalVarMultiS.isAutoDrop);
                    }
                    else
                    {
                        jumDrop1++;
                        if(jumDrop1 < 2)
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 45, transform.eulerAngles.z);
                        else if(jumDrop1 < 4)
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 45, transform.eulerAngles.z);
                        else
                            jumDrop1 = 0;
                        Debug.Log("audropDrop1, isklik1: "+PlayMultiS.instance.isKlik1+", isAutoDrop: "+GlobalVarMultiS.isAutoDrop);
                    }
                }
            }
            else
            {
                // Only yaw is overwritten, so the x and z angles set by cekNilai stay as they are.
                Debug.Log("other pemain rotate:"+PlayMultiS.instance.tempRotate);
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, PlayMultiS.instance.tempRotate, transform.eulerAngles.z);
            }
        }
        else if(PlayerStatS.instance.modeGame == 3)
        {
            if(PlayMMS.instance.noPemain == GlobalVarMMS.turnPlayerKe)
            {
                if(!PlayMMS.instance.isKlik1 && GlobalVarMMS.isAutoDrop == true)
                {
                    if(pos == 0)
                    {
                        jumDrop0++;
                        if(jumDrop0 < 2)
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 45, transform.eulerAngles.z);
                        else if(jumDrop0 < 4)
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 45, transform.eulerAngles.z);
                        else
                            jumDrop0 = 0;
                        Debug.Log("audropDrop0, isklik1: "+PlayMMS.instance.isKlik1+", isAutoDrop: "+GlobalVarMMS.isAutoDrop);
                    }
                    else
                    {
                        jumDrop1++;
                        if(jumDrop1 < 2)
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 45, transform.eulerAngles.z);
                        else if(jumDrop1 < 4)
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 45, transform.eulerAngles.z);
                        else
                            jumDrop1 = 0;
                        Debug.Log("audropDrop1, isklik1: "+PlayMMS.instance.isKlik1+", isAutoDrop: "+GlobalVarMMS.isAutoDrop);
                    }
                }
            }
            else
            {
                Debug.Log("other pemain rotate:"+PlayMMS.instance.tempRotate);
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, PlayMMS.instance.tempRotate, transform.eulerAngles.z);
            }
        }
    }

    /// <summary>
    /// Called after a tile is fixed at an end: it stores that tile object as kartuPrev on the
    /// marker and, for a non-double, this object's current yaw as the reference angle.
    /// </summary>
    public void getRotatekartuArena(GameObject currkartuDropFix, int posKe)
    {
        if(PlayerStatS.instance.modeGame == 0)
        {
            // On the first drop both ends take the same tile and yaw, since both open ends start
            // from that tile.
            if(GlobalVarSingleS.dropKe == 0)
            {
                posDrop0.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                posDrop1.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                kartuPrev0 = transform.eulerAngles.y;
                kartuPrev1 = transform.eulerAngles.y;
            }
            else if(posKe == 0)
            {
                posDrop0.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                // A double keeps the earlier yaw, so a later tile at this end still turns from the
                // last non-double placement.
                if(!isBalak0)
                {
                    kartuPrev0 = transform.eulerAngles.y;
                }
                Debug.Log("LD: isBalak0: "+isBalak0+", kartuPrev0: "+kartuPrev0);
            }
            else
            {
                posDrop1.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                if(!isBalak1)
                {
                    kartuPrev1 = transform.eulerAngles.y;
                }
                Debug.Log("LD: isBalak1: "+isBalak1+", kartuPrev1: "+kartuPrev1);
            }
        }
        else if(PlayerStatS.instance.modeGame == 2)
        {
            // Same bookkeeping as mode 0, driven by GlobalVarMultiS.dropKe and without logging.
            if(GlobalVarMultiS.dropKe == 0)
            {
                posDrop0.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                posDrop1.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                kartuPrev0 = transform.eulerAngles.y;
                kartuPrev1 =  transform.eulerAngles.y;
            }
            else if(posKe == 0)
            {
                posDrop0.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                if(!isBalak0)
                {
                    kartuPrev0 = transform.eulerAngles.y;
                }
            }
            else
            {
                posDrop1.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                if(!isBalak1)
                {
                    kartuPrev1 = transform.eulerAngles.y;
                }
            }
        }
        else if(PlayerStatS.instance.modeGame == 3)
        {
            // Same bookkeeping again, driven by GlobalVarMMS.dropKe.
            if(GlobalVarMMS.dropKe == 0)
            {
                posDrop0.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                posDrop1.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                kartuPrev0 = transform.eulerAngles.y;
                kartuPrev1 =  transform.eulerAngles.y;
            }
            else if(posKe == 0)
            {
                posDrop0.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                if(!isBalak0)
                {
                    kartuPrev0 = transform.eulerAngles.y;
                }
            }
            else
            {
                posDrop1.GetComponent<KartuDiArena>().kartuPrev = currkartuDropFix;
                if(!isBalak1)
                {
                    kartuPrev1 = transform.eulerAngles.y;
                }
            }
        }
    }
}
