using UnityEngine;

public class Briefcase : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Needs an AudioSource on the same GameObject. Each call restarts the clip.
    /// </summary>
    public void Open()
    {
        GetComponent<AudioSource>().Play();
    }
}
