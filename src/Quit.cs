/*
 * Main-menu controller that stays alive across scene loads and is exposed through the static
 * _instance. Start finds the menu widgets by name and wires their buttons, and each panel stays
 * hidden until its button opens it. Host and join set isLan, isHost, creatIp and creatPort
 * (default 7777), then load scene 2 when a player name is present. The standalone and guards
 * buttons instead set isRJ and load scene 3 or 4. Update copies the name field into PlayerName and
 * handles a two-step Escape quit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
[SerializeField]
public class Quit : NetworkBehaviour
{
    /// <summary>
    /// Assigned in Start. SkillRandom reads isRJ through it, so it is null until this Start has
    /// run.
    /// </summary>
    public static Quit _instance;
    public Button startGameButton;
    public GameObject quitText;
    public Text nameText;
    public bool isQuit;
    /// <summary>
    /// True during the 1.5 s window after Escape is released; pressing Escape again within that
    /// window quits.
    /// </summary>
    bool isFirstDown;
    public string PlayerName;

    public Text creatConnetIpText;
    public Text creatConnetPortText;

    public Text defaultText;
    public Button creatButton;

    public Text connetIpText;
    public Text connetPortText;
    public Button connetButton;

    public bool isHost;
    public string creatIp;
    /// <summary>
    /// Used for both hosting and joining, and falls back to 7777 when the port field is blank.
    /// </summary>
    public int creatPort = 7777;

    public Image promptImage;

    public Button closeButton;
    public Button closeButton2;
    public Button closeButton3;
    public Button lanButton;
    public Button standAloneButton;
    public Image lANButtonImage;

    public bool isLan; //是否进入了线上游戏
    public bool isRJ; //是否进入了线下游戏

    public Image lanImage;
    public Button onlineButton;

    public Button dontOnlineButton;
    public Image dontOnlineImage;
    public Button guardsButton;

    void Start()
    {
        _instance = this;
        // Keeps this object and its flags, such as isRJ, when scenes 1–4 load.
        DontDestroyOnLoad(gameObject);
        // The first child is the quit prompt, which stays hidden until Escape is released.
        quitText = transform.GetChild(0).gameObject;
        quitText.SetActive(false);

        // GameObject.Find only returns active objects, and a missing one causes a
        // NullReferenceException on GetComponent. That is why every lookup here runs before the
        // panels below are deactivated.
        nameText = GetText("NameText");
        creatConnetIpText = GetText("CreatConnetIpText");
        creatConnetPortText = GetText("CreatConnetPortText");
        defaultText = GetText("DefaultText");
        creatButton = GetButton("CreatButton");

        connetIpText = GetText("ConnetIpText");
        connetPortText = GetText("ConnetPortText");
        connetButton = GetButton("ConnetButton");
        connetButton.onClick.AddListener(Connnet);

        closeButton = GetButton("CloseButton");
        closeButton.onClick.AddListener(CloseLanImage);

        closeButton2 = GetButton("CloseButton2");
        closeButton2.onClick.AddListener(delegate() { lanImage.gameObject.SetActive(false); });

        closeButton3 = GetButton("CloseButton3");
        closeButton3.onClick.AddListener(delegate() { dontOnlineImage.gameObject.SetActive(false); });
        // The prompt is found while still active and hidden only after its inner button (child 0
        // of child 0) has been wired. That button closes both the prompt and the stand-alone
        // panel.
        promptImage = GameObject.Find("PromptImage").GetComponent<Image>();
        promptImage.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(delegate() { promptImage.gameObject.SetActive(false); lANButtonImage.gameObject.SetActive(false); });
        promptImage.gameObject.SetActive(false);

        startGameButton = GetButton("StartButton");
        startGameButton.onClick.AddListener(StartGame);

        standAloneButton = GetButton("StandaloneButton");
        // Offline modes set isRJ before loading scene 3; the guards button below loads scene 4
        // instead.
        standAloneButton.onClick.AddListener(delegate() { isRJ = true; SceneManager.LoadScene(3); });

        lANButtonImage = GameObject.Find("Stand-aloneImage").GetComponent<Image>();
        lanButton = GetButton("LANButton");
        lANButtonImage.gameObject.SetActive(false);
        lanButton.onClick.AddListener(delegate() { lANButtonImage.gameObject.SetActive(true); });

        lanImage = GameObject.Find("LineImage").GetComponent<Image>();
        lanImage.gameObject.SetActive(false);
        onlineButton = GetButton("OnlineButton");
        onlineButton.onClick.AddListener(delegate() { lanImage.gameObject.SetActive(true); });

        guardsButton = GetButton("GuardsButton");
        guardsButton.onClick.AddListener(delegate() { isRJ = true; SceneManager.LoadScene(4); });

        dontOnlineImage = GameObject.Find("DontLineImage").GetComponent<Image>();
        dontOnlineImage.gameObject.SetActive(false);
        dontOnlineButton = GetButton("DontOnlineButton");
        dontOnlineButton.onClick.AddListener(delegate() { dontOnlineImage.gameObject.SetActive(true); });
        // Must run after the lookups, because it reads creatConnetIpText, creatButton and
        // connetIpText.
        Init();
    }
    public void Init()
    {
        // Shows this machine's address on the host panel through the legacy Network API.
        creatConnetIpText.text = Network.player.ipAddress;
        creatButton.onClick.AddListener(CreatConnet);
        // Only a preset value; Connnet re-reads the field when clicked.
        creatIp = connetIpText.text;

    }

    public void CloseLanImage()
    {
        lANButtonImage.gameObject.SetActive(false);
    }

    public void CreatConnet()
    {
        isLan = true;
        isHost = true;
        // A blank port becomes 7777. Non-numeric text makes int.Parse throw FormatException, which
        // skips the scene load.
        if (string.IsNullOrEmpty(creatConnetPortText.text))
        {
            creatPort = 7777;
        }
        else
        {
            creatPort = int.Parse(creatConnetPortText.text);
        }
        // PlayerName is refreshed in Update. An empty name opens the prompt instead of loading
        // scene 2.
        if (PlayerName != string.Empty)
        {
            SceneManager.LoadScene(2);
        }
        else
        {
            promptImage.gameObject.SetActive(true);
        }
    }
    public void Connnet()
    {
        isLan = true;
        // Reads the IP at click time, so edits made after Start are used.
        creatIp = connetIpText.text;
        if (string.IsNullOrEmpty(connetPortText.text))
        {
            creatPort = 7777;
        }
        else
        {
            creatPort = int.Parse(connetPortText.text);
        }
        isHost = false;
        if (PlayerName != string.Empty)
        {
            SceneManager.LoadScene(2);
        }
        else
        {
            promptImage.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Also stores the result in the public getText field, which each call overwrites.
    /// </summary>
    public Text GetText(string name)
    {
        getText = GameObject.Find(name).GetComponent<Text>();
        return getText;
    }
    public Button GetButton(string name)
    {
        getButton = GameObject.Find(name).GetComponent<Button>();
        return getButton;
    }

    void Update()
    {
        // Unity's implicit bool check is true only while the Text component exists.
        if (nameText)
        {
            PlayerName = nameText.text;
        }
        // Releasing Escape shows the prompt and opens the window. Holding Escape while isFirstDown
        // is true quits on the next frame the key is down.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            quitText.SetActive(true);
            isFirstDown = true;
            StartCoroutine(SetQuitActive());
        }
        else if (isFirstDown && Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    IEnumerator SetQuitActive()
    {
        // After 1.5 s, hides the prompt and closes the quit window.
        yield return new WaitForSeconds(1.5f);
        quitText.SetActive(false);
        isFirstDown = false;
    }
    public Text getText;
    public Button getButton;

    /// <summary>
    /// With a name, sets the prompt message and adds a listener that hides the prompt and loads
    /// scene 1. Each click adds another listener, and the one wired in Start also stays attached.
    /// </summary>
    void StartGame()
    {
        if (PlayerName != string.Empty)
        {
            promptImage.gameObject.SetActive(true);
            promptImage.transform.GetChild(0).GetComponent<Text>().text = "服务器不稳定可能在维护中";
            promptImage.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(delegate() { promptImage.gameObject.SetActive(false); SceneManager.LoadScene(1); });
        }
        else
        {
            promptImage.gameObject.SetActive(true);
        }
    }
}
