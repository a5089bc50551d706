using UnityEngine;
using UnityEngine.Networking;

public class BallNetwork : NetworkBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void UNetVersion()
    {
    }

    /// <summary>
    /// Returning false reports that nothing was written, so this behaviour sends no state.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }

    /// <summary>
    /// Reads nothing, which matches the empty OnSerialize.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }

}
