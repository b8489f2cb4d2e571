/*
 * Sends analytics events to the AppsFlyer SDK from one scene object that other scripts reach
 * through the static instance. Awake publishes the instance, and Start configures the SDK and
 * keeps the object alive across scene loads. Each Track method then builds a new string dictionary
 * of event parameters and passes it to AppsFlyer.trackRichEvent. Many of these methods copy the
 * player's id, device id and Facebook id from PlayerStatS.instance, so they must run only after
 * that object exists. Track_Purchase is the only caller of totalRev, which turns a price index
 * into a revenue string.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppFlyerS : MonoBehaviour
{

    #region Single
    /// <summary>
    /// Every AppFlyerS that runs Awake overwrites this field, so callers reach whichever copy awoke
    /// last.
    /// </summary>
    public static AppFlyerS instance;
    private void Awake()
    {
        instance = this;
    }
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // Keeps the app running while it is unfocused. DontDestroyOnLoad keeps this GameObject
        // through scene changes, so instance stays valid afterwards.
        Application.runInBackground = true;
        DontDestroyOnLoad(this);
        AppsFlyer.setIsDebug(true);

        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        // Both listener calls name AppsFlyerTrackerCallbacks as the receiver of conversion data
        // and purchase-validation results. onInAppBillingSuccess and onInAppBillingFailure are the
        // result methods.
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
        AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
        AppsFlyer.setGCMProjectNumber("YOUR_GCM_PROJECT_NUMBER");
    }

    #region Tracking

    /// <summary>
    /// The plain click trackers each send one constant parameter pair, so only the event name tells
    /// which button was pressed.
    /// </summary>
    public void Track_Click_Comp()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("click_comp_btnP", "click_comp_btnV");
        AppsFlyer.trackRichEvent("af_click_comp_btn", br);
    }

    public void Track_Click_Profile()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("click_profile_btnP", "click_profile_btnV");
        AppsFlyer.trackRichEvent("af_click_profile_btn", br);
    }

    public void Track_Click_Pengaturan()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("click_pengaturan_btnP", "click_pengaturan_btnV");
        AppsFlyer.trackRichEvent("af_click_pengaturan_btn", br);
    }

    /// <summary>
    /// Adds the three player identifiers from PlayerStatS.instance. idPemain goes through ToString,
    /// while the device id and Facebook id are added as stored. A null id therefore becomes a null
    /// parameter value, which Dictionary accepts.
    /// </summary>
    public void Track_Click_TrialGame()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("click_TrialGame_btnP", "click_TrialGamen_btnV");
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_click_trialgame_btn", br);
    }

    public void Track_Click_single()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("click_single_btnP", "click_single_btnV");
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_click_single_p_btn", br);
    }

    public void Track_Click_MatchMaking()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("click_mm_btnP", "click_mm_btnV");
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_click_matchmaking_btn", br);
    }

    public void Track_Click_Bonus_Jam()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("click_bonus_jam_btnP", "click_bonus_jam_btnV");
        AppsFlyer.trackRichEvent("af_click_bonus_jam_btn", br);
    }

    public void Track_Click_Belanja()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("click_belanja_btnP", "click_belanja_btnV");
        AppsFlyer.trackRichEvent("af_click_belanja_btn", br);
    }

    public void Track_Click_Notif()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("click_notif_btnP", "click_notif_btnV");
        AppsFlyer.trackRichEvent("af_click_notif_btn", br);
    }

    /// <summary>
    /// name is added as given, so a null name becomes a null value rather than an error.
    /// </summary>
    public void Track_Click_Purchase(string name)
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("af_purchase_name", name);
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_click_purchase_btn", br);
    }

    public void Track_Click_Redeem(string nama)
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("af_redeem_name", nama);
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_click_redeem_btn", br);
    }

    /// <summary>
    /// Login and register read no player state, so they can run before PlayerStatS.instance exists,
    /// unlike the trackers that add the identifiers.
    /// </summary>
    public void Track_Login()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("loginP", "loginV");
        AppsFlyer.trackRichEvent("af_login", br);
    }

    public void Track_Register()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("regP", "regV");
        AppsFlyer.trackRichEvent("af_register", br);
    }

    /// <summary>
    /// Reads PlayerStatS.instance.Avatar at call time, so the event reports whatever avatar is
    /// stored when this runs.
    /// </summary>
    public void Track_Change_Avatar()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("af_avatar_ke", PlayerStatS.instance.Avatar.ToString());
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_change_avatar", br);
    }

    /// <summary>
    /// af_customer_user_id and af_user_id both carry idPemain. Their keys differ, so the two Add
    /// calls don't throw for a duplicate key.
    /// </summary>
    public void Track_Redeem(string id, string name)
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("af_redeem_id", id);
        br.Add("af_redeem_name", name);
        br.Add("af_customer_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_redeem", br);
    }

    public void Track_Register_Competition()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("regCompP", "regCompV");
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_register_competition", br);
    }

    /// <summary>
    /// The join and final-join events differ only in event name. Both read the competition id
    /// IDtkom at call time.
    /// </summary>
    public void Track_Join_Competition()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("af_competition_id", PlayerStatS.instance.IDtkom.ToString());
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_join_competition", br);
    }

    public void Track_Join_Competition_Final()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("af_competition_id", PlayerStatS.instance.IDtkom.ToString());
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_join_competition_final", br);
    }

    /// <summary>
    /// The point value comes from PriceTkomp and the competition from IDtkom, so both must already
    /// hold the current competition's values.
    /// </summary>
    public void Track_Get_Poin()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("af_competition_id", PlayerStatS.instance.IDtkom.ToString());
        br.Add("af_poin_value", PlayerStatS.instance.PriceTkomp.ToString());
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_getPoin", br);
    }

    /// <summary>
    /// Coin type and amount come from tipeBonusCoin and jumBonusCoin on PlayerStatS rather than
    /// from parameters, so the bonus must be recorded there before this call.
    /// </summary>
    public void Track_Get_Coin()
    {
        Dictionary<string, string> br = new Dictionary<string, string>();
        br.Add("af_coin_type", PlayerStatS.instance.tipeBonusCoin.ToString());
        br.Add("af_coin_value", PlayerStatS.instance.jumBonusCoin.ToString());
        br.Add("af_customer_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_getCoin", br);
    }

    /// <summary>
    /// hargaCoinKe picks the revenue through totalRev, and jum supplies both the coin amount and
    /// the content id. For example, hargaCoinKe 3 with jum "500" sends af_revenue "35000",
    /// af_content_id "IAP_500" and af_currency "IDR".
    /// </summary>
    public void Track_Purchase(int hargaCoinKe, string coinType, string jum)
    {
        Dictionary<string, string> br = new Dictionary<string, string>();

        br.Add("af_currency", "IDR");

        br.Add("af_revenue", totalRev(hargaCoinKe));
        br.Add("af_content_type", "coin");
        br.Add("af_content_id", "IAP_" + jum);
        // Each call reports exactly one item, whatever the value of jum.
        br.Add("af_quantity", "1");

        br.Add("af_coin_type", coinType);
        br.Add("af_coin_value", jum);
        br.Add("af_customer_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_user_id", PlayerStatS.instance.idPemain.ToString());
        br.Add("af_device_id", PlayerStatS.instance.deviceIDPemain);
        br.Add("af_fb_id", PlayerStatS.instance.FBidPemain);
        AppsFlyer.trackRichEvent("af_purchase", br);
    }

    /// <summary>
    /// Maps a price index to revenue as a decimal string, from 0 giving "12500" up to 5 giving
    /// "100000". Any other index, including negative ones, falls through to "0", so the event is
    /// still sent, with zero revenue.
    /// </summary>
    string totalRev(int hargaKe)
    {
        if (hargaKe == 0)
            return "12500";
        if (hargaKe == 1)
            return "15000";
        if (hargaKe == 2)
            return "25000";
        if (hargaKe == 3)
            return "35000";
        if (hargaKe == 4)
            return "50000";
        if (hargaKe == 5)
            return "100000";

        return "0";
    }

    #endregion
}
