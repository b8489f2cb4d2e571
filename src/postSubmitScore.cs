/*
 * Handles the end of a multiplayer match: posts ranked results, draws result charts from group
 * play data and may start the next match. The static arrays hold four results ordered by rank,
 * with index 0 as first place, and every instance shares them. showHasil posts a rank only for
 * this device's player or, on the super-user device, for a robot. CekForNextGame switches to the
 * chart view, loads profile pictures into three charts and restarts matchmaking when the local
 * player's entry is ready.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class postSubmitScore : MonoBehaviour
{
    /// <summary>
    /// fungsiPostScore sends only skorPlayerSort0 as the score.
    /// </summary>
    public static int[] skorPlayerSort0 = new int[4];
    public static int[] skorPlayerSort1 = new int[4];
    public static int[] skorPlayerSort2 = new int[4];
    public static int[] skorPlayerSort3 = new int[4];

    public static string[] usernamePlayerSort = new string[4];
    public static int[] IDPlayerSort = new int[4];
    public static int[] IDplySort = new int[4];

    public static bool[] isRobotSort = new bool[4];

    public GameObject canvasResult;
    public GameObject canvasPrice;
    private int juaraPemain;
    public Image img;
    /// <summary>
    /// Slot of this device's player in GlobalVarMultiS, also compared with superUserKe.
    /// </summary>
    private int noPemain = 3;

    private void Start() {
        Debug.Log(img.sprite + ", " + img.sprite.name + ": " + (img.sprite.name != "dp0"));
        StartCoroutine(getProfPictAllPlayer());
    }
    /// <summary>
    /// Prepares a fixed reward of 100 points and no coins, then opens the bonus panel in point
    /// mode; BonusCoinS posts these values on tap and, in the PlayMultiS scene, adds 100 to Poin.
    /// </summary>
    public void getPoin() {
        PlayerStatS.instance.PriceTkomp = 100;
        PlayerStatS.instance.tipeBonusCoin = 0;
        PlayerStatS.instance.jumBonusCoin = 0;

        canvasPrice.SetActive(true);
        canvasPrice.GetComponent<BonusCoinS>().showBonus(1);
    }

    /// <summary>
    /// Loads a fixed profile picture into img while it still shows the sprite named dp0. After a
    /// load it waits 2 seconds and restarts, and the restart stops once the name is no longer dp0.
    /// </summary>
    IEnumerator getProfPictAllPlayer() {
        if (img.sprite.name != "dp0") {
            Debug.Log("sudah ke load");
            yield break;
        }

        using UnityWebRequest www = UnityWebRequest.GetTexture("https://graph.facebook.com/100000000000000/picture?" + "type=small&" + "height=100&" + "width=100");
        yield return www.Send();

        if (www.responseCode == 200) {
            if (www.isError) {
                Debug.LogError(www.error);
            } else {
                // Crops a 100 by 100 rect from the bottom-left of the texture, so the texture must
                // be at least that size.
                img.sprite = Sprite.Create(DownloadHandlerTexture.GetContent(www), new Rect(0, 0, 100, 100), new Vector2(0, 0));

                Debug.Log(img.sprite + ", " + img.sprite.name + ": " + (img.sprite.name != "dp0"));
                yield return new WaitForSeconds(2);
                StartCoroutine(getProfPictAllPlayer());
            }
        }

    }
    public void resultGame() {
        for (int i = 0; i < 4; i++) {
        }
    }
    public void showHasil(int ke, string nama, int skor) {
        string adaRobot = string.Empty;
        if (isRobotSort[ke]) {
            adaRobot = "(R)";
        } else {
            adaRobot = string.Empty;
        }

        if (ke == 0) {
            Debug.Log("nama: " + nama + " " + adaRobot + " skor: " + skor);
        } else {
            Debug.Log(nama + " = " + skor + " " + adaRobot);
        }
        if (nama == GlobalVarMultiS.usernamePlayer[noPemain] || cekPemainRobotDanSiapaSuperUser(ke)) {
            Debug.Log("nama: " + nama + " NamaNP: " + GlobalVarMultiS.usernamePlayer[noPemain]);
            StartCoroutine(fungsiPostScore(ke));
        }

    }
    /// <summary>
    /// True only for a robot at this rank while this device's slot is the super user.
    /// </summary>
    public bool cekPemainRobotDanSiapaSuperUser(int ke) {
        if (GlobalVarMultiS.isRobotSort[ke] && GlobalVarMultiS.superUserKe == noPemain) {
            return true;
        }
        return false;
    }

    IEnumerator fungsiPostScore(int juaraKe) {
        Debug.Log("IDplySort: " + IDplySort[juaraKe] + ", IDPlayerSort: " + IDPlayerSort[juaraKe] + ", skorPlayerSort0: " + skorPlayerSort0[juaraKe] + ", grade: " + (juaraKe + 1));

        WWWForm formData = new WWWForm();

        formData.AddField("id_ply", IDplySort[juaraKe].ToString());
        formData.AddField("user_id", IDPlayerSort[juaraKe].ToString());
        formData.AddField("score", skorPlayerSort0[juaraKe].ToString());
        // Rank is sent as a 1-based grade: index 0 posts grade 1 and index 3 posts grade 4.
        formData.AddField("grade", (juaraKe + 1).ToString());
        if (isRobotSort[juaraKe]) {
            formData.AddField("is_robot", "1");
        } else {
            formData.AddField("is_robot", "0");
        }

        using UnityWebRequest www = UnityWebRequest.Post("http://" + PlayerStatS.instance.ipAddr + "push_score", formData);
        yield return www.Send();
        if (www.responseCode == 200) {
            if (www.isError) {
            } else {
                // juaraPemain changes only when first place is held by a non-robot according to
                // GlobalVarMultiS.isRobot; after any successful post a result-canvas child is
                // shown.
                if (juaraKe == 0) {
                    if (!GlobalVarMultiS.isRobot[juaraKe]) {
                        juaraPemain = juaraKe;
                    }
                }
                Debug.Log("juaraKe: " + juaraPemain);
                canvasResult.transform.GetChild(0).GetChild(1).GetChild(4).gameObject.SetActive(true);
            }
        }
    }
    public void CekForNextGame() {
        canvasResult.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        canvasResult.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);

        StartCoroutine(fungsiShowChartKomp());

    }

    IEnumerator fungsiShowChartKomp() {
        using UnityWebRequest www = UnityWebRequest.Get("http://" + PlayerStatS.instance.ipAddr + "group_play_info/" + PlayerStatS.instance.IDGroup);
        yield return www.Send();
        Debug.Log(www.downloadHandler.text);
        if (www.responseCode == 200) {
            if (www.isError) {
            } else {
                JSONNode dataGrup = JSON.Parse(www.downloadHandler.text);

                // Chart 0 gets a picture for every row with a user, in the slot equal to the row
                // index, so it needs a child for every row.
                for (int i = 0; i < dataGrup.Count; i++) {
                    if (dataGrup[i]["user_id"].AsInt > 0) {
                        StartCoroutine(getProfPictAllPlayer(i, dataGrup[i]["fb_id"], 0));
                    }
                }
                //Chart 4
                for (int i = 0; i < dataGrup.Count; i++) {
                    // Winners (status 2, grade 1) go to chart 1, slotted by groups of four rows:
                    // rows 0-3 to slot 0, 4-7 to 1, 8-11 to 2, and 12 and above to 3; row 9, for
                    // example, fills slot 2.
                    if (dataGrup[i]["status"].AsInt == 2 && dataGrup[i]["grade"].AsInt == 1 && dataGrup[i]["user_id"].AsInt > 0) {
                        if (i > 11) {
                            StartCoroutine(getProfPictAllPlayer(3, dataGrup[i]["fb_id"], 1));
                        } else if (i > 7) {
                            StartCoroutine(getProfPictAllPlayer(2, dataGrup[i]["fb_id"], 1));
                        } else if (i > 3) {
                            StartCoroutine(getProfPictAllPlayer(1, dataGrup[i]["fb_id"], 1));
                        } else {
                            StartCoroutine(getProfPictAllPlayer(0, dataGrup[i]["fb_id"], 1));
                        }
                    }
                }
                //Chart 8
                int lastRow8 = 0;
                // First-place rows of mode 1 fill chart 2 slots one after another in row order,
                // whatever their row index.
                for (int i = 0; i < dataGrup.Count; i++) {
                    if (dataGrup[i]["id_tmode"].AsInt == 1 && dataGrup[i]["grade"].AsInt == 1 && dataGrup[i]["user_id"].AsInt > 0) {
                        StartCoroutine(getProfPictAllPlayer(lastRow8, dataGrup[i]["fb_id"], 2));
                        lastRow8++;

                    }
                }

                // Only the first row matching the local player is examined. Matchmaking starts
                // only when its status is 0 and its id_tmode equals the current IDtmode, after the
                // table id is stored.
                for (int i = 0; i < dataGrup.Count; i++) {
                    if (dataGrup[i]["user_id"].AsInt == PlayerStatS.instance.idPemain) {
                        LogS.instance.displayLogLoading("Pemain ke " + PlayerStatS.instance.idPemain + " masuk");
                        if (dataGrup[i]["status"].AsInt == 0) {
                            LogS.instance.displayLogLoading("Status pemain ke " + PlayerStatS.instance.idPemain + " siap");
                            LogS.instance.displayLog("IDTmode: " + PlayerStatS.instance.IDtmode + ": datauserTmode: " + dataGrup[i]["id_tmode"].AsInt);
                            if (PlayerStatS.instance.IDtmode == dataGrup[i]["id_tmode"].AsInt) {
                                PlayerStatS.instance.IDtmode = dataGrup[i]["id_tmode"].AsInt;
                                PlayerStatS.instance.IDtable = dataGrup[i]["tableid"].AsInt;
                                GplusMultiS.Instance.StartMatchMaking();
                            }
                        }
                        break;

                    }
                }
            }
        }
    }

    /// <summary>
    /// Downloads a 200 by 200 picture and crops a 185 by 185 square from its bottom-left into the
    /// given chart slot; a failed download leaves the old sprite.
    /// </summary>
    IEnumerator getProfPictAllPlayer(int i, string fbID, int chartKe) {
        var pict = canvasResult.transform.GetChild(0).GetChild(0).GetChild(chartKe).GetChild(i).GetComponent<Image>();
        using UnityWebRequest www = UnityWebRequest.GetTexture("https://graph.facebook.com/" + fbID + "/picture?" + "type=small&" + "height=200&" + "width=200");
        yield return www.Send();

        if (www.responseCode == 200) {
            if (www.isError) {
            } else {
                pict.sprite = Sprite.Create(DownloadHandlerTexture.GetContent(www), new Rect(0, 0, 185, 185), new Vector2(0, 0));
            }
        }
    }
}
