/*
 * Waits one second after the scene starts, then loads the scene named PlayMultiS from a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneS : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(fungsiWait());
    }

    IEnumerator fungsiWait()
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("PlayMultiS");
    }
}
