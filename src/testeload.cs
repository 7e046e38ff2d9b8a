/*
 * Switches between four sections of a scene by enabling one GameObject and disabling the other
 * three, keyed by a string.
 */
using System.Collections.Generic;
using UnityEngine;

public class testeload : MonoBehaviour
{

    public GameObject menu;
    public GameObject qna;
    public GameObject build;
    public GameObject sliding;

    private static Dictionary<string, int> av;

    void Start()
    {

    }

    void Update()
    {

    }
    public void LoadLevel(string levelname)
    {
        // "menu" reloads the current scene; "1", "2" and "3" show sliding, qna and build in turn;
        // any other string changes nothing.
        switch (levelname)
        {
            case "menu":
                Application.LoadLevel(Application.loadedLevel);
                break;
            case "1":
                menu.SetActive(false);
                qna.SetActive(false);
                build.SetActive(false);
                sliding.SetActive(true);
                break;
            case "2":
                menu.SetActive(false);
                qna.SetActive(true);
                build.SetActive(false);
                sliding.SetActive(false);
                break;
            case "3":
                menu.SetActive(false);
                qna.SetActive(false);
                build.SetActive(true);
                sliding.SetActive(false);
                break;
            default:
                break;
        }


    }

}
