/*
 * Menu button handlers: start and retry load scene index 1, return loads scene 0, and the start
 * and customize panels switch through this object's Animation clips.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;


public class UI : MonoBehaviour
{
    private void Start()
    {

    }

    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }

    public void CustomizeChar()
    {
        GetComponent<Animation>().Play("CustomizeScreen");
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void CustomizationOk()
    {
        GetComponent<Animation>().Play("CustomizeToStartScreen");
    }

    public void RetryGame()
    {
        SceneManager.LoadScene(1);
    }

    public void ReturnToMenu()
    {
        SceneManager.LoadScene(0);
    }

}
