using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStarter : MonoBehaviour
{
    private IEnumerator Start()
    {
        //wait one frame, so every manager has loaded the save
        yield return null;

        SceneManager.LoadScene(FindObjectOfType<GenericManager>().IsTutorialCompleted ? "Base" : "Tutorial");
    }
}
