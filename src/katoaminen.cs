using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so this component does nothing.
/// </summary>
public class katoaminen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }
}
