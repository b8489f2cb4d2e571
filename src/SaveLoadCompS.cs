/*
 * Keeps registered competitions in kompetisi.json under the persistent data path. Each save reads
 * the whole array, appends one object built from CompetisiS's confirm fields and rewrites the
 * file. cekRegComp returns 1 when the confirmed competition ID is already listed and 0 otherwise,
 * and a missing file reads as an empty array. Awake must run before any call because it sets the
 * path.
 */
using System.IO;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Competitions registered from the list, kept as a JSON array in a local file.
/// </summary>
public class SaveLoadCompS : MonoBehaviour
{
    public static SaveLoadCompS instance;
    string pathFile;

    void Awake()
    {
        instance = this;
        pathFile = Path.Combine(Application.persistentDataPath, "kompetisi.json");
    }

    public bool isFileExist()
    {
        return File.Exists(pathFile);
    }

    public string getAllComp()
    {
        if (!isFileExist())
        {
            return "[]";
        }
        return File.ReadAllText(pathFile);
    }

    public int cekRegComp()
    {
        JSONArray listKomp = JSON.Parse(getAllComp()).AsArray;
        for (int i = 0; i < listKomp.Count; i++)
        {
            if (listKomp[i]["id_tkom"].AsInt == CompetisiS.instance.confirmTkom)
            {
                return 1;
            }
        }
        return 0;
    }

    public void saveToLocalDB()
    {
        CompetisiS komp = CompetisiS.instance;
        JSONArray listKomp = JSON.Parse(getAllComp()).AsArray;
        JSONObject baru = new JSONObject();
        baru["id_tkom"] = komp.confirmTkom;
        baru["tkom_tmode"] = komp.confirmTkomTmode;
        baru["tkom_name"] = komp.confirmNamaKomp;
        baru["tkom_regprice"] = komp.confirmFee;
        baru["tkom_tprize"] = komp.confirmTprize;
        baru["tkom_start"] = komp.confirmTimeForNotif;
        baru["tgl"] = komp.confirmTgl;
        baru["jam"] = komp.confirmJam;
        // Appends even when the same id_tkom is already listed; cekRegComp is the check for that.
        listKomp.Add(baru);
        File.WriteAllText(pathFile, listKomp.ToString());
    }
}
