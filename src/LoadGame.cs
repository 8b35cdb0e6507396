/*
 * Loads sceneName one second after Start, or immediately when PlayButton is invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LoadGame : MonoBehaviour
{
    public string sceneName="";

    public void Start()
    {

        Invoke("Wait", 1f);

    }

    public void Wait()
    {
        SceneManager.LoadScene(sceneName);
        
    }

    public void PlayButton()
    {
        
        SceneManager.LoadScene(sceneName);

    }
}
