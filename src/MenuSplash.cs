/*
 * Waits four seconds after the scene starts, then loads MenuMain.
 */
using UnityEngine;
using System.Collections;

public class MenuSplash : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        // Uses scaled time, so zero timeScale stalls this.
        yield return new WaitForSeconds(4);
        Application.LoadLevel("MenuMain");
    }
}
