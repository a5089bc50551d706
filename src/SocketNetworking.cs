using System.Net.Sockets;
using UnityEngine;

//Attach to  any game object in scene
public class SocketNetworking : MonoBehaviour
{
    
    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Public so other scripts or UI events can start the connection.
    /// </summary>
    public void ConnectToSocketServer()
    {
    }

    public void SendMessage()
    { 
    }

}
