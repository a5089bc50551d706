// Stand-in for Unity's engine: a plain, single-process UNet (NetworkManager, NetworkBehaviour, writer/reader) and legacy Network types.
using System;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    // Commands and RPCs run as plain method calls in this process.
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => NetworkManager.mode == NetworkManager.Mode.Host;
        public bool isClient => NetworkManager.mode != NetworkManager.Mode.None;
        public bool isLocalPlayer => NetworkManager.localPlayer != null && NetworkManager.localPlayer == gameObject;

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }

    public class NetworkManager : MonoBehaviour
    {
        internal enum Mode { None, Host, Client }
        internal static Mode mode;
        internal static GameObject localPlayer;

        public static NetworkManager singleton;
        public GameObject playerPrefab;

        public bool isNetworkActive => mode != Mode.None;

        void Awake() => singleton = this;

        // Starting instantiates the player prefab as this device's local player.
        public void StartHost() => Begin(Mode.Host);
        /// <summary>
        /// Unlike Unity, no server or connection is needed: calling this alone switches to Client
        /// mode at once.
        /// </summary>
        public void StartClient() => Begin(Mode.Client);
        public void StopHost() => End();
        public void StopClient() => End();

        void Begin(Mode m)
        {
            if (mode != Mode.None) return;
            mode = m;
            if (playerPrefab != null) localPlayer = Instantiate(playerPrefab);
        }

        void End()
        {
            if (mode == Mode.None) return;
            mode = Mode.None;
            Destroy(localPlayer);
            localPlayer = null;
        }

        internal static void ResetState()
        {
            singleton = null;
            mode = Mode.None;
            localPlayer = null;
        }
    }

    public static class NetworkServer
    {
        /// <summary>
        /// Does nothing in this stub, whereas Unity's NetworkServer.Spawn registers the object with
        /// the server and creates it on connected clients.
        /// </summary>
        public static void Spawn(GameObject obj) { }
    }

    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();

        // Seven bits a byte, low bits first; the high bit says another byte follows.
        public void WritePackedUInt32(uint value)
        {
            while (value >= 0x80) { stream.WriteByte((byte)(value | 0x80)); value >>= 7; }
            stream.WriteByte((byte)value);
        }

        // null is written as length 0, any other string as (UTF-8 byte count + 1) and its bytes.
        public void Write(string value)
        {
            if (value == null) { WritePackedUInt32(0); return; }
            var bytes = Encoding.UTF8.GetBytes(value);
            WritePackedUInt32((uint)bytes.Length + 1);
            stream.Write(bytes, 0, bytes.Length);
        }

        public byte[] ToArray() => stream.ToArray();
    }

    public class NetworkReader
    {
        readonly byte[] buffer;
        int pos;

        public NetworkReader(byte[] buffer) { this.buffer = buffer; }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = buffer[pos++];
                value |= (uint)(b & 0x7F) << shift;
                if (b < 0x80) return value;
            }
        }

        public string ReadString()
        {
            uint n = ReadPackedUInt32();
            if (n == 0) return null;
            string s = Encoding.UTF8.GetString(buffer, pos, (int)n - 1);
            pos += (int)n - 1;
            return s;
        }
    }
}

namespace UnityEngine
{
    public struct NetworkPlayer { }

    public enum NetworkDisconnection { LostConnection = 1, Disconnected = 0 }
}
