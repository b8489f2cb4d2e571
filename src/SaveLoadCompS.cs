using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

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
        foreach (JsonNode komp in JsonNode.Parse(getAllComp()).AsArray())
        {
            if ((int)komp["id_tkom"] == CompetisiS.instance.confirmTkom)
            {
                return 1;
            }
        }
        return 0;
    }

    public void saveToLocalDB()
    {
        CompetisiS komp = CompetisiS.instance;
        JsonArray listKomp = JsonNode.Parse(getAllComp()).AsArray();
        listKomp.Add(new JsonObject
        {
            ["id_tkom"] = komp.confirmTkom,
            ["tkom_tmode"] = komp.confirmTkomTmode,
            ["tkom_name"] = komp.confirmNamaKomp,
            ["tkom_regprice"] = komp.confirmFee,
            ["tkom_tprize"] = komp.confirmTprize,
            ["tkom_start"] = komp.confirmTimeForNotif,
            ["tgl"] = komp.confirmTgl,
            ["jam"] = komp.confirmJam
        });
        File.WriteAllText(pathFile, listKomp.ToJsonString());
    }
}
