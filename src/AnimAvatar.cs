/*
 * Fires a random idle trigger ("Act0", "Act1" or "Act2") on the Animator every 5 to 8 seconds, and
 * pauses while a drop plays. AnimDrop starts the drop; AnimDropKelar ends it and calls AutoDrop on
 * the play controller for the current game mode.
 */
using UnityEngine;

public class AnimAvatar : MonoBehaviour
{
    int idleKe;
    float maxDelay, delayAnim;
    Animator animat;
    bool isDrop = false;
    // Use this for initialization
    void Start()
    {
        maxDelay = Random.Range(5f, 8f);
        animat = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // While isDrop blocks firing, delayAnim keeps growing past maxDelay, so a trigger fires on
        // the first frame after the flag clears.
        if (delayAnim > maxDelay && !isDrop)
        {
            idleKe = Random.Range(0, 3);
            if (idleKe == 0)
            {
                animat.SetTrigger("Act0");
            }
            else if (idleKe == 1)
            {
                animat.SetTrigger("Act1");
            }
            else if (idleKe == 2)
            {
                animat.SetTrigger("Act2");
            }
            maxDelay = Random.Range(5f, 8f);
            delayAnim = 0;
        }
        else
        {
            delayAnim += Time.deltaTime;
        }
    }

    public void AnimDrop()
    {
        isDrop = true;
        animat.SetTrigger("Drop");
    }
    /// <summary>
    /// Modes other than 0, 2 and 3 only clear the flag.
    /// </summary>
    public void AnimDropKelar()
    {
        isDrop = false;
        if (PlayerStatS.instance.modeGame == 0)
        {
            PlaySingleS.instance.AutoDrop();
        }
        else if (PlayerStatS.instance.modeGame == 2)
        {
            PlayMultiS.instance.AutoDrop();
        }
        else if (PlayerStatS.instance.modeGame == 3)
        {
            PlayMMS.instance.AutoDrop();
        }
    }
}
