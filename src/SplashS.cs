/*
 * Configures and activates Google Play Games with saved games and an invitation handler in Awake.
 * After a two-second wait it keeps the screen from sleeping and loads the LoginS scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashS : MonoBehaviour
{
    void Awake()
    {
        // InvitationMS.Instance is read while this Awake runs, so it has to exist before the
        // splash scene starts.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration
            .Builder()
            .WithInvitationDelegate(InvitationMS.Instance.OnInvitationReceived)
            .EnableSavedGames()
            .Build();

        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();
    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(waitAnim());
    }


    IEnumerator waitAnim()
    {
        yield return new WaitForSeconds(2);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        SceneManager.LoadScene("LoginS");
    }
}
