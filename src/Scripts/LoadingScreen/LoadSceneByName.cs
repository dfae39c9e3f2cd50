/*
 * Makes the attached button show the loading panel and then load the scene named in sceneName;
 * Awake wires up the click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Button))]
public class LoadSceneByName : MonoBehaviour
{
    [SerializeField]
    string sceneName;

    Button button;

    private void GoToScene()
    {
        FindObjectOfType<LoadingPanel>().Show();
        SceneManager.LoadScene(sceneName);
    }

    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(GoToScene);
    }
}
