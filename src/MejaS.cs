/*
 * Handles a click on the table: for modeGame 0, 2 or 3 it asks the matching controller to look at
 * the table. It does so only when that controller is neither animating its camera nor already
 * looking at the table, and other modes do nothing.
 */
using UnityEngine;

public class MejaS : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    public void clickMeja()
    {
        if(PlayerStatS.instance.modeGame == 0)
        {
            if(!PlaySingleS.instance.isAnimCam && !PlaySingleS.instance.isLookMeja)
            {
                PlaySingleS.instance.LookMeja();
            }
        }
        else if(PlayerStatS.instance.modeGame == 2)
        {
            if(!PlayMultiS.instance.isAnimCam && !PlayMultiS.instance.isLookMeja)
            {
                PlayMultiS.instance.LookMeja();
            }
        }
        else if(PlayerStatS.instance.modeGame == 3)
        {
            if(!PlayMMS.instance.isAnimCam && !PlayMMS.instance.isLookMeja)
            {
                PlayMMS.instance.LookMeja();
            }
        }
    }
}
