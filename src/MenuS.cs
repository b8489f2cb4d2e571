/*
 * Runs the lobby menu: on the first entry per session it settles the account, and on later returns
 * it shows the menus at once. With modeCek 1, postDataFb posts the profile, chains into
 * getDataFromDB to obtain a user id, and Update polls for that id to unlock the menu once. The
 * isloadingProcess flag blocks overlapping sign-in attempts. The shared IsMasuk value must be 1
 * before any panel or game mode opens. Panels open through goto/Show methods and close through
 * BackToMenus methods or the back key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using DG.Tweening;
using SimpleJSON;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class MenuS : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so panel scripts such as NotifS can call back into this menu.
    /// </summary>
    public static MenuS instance;
    [Header("canvas")]
    public GameObject canvasMenu;
    public GameObject canvasMenu2;
    public GameObject canvasOption;
    public GameObject canvasProfile;
    public GameObject canvasBonusCoin;
    public GameObject canvasCompList;
    public GameObject canvasFreeMatch;
    public GameObject canvasNotif;
    public GameObject canvasShop;
    public GameObject canvasLoading;
    public GameObject canvasExit;
    public GameObject canvasError;
    public GameObject canvasTut;
    public GameObject canvasTutMM;
    public GameObject canvasTutGame;
    public GameObject canvasZendesk;
    public GameObject canvasFormRedeem;
    [Header("obj")]
    public Text koinT;
    public Text poinT;
    public GameObject freeCoin;
	[Space]
	public GameObject canvasLoadingI;
	public GameObject canvasLog; 
	[Space]
    public bool isloadingProcess;
    /// <summary>
    /// Guards the one-time unlock in Update so the bonus and menu activation run only once.
    /// </summary>
    bool isplayerNewIn;



    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SoundManagerS.playSound("BGMLOBBY");
        // The static flag survives scene reloads, so the account check runs only on the first menu
        // entry in a session.
        if(!PlayerStatS.isMasukMenu)
        {
            PlayerStatS.isMasukMenu = true;
            cekAkun();
        }
        else
        {
            canvasMenu.SetActive(true);
            canvasMenu2.SetActive(true);
			SilentloginGPlus();
        }

        // Spins the second child of the free-coin object endlessly: 359 degrees every 8 seconds
        // with linear easing, and a loop count of -1 means forever.
        freeCoin.transform.GetChild(1).GetComponent<RectTransform>()
			.DORotate(new Vector3(0, 0, 359), 8f, RotateMode.FastBeyond360)
			.SetEase(Ease.Linear)
			.SetLoops(-1);

        // Shows the gameplay tutorial at most once, because the flag is cleared before the panel
        // opens.
        if(PlayerStatS.instance.IsBlumShowTutGame)
        {
            PlayerStatS.instance.IsBlumShowTutGame = false;
            canvasTutGame.SetActive(true);
        }
    }

    void cekAkun()
    {
        // modeCek 0 unlocks the menu directly. modeCek 1 goes through the server registration
        // path. Any other value leaves both menus hidden.
        if(PlayerStatS.modeCek == 0)
        {
			PlayerStatS.instance.IsMasuk = 1;
            canvasMenu.SetActive(true);
            canvasMenu2.SetActive(true);
        }
        else if (PlayerStatS.modeCek == 1)
        {   
            StartCoroutine(postDataFb());
        }
    }

    /// <summary>
    /// Fills empty profile fields with default values before posting, so the form never sends blank
    /// location, hometown, gender or email fields.
    /// </summary>
    IEnumerator postDataFb()
    {
        if (PlayerStatS.instance.locPemain.Length == 0)
        {
            PlayerStatS.instance.locPemain = "Jakarta";
        }

        if (PlayerStatS.instance.homeTownPemain.Length == 0)
        {
            PlayerStatS.instance.homeTownPemain = "Tebet";
        }

        if (PlayerStatS.instance.genderPemain.Length == 0)
        {
            PlayerStatS.instance.genderPemain = "male";
        }

        if (PlayerStatS.instance.emailPemain.Length == 0)
        {
            PlayerStatS.instance.emailPemain = "nobody@example.com";
        }

        // Strips single and double quotes from the name before it is sent.
        PlayerStatS.instance.Nama = PlayerStatS.instance.Nama.Replace("'", string.Empty);
        PlayerStatS.instance.Nama = PlayerStatS.instance.Nama.Replace("\"", string.Empty);

        WWWForm formData = new WWWForm();
        formData.AddField("device_id", PlayerStatS.instance.deviceIDPemain);
        formData.AddField("name", PlayerStatS.instance.Nama);
        formData.AddField("username", PlayerStatS.instance.unPemain);
        formData.AddField("fb_id", PlayerStatS.instance.FBidPemain);
        formData.AddField("gender", PlayerStatS.instance.genderPemain);
        formData.AddField("email", PlayerStatS.instance.emailPemain);
        // Location and hometown are joined with a slash into one address field.
        formData.AddField("address", PlayerStatS.instance.locPemain + "/" + PlayerStatS.instance.homeTownPemain);

        using (UnityWebRequest www = UnityWebRequest.Post("http://" + PlayerStatS.instance.ipAddr + "post_fb", formData))
        {
            yield return www.Send();

            // Only a 200 response proceeds; any other code shows the error panel with that code.
            if (www.responseCode == 200)
            {
                if (www.isError)
                {
                    animIn(www.error);
                }
                else
                {
                    LogS.instance.displayLog("\n" + www.downloadHandler.text);
					// After a 3-second pause, registration is tracked and the user id is fetched
					// from the server.
					yield return new WaitForSeconds(3f);
					AppFlyerS.instance.Track_Register();
                    StartCoroutine(getDataFromDB());
                }
            }
            else
            {
                animIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (postFB)");
            }
        }
    }
	
	/// <summary>
	/// Looks up the user id for the Facebook id. Storing a nonzero id is what lets Update unlock
	/// the menu.
	/// </summary>
	IEnumerator getDataFromDB()
    {
        using UnityWebRequest www = UnityWebRequest.Get("http://" + PlayerStatS.instance.ipAddr + "check_fb/" + PlayerStatS.instance.FBidPemain);
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                animIn(www.error);
            }
            else
            {
                var dataUser = JSON.Parse(www.downloadHandler.text);
                // The id is stored before the wait, so Update can unlock the menu during those 10
                // seconds.
                PlayerStatS.instance.idPemain = dataUser["user_id"].AsInt;
                LogS.instance.displayLog("\n" + www.downloadHandler.text);
                yield return new WaitForSeconds(10f);
                // A user_id of 0 shows the error panel. Silent sign-in still runs either way.
                if (dataUser["user_id"].AsInt == 0)
                {
                    animIn("1 Device tidak bisa menggunakan lebih dari 1 akun FB!, silahkan gunakan akun FB sebelumnya..");
                }
                SilentloginGPlus();
            }
        }
        else
        {
            animIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (getDataFB)");
        }
    }

    void Update()
    {
        // Back, Home and Menu keys close one thing per press in priority order. An in-progress
        // room is cancelled first, then the error, redeem, shop, free match, option, profile and
        // Zendesk panels. With none of those open, the exit dialog toggles.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Menu))
        {
            if(GplusMultiS.Instance.StateRoom == "Progress")
            {
                GplusMultiS.Instance.StateRoom = "cancel";
                GplusMultiS.Instance.LeftRoom();
            }
            else if(canvasError.activeInHierarchy)
            {
                canvasError.SetActive(false);
            }
            else if(canvasFormRedeem.activeInHierarchy)
            {
                // The redeem form is the only panel whose close also re-shows canvasMenu2.
                canvasFormRedeem.SetActive(false);
                canvasMenu2.SetActive(true);
            }
            else if (canvasShop.activeInHierarchy)
            {
                canvasShop.SetActive(false);
            }
            else if (canvasFreeMatch.activeInHierarchy)
            {
                canvasFreeMatch.SetActive(false);
            }
            else if (canvasOption.activeInHierarchy)
            {
                canvasOption.SetActive(false);
            }
            else if (canvasProfile.activeInHierarchy)
            {
                canvasProfile.SetActive(false);
            }
            else if(canvasZendesk.activeInHierarchy)
            {
                GetComponent<ZendeskWV>().clickHideZendesk();
            }
            else if (!canvasExit.activeInHierarchy)
            {
                canvasExit.SetActive(true);
            }
            else
            {
                canvasExit.SetActive(false);
            }
        }

        // Runs once per cancellation, whether it came from the back key above or elsewhere.
        // Clearing StateRoom stops the loading panel from being hidden again every frame.
        if(GplusMultiS.Instance.StateRoom == "cancel")
        {
            canvasLoading.SetActive(false);
            GplusMultiS.Instance.StateRoom = string.Empty;
        }

        // Completes the modeCek 1 login once getDataFromDB has stored a positive id: it grants the
        // starting bonus, shows both menus and sets IsMasuk so the panel buttons work.
        if (PlayerStatS.modeCek == 1 && PlayerStatS.instance.idPemain > 0 && !isplayerNewIn)
        {
            isplayerNewIn = true;
            LogS.instance.displayLog("\nuser_id: " + PlayerStatS.instance.idPemain);
            cekBonusAwal();
            canvasMenu.SetActive(true);
            canvasMenu2.SetActive(true);
			PlayerStatS.instance.IsMasuk = 1;
        }
        // Coin and point labels are refreshed every frame from the shared player state.
        koinT.text = PlayerStatS.instance.Coin.ToString();
        poinT.text = PlayerStatS.instance.Poin.ToString();

        if (PlayerStatS.instance.isFreeCoinActive)
        {
            freeCoin.transform.GetChild(0).gameObject.SetActive(false);
            freeCoin.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            // Shows the remaining free-coin time as minutes:seconds; for example, 125 seconds
            // gives Floor(125/60)=2 and 125%60=5, displayed as "2:05".
            freeCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = string.Format("{0:0}:{1:00}", Mathf.Floor(PlayerStatS.instance.timerFreeCoin / 60), (PlayerStatS.instance.timerFreeCoin % 60));
        }
    }

    /// <summary>
    /// Sets up the new-player bonus of 200 coins and opens the bonus panel.
    /// </summary>
    void cekBonusAwal()
    {
        PlayerStatS.instance.jumBonusCoin = 200;
        PlayerStatS.instance.PriceTkomp = 0;
        canvasBonusCoin.SetActive(true);
        canvasBonusCoin.GetComponent<BonusCoinS>().showBonus(0);
    }

    /// <summary>
    /// Starts the profile post when modeCek is 1 but shows both menus immediately, without waiting
    /// for the server.
    /// </summary>
    void fungiPostData()
    {
        if (PlayerStatS.modeCek == 1)
        {
            StartCoroutine(postDataFb());
        }

        canvasMenu.SetActive(true);
        canvasMenu2.SetActive(true);
    }

    /// <summary>
    /// Starts sign-in only if the user is not already authenticated; the result is ignored.
    /// </summary>
    void SilentloginGPlus()
    {
        //Login Google Plus silent
		LogS.instance.displayLog("\nsilent SignIn\n"); 
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
            });
        }
    }
	
	public void loginGPlus()
	{
        // The first tap on the competition button only shows its tutorial and clears the flag; the
        // next tap proceeds.
        if (PlayerStatS.instance.IsBlumClickTComp)
        {
            PlayerStatS.instance.IsBlumClickTComp = false;
            canvasTut.SetActive(true);
        }
        else
        {
			// Ignores taps while another sign-in is pending.
			if(isloadingProcess)
			{
				return; 
			}
			LogS.instance.displayLog("\nklik Tkompetisi\n");
			SoundManagerS.playSound("CLICK");
			SoundManagerS.playSound("BGMCOMP");
			canvasLoadingI.SetActive(true);
			isloadingProcess = true;
			
			// Authentication is asynchronous, so the loading indicator stays up until signCallBack
			// runs. An already-authenticated user goes straight to the competition list.
			if (!Social.localUser.authenticated)
			{
				Social.localUser.Authenticate((bool success) => {
					signCallBack(success);
				});
			}
			else
			{
				canvasLoadingI.SetActive(false);
				gotoPlayGame(1);
				isloadingProcess = false;
			}
        }
	}

	/// <summary>
	/// On failure it only removes the loading indicator and releases the guard, leaving the player
	/// in the lobby.
	/// </summary>
	void signCallBack(bool success)
	{
		if (success)
		{
			canvasLoadingI.SetActive(false);
			gotoPlayGame(1);
			isloadingProcess = false;
		}
		else
		{
			canvasLoadingI.SetActive(false); 
			isloadingProcess = false;  
		}
	}

    /// <summary>
    /// Same flow as loginGPlus, with its own tutorial flag, and it ends in the matchmaking
    /// invitation screen instead of the competition list.
    /// </summary>
    public void loginGPlusFree()
    {
        if (PlayerStatS.instance.IsBlumClickMM)
        {
            PlayerStatS.instance.IsBlumClickMM = false;
            canvasTutMM.SetActive(true);
        }
        else
        {
            if(isloadingProcess)
            {
                return; 
            }
            LogS.instance.displayLog("\nklik TMM\n");
            SoundManagerS.playSound("CLICK");
            canvasLoadingI.SetActive(true);
            isloadingProcess = true;
            
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) => {
                    signCallBackFree(success);
                });
            }
            else
            {
                canvasLoadingI.SetActive(false);
                LobbyMMS.instance.clickInvitationMatch();
                isloadingProcess = false;
            }
        }
    }

    void signCallBackFree(bool success)
    {
        if (success)
        {
            canvasLoadingI.SetActive(false);
            LobbyMMS.instance.clickInvitationMatch();
            isloadingProcess = false;
        }
        else
        {
            canvasLoadingI.SetActive(false); 
            isloadingProcess = false;  
        }
    }

    /// <summary>
    /// Same sign-in guard as the other login buttons, without a tutorial step, and it ends in the
    /// inbox.
    /// </summary>
    public void loginGPlusNotif()
    {
        if(isloadingProcess)
        {
            return; 
        }
        LogS.instance.displayLog("\nklik Tn\n");
        SoundManagerS.playSound("CLICK");
        canvasLoadingI.SetActive(true);
        isloadingProcess = true;
        
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
                signCallBackNotif(success);
            });
        }
        else
        {
            canvasLoadingI.SetActive(false);
            LobbyMMS.instance.clickInbox();
            isloadingProcess = false;
        }
    }

    void signCallBackNotif(bool success)
    {
        if (success)
        {
            canvasLoadingI.SetActive(false);
            LobbyMMS.instance.clickInbox();
            isloadingProcess = false;
        }
        else
        {
            canvasLoadingI.SetActive(false); 
            isloadingProcess = false;  
        }
    }

    void gotoListComp()
    {
        canvasCompList.SetActive(true);
        canvasCompList.GetComponent<CompetisiS>().cekList();
    }

    public void ListCompBackToMenus()
    {
        SoundManagerS.playSound("CLICK");
        SoundManagerS.playSound("BGMLOBBY");
        canvasCompList.SetActive(false);
    }
    
    public void ShowFreeMatch()
    {
        // Panel openers do nothing until login has set IsMasuk to 1, and nothing while a sign-in
        // is pending.
        if(PlayerStatS.instance.IsMasuk == 1 && !isloadingProcess)
        {
            SoundManagerS.playSound("CLICK");
            AppFlyerS.instance.Track_Click_TrialGame();
            canvasFreeMatch.SetActive(true);
            canvasFreeMatch.GetComponent<FreeS>().animIn();
        }
    }

    public void FreeMatchBackToMenus()
    {
        if(!isloadingProcess)
        {
            canvasFreeMatch.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the chosen mode in modeGame, then routes it. Mode 0 loads the single-player scene, 1
    /// opens the competition list without a scene change, 2 loads the multiplayer scene and 3 loads
    /// the matchmaking scene. Other values only store the mode.
    /// </summary>
    public void gotoPlayGame(int modePlay)
	{
		//Load Scene
		if(PlayerStatS.instance.IsMasuk == 1)
        {
            PlayerStatS.instance.modeGame = modePlay;
            if(modePlay == 0)
            {
                SoundManagerS.playSound("CLICK");
                SoundManagerS.stopBGM();

                AppFlyerS.instance.Track_Click_single();

                canvasLoading.SetActive(true);
                StartCoroutine(loadGameplaySingle());
            }
            else if(modePlay == 1)
            {
                AppFlyerS.instance.Track_Click_Comp();

                gotoListComp();
            }
            else if(modePlay == 2)
            {
                SoundManagerS.playSound("CLICK");
                SoundManagerS.stopBGM();
                canvasLoading.SetActive(true);
                StartCoroutine(loadGameplayMulti());
            }
            else if(modePlay == 3)
            {
                AppFlyerS.instance.Track_Click_MatchMaking();

                SoundManagerS.stopBGM();
                canvasLoading.SetActive(true);
                StartCoroutine(loadGameplayMM());
            }

        }
	}

    IEnumerator loadGameplaySingle()
    {
        // The short delay before loading lets the click sound and loading panel appear. The loop
        // then yields once per frame until the scene finishes.
        yield return new WaitForSeconds(0.25f);
        AsyncOperation async = SceneManager.LoadSceneAsync("PlaySingleS");

        while (!async.isDone)
        {
            yield return 0;
        }
    }

    IEnumerator loadGameplayMulti()
    {
        yield return new WaitForSeconds(0.25f);
        AsyncOperation async = SceneManager.LoadSceneAsync("PlayMultiS");

        while (!async.isDone)
        {
            yield return 0;
        }
    }

    IEnumerator loadGameplayMM()
    {
        yield return new WaitForSeconds(0.25f);
        AsyncOperation async = SceneManager.LoadSceneAsync("PlayMMS");
        
        while (!async.isDone)
        {
            yield return 0;
        }
    }

    public void gotoNotif()
    {
        if (PlayerStatS.instance.IsMasuk == 1 && !isloadingProcess)
        {
            SoundManagerS.playSound("CLICK");
            AppFlyerS.instance.Track_Click_Notif();

            canvasNotif.SetActive(true);
            canvasNotif.GetComponent<NotifS>().animIn();
        }
    }

    public void NotifBackToMenus()
    {
        canvasNotif.SetActive(false);
    }

    public void gotoOption()
    {
        if (PlayerStatS.instance.IsMasuk == 1 && !isloadingProcess)
        {
            SoundManagerS.playSound("CLICK");
            AppFlyerS.instance.Track_Click_Pengaturan();

            canvasOption.SetActive(true);
            canvasOption.GetComponent<OptionS>().animIn();
        }
    }

    public void OptionBackToMenus()
    {
        canvasOption.SetActive(false);
    }

    public void gotoProfile()
    {
        if (PlayerStatS.instance.IsMasuk == 1 && !isloadingProcess)
        {
            SoundManagerS.playSound("CLICK");
            AppFlyerS.instance.Track_Click_Profile();

            canvasProfile.SetActive(true);
            canvasProfile.GetComponent<ProfileS>().animIn();
        }
    }

    public void ProfileBackToMenus()
    {
        canvasProfile.SetActive(false);
    }

    public void gotoShop()
    {
        if (PlayerStatS.instance.IsMasuk == 1 && !isloadingProcess)
        {
            SoundManagerS.playSound("CLICK");
            AppFlyerS.instance.Track_Click_Belanja();

            canvasShop.SetActive(true);
            canvasShop.GetComponent<ShopS>().animIn();
        }
    }

    public void ShopBackToMenus()
    {
        canvasShop.SetActive(false);
    }

    /// <summary>
    /// An ok of 0 persists the free-coin timer and flag before quitting. Any other value just
    /// closes the exit dialog.
    /// </summary>
    public void confirmExit(int ok)
    {
        SoundManagerS.playSound("CLICK");
        if(ok == 0)
        {
            PlayerPrefs.SetFloat("timerFreeCoin", PlayerStatS.instance.timerFreeCoin);
            PlayerStatS.instance.isFreeCoinActiveSetBool("isFreeCoinActive", PlayerStatS.instance.isFreeCoinActive);
            PlayerPrefs.Save();
            Application.Quit();
        }
        else
        {
            canvasExit.SetActive(false);
        }
    }

    public void getFreeCoin()
    {
        // The hourly bonus can be claimed only while the free coin is active. It sets bonus type 1
        // with 50 coins, which cekBonusTipe later recognises.
        if(PlayerStatS.instance.isFreeCoinActive)
        {
            SoundManagerS.playSound("CLICK");
            AppFlyerS.instance.Track_Click_Bonus_Jam();

            PlayerStatS.instance.tipeBonusCoin = 1;
            PlayerStatS.instance.jumBonusCoin = 50;
            PlayerStatS.instance.PriceTkomp = 0;
            canvasBonusCoin.SetActive(true);
            canvasBonusCoin.GetComponent<BonusCoinS>().showBonus(0);
        }
    }

    /// <summary>
    /// For the hourly bonus, this restarts the countdown at 3600 seconds, persists it, and switches
    /// the free-coin object back from the spinning icon to the timer.
    /// </summary>
    public void cekBonusTipe()
    {
        if(PlayerStatS.instance.tipeBonusCoin == 1)
        {
            PlayerStatS.instance.isFreeCoinActive = false;
            PlayerStatS.instance.timerFreeCoin = 60 * 60;
            PlayerPrefs.SetFloat("timerFreeCoin", PlayerStatS.instance.timerFreeCoin);
            PlayerStatS.instance.isFreeCoinActiveSetBool("isFreeCoinActive", PlayerStatS.instance.isFreeCoinActive);
            freeCoin.transform.GetChild(0).gameObject.SetActive(true);
            freeCoin.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a message in the error panel, whose second child is the frame and whose first
    /// grandchild is the text. DOKill stops any running tween, so repeated errors restart the pop
    /// from 0.2 scale.
    /// </summary>
    public void animIn(string err)
    {
        canvasError.SetActive(true);
        GameObject fr = canvasError.transform.GetChild(1).gameObject;
        fr.transform.GetChild(0).GetComponent<Text>().text = err;

        fr.GetComponent<RectTransform>().DOKill();
        fr.GetComponent<RectTransform>().localScale = new Vector3(0.2f, 0.2f, 0.2f);
        fr.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.75f)
        .SetEase(Ease.OutElastic, 5f, 2.5f);
    }

    public void infoErrorClose()
    {
        canvasError.SetActive(false);
    }

}
