/*
 * Coordinates a two-sided online match over Unity's legacy networking. When a non-server instance
 * starts, it reports its arrival, and the server then starts its own game and sends its rules to
 * clients. Throws are relayed by RPC when the host throws, and by command when a client throws.
 * The static instance field points at the most recently started manager.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class OnlineGameManager : NetworkBehaviour{
	public static OnlineGameManager instance;

	public int rematchCount;

	GameObject ball;
	public GameObject Ball;
	// Use this for initialization
	void Start () {
		// A newer manager replaces an older one, and the older one's whole GameObject is
		// destroyed.
		if(instance != null){
			Destroy(instance.gameObject);
		}

		instance = this;

		if(!isServer){
			CmdClientJoined ();
		}
	}

	void OnPlayerConnected(NetworkPlayer player){

	}
	[Command]
	public void CmdRematch(){
		rematchCount++;

		// A rematch begins only after two requests reach the server, for example one from each
		// side. The counter is reset so the next rematch again needs two.
		if (rematchCount == 2) {
			rematchCount = 0;
			StartOnlineGame ();
		}
	}

	public void Disconnect(){
		if(isServer){
			NetworkManager.singleton.StopHost ();
		} else{
			NetworkManager.singleton.StopClient ();
		}
	}

	[Command]
	public void CmdCancelMatch(){
		RpcCancelMatch ();
	}

	// Every side, the host too, leaves the match by stopping its own network.
	[ClientRpc]
	public void RpcCancelMatch(){
		Disconnect ();
	}

	void StartOnlineGame(){
		OnlineGame.instance.StartGame (false, null);

		RpcHostReadyForGame (OnlineGame.rules);
	}

	[Command]
	public void CmdClientJoined(){
		StartOnlineGame ();
	}

	[Command]
	public void CmdSpawnObjec(Vector3 throwPos, Vector3 force){
		
		ball = Instantiate (Ball);
		ball.transform.position = throwPos;
		ball.GetComponent<Ball> ().isThrown = true;
		ball.GetComponent<Rigidbody> ().AddForce (force);
		NetworkServer.Spawn (ball);
	}

	[Command]
	public void CmdChangeTurn(){
	}

	[ClientRpc]
	public void RpcHostReadyForGame(OnlineGame.Rules rules){

		// The host already started its own game in StartOnlineGame, so only clients start here,
		// using the rules sent by the host.
		if (!isServer) {
			OnlineGame.instance.StartGame (true, rules);
		}

	}

	[ClientRpc]
	public void RpcSpawnObject(Vector3 throwPos, Vector3 force){
		
		ball = Instantiate (Ball);
		ball.transform.position = throwPos;
		ball.GetComponent<Ball> ().isThrown = true;
		ball.GetComponent<Rigidbody> ().AddForce (force);
	}

	[ClientRpc]
	public void RpcThrow(){
		OnlineGame.player1ThrowCount++;
	}
	[Command]
	public void CmdThrow(){
		RpcThrow ();
	}

	public void NetworkThrow(Vector3 throwPos, Vector3 force){
		
		CmdThrow ();

		// The host spawns the thrown ball on every client by RPC. A client instead asks the server
		// to create the ball and spawn it across the network.
		if (isServer) {
			RpcSpawnObject (throwPos, force);
		} else if (!isServer && isClient) {
			CmdSpawnObjec (throwPos, force);
		}

	}


	void OnDisconnectedFromServer(NetworkDisconnection info){

	}
}
