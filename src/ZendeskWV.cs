/*
 * Hides the menu's canvasZendesk object when its button is clicked.
 */
using UnityEngine;

public class ZendeskWV : MonoBehaviour
{
    public void clickHideZendesk()
    {
        MenuS.instance.canvasZendesk.SetActive(false);
    }
}
