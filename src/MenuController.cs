/*
 * Loads a scene by build index through Unity's SceneManager.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MenuController : MonoBehaviour
{

    public void OpenScene(int index)
    {
        SceneManager.LoadScene(index);
    }

}
