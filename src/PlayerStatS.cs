/*
 * Holds the player's session data and settings as a singleton that survives scene loads. Plain
 * public fields carry per-session state such as table, group and countdown flags. The properties
 * for name, avatar, coin, point and the various flags read and write PlayerPrefs directly, so
 * their values outlive a restart and a getter always returns what PlayerPrefs holds. Booleans are
 * stored as ints 1 and 0 through playerSetBool and playerGetBool. Start registers the instance and
 * restores the free-coin timer, and Update counts that timer down until the free coin becomes
 * active and runs the wait countdown in two scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerStatS : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run; ProfileS and ShopS
    /// reach the player state through it.
    /// </summary>
    public static PlayerStatS instance = null;

    public string ipAddr = "203.0.113.10:9400/";

    public int idPemain;
    public string FBidPemain = string.Empty;
    public string unPemain = string.Empty;
    private string nama;
    private int avatar;
    private int coin;
    private int poin;
    public string deviceIDPemain = string.Empty;
    public string emailPemain = string.Empty;
    public string genderPemain = string.Empty;
    public string ttlPemain = string.Empty;
    public string locPemain = string.Empty;
    public string homeTownPemain = string.Empty;
    public System.DateTime joinDate;
    public System.DateTime lastLogin;
    public int jumLose;
    public int jumWin;
    public int jumBonusCoin;
    public int tipeBonusCoin;
    public int modeGame;
    public int IDtable;
    public int IDGroup;
    public int PriceTkomp;
    public int FeeTkomp;
    public float TimeStart;
    public float TimeReg;
    public int totJuaraTable;
    public int[] tempListCard = new int[7];
    public bool isPemainKurang;
    public bool isRegisteredComp;
    public int stsTable;
    public bool isCountDownRegOut;
    public bool isCountDownOut;
    public bool isCountDownOut2;
    public bool isCountDownMMOut;
    public bool isRoomReady;
    public bool isRematch;
    public int IDjuara;

    public int IDtkom = 1, IDply = 2, IDtmode = 2;

    public int totAktifPLayerMin = 4;
    public int totAktifPLayerMax = 4;

    /// <summary>
    /// Seconds left on the wait countdown. Update lowers it only while the active scene is
    /// PlayMultiS or LoadingS and isCountDownOut2 is false.
    /// </summary>
    public float timerCountWait = 240;
    /// <summary>
    /// Seconds until the free coin unlocks, so 3600 is one hour. Start replaces it with the value
    /// saved under timerFreeCoin when that key exists.
    /// </summary>
    public float timerFreeCoin = 3600;
    public bool isFreeCoinActive;

    private bool isBaruMain;

    /// <summary>
    /// Reads PlayerPrefs on every get and falls back to tanpa_nama when the key was never saved;
    /// the setter writes the key at once.
    /// </summary>
    public string Nama
    {
        get
        {
            if (PlayerPrefs.HasKey("nama"))
                return PlayerPrefs.GetString("nama");
            else
                return "tanpa_nama";
        }
        set
        {
            nama = value;
            PlayerPrefs.SetString("nama", value);
        }
    }
    /// <summary>
    /// Same pattern as Nama, but an int that reads as 0 when unsaved.
    /// </summary>
    public int Avatar
    {
        get
        {
            if (PlayerPrefs.HasKey("avatar"))
                return PlayerPrefs.GetInt("avatar");
            else
                return 0;
        }
        set
        {
            avatar = value;
            PlayerPrefs.SetInt("avatar", value);
        }
    }
    /// <summary>
    /// The getter reads PlayerPrefs each time, so Coin += n reads, adds, then writes back. With
    /// nothing saved yet, adding 500 stores 500.
    /// </summary>
    public int Coin
    {
        get
        {
            if (PlayerPrefs.HasKey("coin"))
                return PlayerPrefs.GetInt("coin");
            else
                return 0;
        }
        set
        {
            coin = value;
            PlayerPrefs.SetInt("coin", value);
        }
    }
    /// <summary>
    /// Same pattern as Coin. ShopS subtracts a price from it before a redeem request and adds the
    /// price back if the request fails.
    /// </summary>
    public int Poin
    {
        get
        {
            if (PlayerPrefs.HasKey("poin"))
                return PlayerPrefs.GetInt("poin");
            else
                return 0;
        }
        set
        {
            poin = value;
            PlayerPrefs.SetInt("poin", value);
        }
    }

    /// <summary>
    /// Reads as true when the key is absent, so a first launch counts as new; once the key is set,
    /// the stored 1 or 0 decides.
    /// </summary>
    public bool IsBaruMain
    {
        get
        {
            if (PlayerPrefs.HasKey("isBaruMain"))
                return playerGetBool("isBaruMain");
            else
                return true;
        }
        set
        {
            isBaruMain = value;
            playerSetBool("isBaruMain", value);
        }
    }

    /// <summary>
    /// Booleans are kept in PlayerPrefs as int 1 for true and 0 for false.
    /// </summary>
    void playerSetBool(string key, bool state)
    {
        PlayerPrefs.SetInt(key, (state ? 1 : 0));
    }

    /// <summary>
    /// Only an exact 1 reads as true. Any other stored value reads as false, and so does a missing
    /// key, because GetInt then returns 0.
    /// </summary>
    bool playerGetBool(string key)
    {
        int x = PlayerPrefs.GetInt(key);
        if (x == 1)
            return true;
        else
            return false;
    }


    private int isMasuk;
    /// <summary>
    /// Integer flag that reads as 0 when unsaved.
    /// </summary>
    public int IsMasuk
    {
        get
        {
            if (PlayerPrefs.HasKey("isMasuk"))
                return PlayerPrefs.GetInt("isMasuk");
            else
                return 0;
        }
        set
        {
            isMasuk = value;
            PlayerPrefs.SetInt("isMasuk", value);
        }
    }
    public static int modeCek;
    public static bool isLoggin;
    public static bool isMasukMenu;

    /// <summary>
    /// Uses the same 1/0 encoding as playerSetBool, but it is public and the caller picks the key.
    /// </summary>
    public void isFreeCoinActiveSetBool(string key, bool state)
    {
        PlayerPrefs.SetInt(key, (state ? 1 : 0));
    }

    /// <summary>
    /// Start reads the isFreeCoinActive key through this. A key that was never written reads as
    /// false, so the countdown runs.
    /// </summary>
    bool isFreeCoinActiveGetBool(string key)
    {
        int x = PlayerPrefs.GetInt(key);
        if (x == 1)
            return true;
        else
            return false;
    }

    private bool isVibrate = true, isBGM = true, isSFX = true;
    /// <summary>
    /// Vibration, music and sound toggles read as true until first saved, so a fresh install starts
    /// with all three on.
    /// </summary>
    public bool IsVibrate
    {
        get
        {
            if (PlayerPrefs.HasKey("isVibrate"))
                return playerGetBool("isVibrate");
            else
                return true;
        }
        set
        {
            isBaruMain = value;
            playerSetBool("isVibrate", value);
        }
    }

    public bool IsBGM
    {
        get
        {
            if (PlayerPrefs.HasKey("isBGM"))
                return playerGetBool("isBGM");
            else
                return true;
        }
        set
        {
            isBaruMain = value;
            playerSetBool("isBGM", value);
        }
    }

    public bool IsSFX
    {
        get
        {
            if (PlayerPrefs.HasKey("isSFX"))
                return playerGetBool("isSFX");
            else
                return true;
        }
        set
        {
            isBaruMain = value;
            playerSetBool("isSFX", value);
        }
    }

    private bool isBlumClickMM, isBlumClickTComp, isBlumShowTutGame;
    private string tglPrevT;
    /// <summary>
    /// These three flags also read as true while their keys are absent.
    /// </summary>
    public bool IsBlumClickMM
    {
        get
        {
            if (PlayerPrefs.HasKey("isBlumClickMM"))
                return playerGetBool("isBlumClickMM");
            else
                return true;
        }
        set
        {
            isBlumClickMM = value;
            playerSetBool("isBlumClickMM", value);
        }
    }
    public bool IsBlumClickTComp
    {
        get
        {
            if (PlayerPrefs.HasKey("isBlumClickTComp"))
                return playerGetBool("isBlumClickTComp");
            else
                return true;
        }
        set
        {
            isBlumClickTComp = value;
            playerSetBool("isBlumClickTComp", value);
        }
    }
    public bool IsBlumShowTutGame
    {
        get
        {
            if (PlayerPrefs.HasKey("isBlumShowTutGame"))
                return playerGetBool("isBlumShowTutGame");
            else
                return true;
        }
        set
        {
            isBlumShowTutGame = value;
            playerSetBool("isBlumShowTutGame", value);
        }
    }
    /// <summary>
    /// Returns null, not an empty string, when nothing has been saved, so callers must handle null.
    /// </summary>
    public string TglPrevT
    {
        get { return PlayerPrefs.HasKey("tglPrevT") ? PlayerPrefs.GetString("tglPrevT") : null; }
        set
        {
            tglPrevT = value;
            PlayerPrefs.SetString("tglPrevT", value);
        }
    }


    void Start()
    {
        instance = this;
        // Keeps this object, and with it instance, alive across scene loads.
        DontDestroyOnLoad(this);

        // Restores the remaining free-coin seconds; with no saved value the full hour starts
        // again.
        if (PlayerPrefs.HasKey("timerFreeCoin"))
            timerFreeCoin = PlayerPrefs.GetFloat("timerFreeCoin");
        else
            timerFreeCoin = 3600;

        // Reads the flag saved under isFreeCoinActive. If that key was never written, the flag is
        // false and Update resumes the countdown.
        isFreeCoinActive = isFreeCoinActiveGetBool("isFreeCoinActive");
    }

    private void Update()
    {
        // Counts down in frame time only while the free coin is locked. At 60 fps each frame
        // subtracts about 0.0167 s, so 3600 takes an hour of play. Once the timer reaches zero or
        // below, the flag flips and counting stops.
        if (!isFreeCoinActive)
        {
            timerFreeCoin -= Time.deltaTime;

            if (timerFreeCoin <= 0)
            {
                isFreeCoinActive = true;
            }
        }

        // The wait countdown runs only in these two scenes and pauses while isCountDownOut2 is
        // set. It is not clamped, so it can go below zero.
        if (SceneManager.GetActiveScene().name == "PlayMultiS" || SceneManager.GetActiveScene().name == "LoadingS")
        {
            if (!isCountDownOut2)
                timerCountWait -= Time.deltaTime;
            
        }


    }
}
