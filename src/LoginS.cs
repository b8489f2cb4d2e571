/*
 * Signs the player in with Facebook, first initialising the SDK if needed, then reads /me. It
 * stores the id, name and device ID in PlayerStatS and loads the MenuS scene with modeCek 1. The
 * guest path skips Facebook and loads MenuS with modeCek 0. A cancelled or failed login or profile
 * request only writes a log line and stays in this scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

/// <summary>
/// Login scene: Facebook sign-in registers the profile in the lobby (modeCek 1); a guest enters
/// the lobby directly (modeCek 0).
/// </summary>
public class LoginS : MonoBehaviour
{
    public void loginFB()
    {
        if (FB.IsInitialized)
        {
            loginFBInit();
        }
        else
        {
            FB.Init(loginFBInit);
        }
    }

    void loginFBInit()
    {
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email" }, loginCallback);
    }

    void loginCallback(ILoginResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Login FB gagal: " + result.Error);
            return;
        }
        FB.API("/me", HttpMethod.GET, profilCallback);
    }

    void profilCallback(IGraphResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Profil FB gagal: " + result.Error);
            return;
        }
        PlayerStatS.instance.FBidPemain = result.ResultDictionary["id"].ToString();
        PlayerStatS.instance.Nama = result.ResultDictionary["name"].ToString();
        // The Facebook name becomes the username only when none is set yet; an existing username
        // is kept.
        if (PlayerStatS.instance.unPemain.Length == 0)
        {
            PlayerStatS.instance.unPemain = PlayerStatS.instance.Nama;
        }
        PlayerStatS.instance.deviceIDPemain = SystemInfo.deviceUniqueIdentifier;
        PlayerStatS.modeCek = 1;
        SceneManager.LoadScene("MenuS");
    }

    public void loginGuest()
    {
        PlayerStatS.instance.deviceIDPemain = SystemInfo.deviceUniqueIdentifier;
        PlayerStatS.modeCek = 0;
        SceneManager.LoadScene("MenuS");
    }
}
