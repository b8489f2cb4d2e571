using UnityEngine;

/// <summary>
/// Lobby music (names starting with "BGM") and click sounds.
/// </summary>
public class SoundManagerS
{
    public static void playSound(string nama)
    {
        bool isBGM = nama.StartsWith("BGM");
        if ((isBGM && PlayerStatS.instance.IsBGM) || (!isBGM && PlayerStatS.instance.IsSFX))
        {
            Debug.Log("[Sound] play " + nama);
        }
    }

    public static void stopBGM()
    {
        Debug.Log("[Sound] stop BGM");
    }
}
