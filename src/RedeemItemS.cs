/*
 * One entry in the redeem list. init stores the item's status, id, name and point price, then
 * downloads its image into the first child Image. A click hands the id, name and price to
 * ShopS.beliItem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class RedeemItemS : MonoBehaviour
{
    private int stat;
    private string rName = string.Empty;
    private int id, priceP;

    public void init(int _stat, string urlImg, int _id, string _redName, int _priceP, int _typePrize, string _opName, int _opID)
    {
        stat = _stat;
        rName = _redName;
        id = _id;
        priceP = _priceP;

        StartCoroutine(getImg(urlImg));
    }

    IEnumerator getImg(string urlImg)
    {
        var pict = transform.GetChild(0).GetComponent<Image>();

        using UnityWebRequest www = UnityWebRequest.GetTexture(urlImg);
        yield return www.Send();
        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                MenuS.instance.animIn("ada Error dalam get data redeem");
            }
            else
            {
                // The sprite always covers a 185 by 185 pixel area starting at the texture's
                // corner, with its pivot at the bottom left.
                pict.sprite = Sprite.Create(DownloadHandlerTexture.GetContent(www), new Rect(0, 0, 185, 185), Vector2.zero);
            }
        }
        else
            MenuS.instance.animIn("Device anda tidak terkoneksi internet");

    }

    public void klik()
    {
        ShopS.instance.beliItem(id, rName, priceP);
    }
}
