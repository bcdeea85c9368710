/*
 * Starts the NetworkManager on the same object, either automatically or from the keyboard. When
 * Quit._instance.isLan is set, Awake starts a coroutine that, one frame later, hosts on creatPort
 * or joins creatIp at creatPort. Otherwise Update offers key shortcuts while showGUI is true, and
 * setting isCliet triggers one client start. Disabling the component stops the host.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Networking
{
    public class ConnetServe : MonoBehaviour
    {
        public NetworkManager manager;

 

        [SerializeField] public bool isCliet;
        [SerializeField] public bool showGUI = true;
        [SerializeField] public int offsetX;
        [SerializeField] public int offsetY;

        bool m_ShowServer;
        #region UnityCallbacks

        void Awake()
        {
            manager = GetComponent<NetworkManager>();
            if (Quit._instance.isLan)
            {
                StartCoroutine(StartGame());
            }
        }

        public void OnEnable()
        {
        }

        IEnumerator StartGame()
        {
            yield return null;
            if (Quit._instance.isHost)
            {
                manager.networkPort = Quit._instance.creatPort;
                manager.StartHost();
            }
            else if (!Quit._instance.isHost)
            {
                manager.networkAddress = Quit._instance.creatIp;
                manager.networkPort = Quit._instance.creatPort;
                manager.StartClient();
            }
        }

        public void OnDisable()
        {
            manager.StopHost();
        }

 

        // Runs once per frame
        void Update()
        {
            if (isCliet)
            {
                // Starts a client once, then clears the flag and hides the shortcuts so later
                // frames neither restart it nor read keys.
                manager.StartClient();
                showGUI = false;
                isCliet = false;
            }

            if (!showGUI)
                return;

            // Cannot host on WebPlayer
            if (!manager.IsClientConnected() && !NetworkServer.active && manager.matchMaker == null)
            {
                // The S (server) and H (host) keys are skipped on WebGL, while C (client) works on
                // any platform.
                if (Application.platform != RuntimePlatform.WebGLPlayer)
                {
                    if (Input.GetKeyDown(KeyCode.S))
                    {
                        manager.StartServer();
                    }

                    if (Input.GetKeyDown(KeyCode.H))
                    {
                        manager.StartHost();
                    }
                }
                if (Input.GetKeyDown(KeyCode.C))
                {
                    manager.StartClient();
                }
            }

            if (NetworkServer.active && manager.IsClientConnected())
            {
                // X stops the host only when this instance is both an active server and a
                // connected client.
                if (Input.GetKeyDown(KeyCode.X))
                {
                    manager.StopHost();
                }
            }
        }
        #endregion
    }
}
