using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController instance;
    /// <summary>
    /// The first instance to start is kept across scene loads; any later one destroys its
    /// GameObject.
    /// </summary>
    void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
