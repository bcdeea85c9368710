// Stand-in for UNET, Unity's networking (no Unity, and no game server here): in-process only, it
// opens no socket and sends nothing. A server runs while NetworkServer.active; the manager spawns
// this machine's local player; commands run where they are called and SyncVars are plain fields.
using System;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => NetworkServer.active;
        public bool isLocalPlayer => (object)NetworkManager.localPlayer == gameObject;
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }

    public class NetworkWriter { }

    public class NetworkReader { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    public static class NetworkServer
    {
        public static bool active;
        /// <summary>Nothing to send to: the object already exists here.</summary>
        public static void Spawn(GameObject obj) { }
    }

    public class NetworkManager : MonoBehaviour
    {
        internal static GameObject localPlayer;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public GameObject playerPrefab;
        public object matchMaker;
        bool clientConnected;

        public void StartServer() => NetworkServer.active = true;

        public void StartHost()
        {
            StartServer();
            StartClient();
        }

        /// <summary>Connects this machine's client and spawns its local player.</summary>
        public void StartClient()
        {
            clientConnected = true;
            localPlayer = (GameObject)Instantiate(playerPrefab, playerPrefab.transform.position, playerPrefab.transform.rotation);
        }

        public void StopHost()
        {
            NetworkServer.active = clientConnected = false;
            Destroy(localPlayer);
        }

        public bool IsClientConnected() => clientConnected;
    }
}
