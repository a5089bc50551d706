using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;

public class MenuInitialize : MonoBehaviour
{
    /// <summary>
    /// Both Unity callbacks are empty, so this component does nothing.
    /// </summary>
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
