/*
 * Drives the profile panel. Start fills the name, id, coin and point texts from PlayerStatS,
 * animIn pops the frame in and previews the saved avatar, and changeAvatar records a pending
 * choice. cekAvatarUpdate posts that choice only when it differs from the saved avatar, and the
 * choice is saved locally only after the server answers successfully.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ProfileS : MonoBehaviour
{
    public Image frame;
    public Text username, idFb, koinT, poinT;

    /// <summary>
    /// Pending avatar index shown in the list; PlayerStatS.Avatar changes only after a successful
    /// post.
    /// </summary>
    private int tempAvatar;
    public ListAvatar listAV;
    // Use this for initialization
    void Start()
    {
        username.text = PlayerStatS.instance.unPemain;
        idFb.text = PlayerStatS.instance.FBidPemain + "";
        koinT.text = PlayerStatS.instance.Coin.ToString();
        poinT.text = PlayerStatS.instance.Poin.ToString();

    }

    public void animIn()
    {
        frame.rectTransform.DOKill();
        frame.rectTransform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        // Scales from 0.2 to full size over 0.75 s with a bounce. DOKill runs first so a replay
        // does not collide with a running tween.
        frame.rectTransform.DOScale(new Vector3(1, 1, 1), 0.75f).SetEase(Ease.OutBounce, 5, 2.5f);

        changeAvatar(PlayerStatS.instance.Avatar);
    }

    public void changeAvatar(int ke)
    {
        tempAvatar = ke;
        listAV.changeAvatar(tempAvatar);
    }

    public void cekAvatarUpdate()
    {
        // Nothing changed, so the panel closes without a network call.
        if (tempAvatar == PlayerStatS.instance.Avatar)
            MenuS.instance.ProfileBackToMenus();
        else
        {
            StartCoroutine(updateAvatar());
        }
    }

    IEnumerator updateAvatar()
    {
        WWWForm formData = new WWWForm();

        formData.AddField("user_id", PlayerStatS.instance.idPemain.ToString());
        formData.AddField("avatar", tempAvatar.ToString());

        using UnityWebRequest www = UnityWebRequest.Post("http://" + PlayerStatS.instance.ipAddr + "avatar_update", formData);
        yield return www.Send();

        // Any status other than 200, including a failed connection, gets the connection message,
        // and nothing is saved.
        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                MenuS.instance.animIn(www.error.ToString());
            }
            else
            {
                PlayerStatS.instance.Avatar = tempAvatar;
                AppFlyerS.instance.Track_Change_Avatar();
                MenuS.instance.ProfileBackToMenus();
            }
        }
        else
        {
            MenuS.instance.animIn("Device anda tidak terkoneksi internet");
            yield break;

        }
    }
}
