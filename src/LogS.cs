/*
 * Makes the LogS that woke last available as instance, and displayLogLoading replaces the text of
 * loadingT.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogS : MonoBehaviour
{
    public static LogS instance;
    public Text noteT,loadingT;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void displayLog(string isi)
    {
    }

    public void displayLogLoading(string isi)
    {
        loadingT.text = isi;
    }
}
