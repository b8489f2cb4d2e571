using UnityEngine;

/// <summary>
/// Table sounds: the tile drop and the turn-timer warning.
/// </summary>
public class SoundInGame
{
    public static void playSound(string nama)
    {
        if (PlayerStatS.instance.IsSFX)
        {
            Debug.Log("[Sound] play " + nama);
        }
    }

    public static void stopTimeRO()
    {
        if (PlayerStatS.instance.IsSFX)
        {
            Debug.Log("[Sound] stop TimeRO");
        }
    }
}
