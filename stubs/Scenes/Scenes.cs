// Stand-in for the game's scenes and prefabs, which are not in the repository (engine scenes are
// not written): each scene is built in code with the objects, names, tags, components and
// inspector values that the scripts look up; prefabs and blank placeholder sprites go to Resources.
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    static GameObject blood, exp, networkPlayer;

    /// <summary>Registers the prefabs, the blank sprites and the builders of scenes 0 to 4.</summary>
    public static void Register()
    {
        Engine.Build(() =>
        {
            foreach (var icon in ConfigManager.getInstance.configSkillIcon)
                Resources.Register("UI/" + icon.iconName, new Sprite { name = icon.iconName });
            Resources.Register("UIButton/Pause", new Sprite { name = "Pause" });
            Resources.Register("UIButton/Resume", new Sprite { name = "Resume" });
            for (int id = 1; id <= 8; id++)
            {
                string name = ConfigManager.getInstance.GetConfigBulletId(id).bulletName;
                var bullet = Obj(name, null, tag: "Bullet");
                bullet.AddComponent<Bullet>();
                Box(bullet, 0.5f, 0.5f, 0.5f);
                bullet.AddComponent<Light>();
                Resources.Register("Prefabs/" + name, bullet);
            }
            Resources.Register("OtherPrefabs/ExpBall", exp = Pickup("ExpBall"));
            Resources.Register("OtherPrefabs/Blood", blood = Pickup("Blood"));
            Resources.Register("Enemy", Enemy(Model.Standard));
            Resources.Register("GuardsEnemy", Enemy(Model.Guards));
            networkPlayer = Body("Player", "Player", 0, 0, true);
            networkPlayer.AddComponent<CharacterController>();
            networkPlayer.AddComponent<Player>();
            networkPlayer.AddComponent<PlayerHealth>();
            networkPlayer.AddComponent<ObjectPoolManager>();
            Resources.Register("NetworkPlayer", networkPlayer);
        });
        SceneManager.builders[0] = Menu;
        SceneManager.builders[1] = SceneManager.builders[2] = Network;
        SceneManager.builders[3] = () => Arena(Model.Standard);
        SceneManager.builders[4] = () => Arena(Model.Guards);
    }

    /// <summary>The boot scene: the loading step, which opens the menu.</summary>
    public static void Boot()
    {
        Register();
        Engine.Build(() => Obj("Loader").AddComponent<AnsyLoadScene>());
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", float yaw = 0, float pitch = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        g.transform.localRotation = Quaternion.Euler(pitch, yaw, 0);
        return g;
    }

    static void Box(GameObject g, float x, float y, float z) => g.AddComponent<Collider>().size = new Vector3(x, y, z);

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Press(string name, Transform parent)
    {
        var g = Obj(name, parent);
        g.AddComponent<Image>();
        g.AddComponent<Button>();
    }

    static Transform Panel(string name, Transform parent)
    {
        var g = Obj(name, parent);
        g.AddComponent<Image>();
        return g.transform;
    }

    static GameObject Pickup(string tag)
    {
        var g = Obj(tag, null, tag: tag);
        Box(g, 1, 1, 1);
        g.AddComponent<CubeDestroy>();
        return g;
    }

    /// <summary>
    /// A player or an enemy, whose box stands on the ground from its feet: "Gun" first, whose
    /// muzzles turn bullets to fly along the body's forward; "HPCanvas" with its slider first;
    /// "Shooter1" and "Shooter2" aimed 30 degrees aside and "Shooter3" backwards.
    /// </summary>
    static GameObject Body(string name, string tag, float x, float z, bool player)
    {
        var g = Obj(name, null, x, 0, z, tag);
        g.AddComponent<Animator>();
        Box(g, 1, 2, 1);
        g.GetComponent<Collider>().center = Vector3.up;
        var gun = Obj("Gun", g.transform, 0, 0.5f, 0.6f);
        int muzzles = player ? 5 : 4;
        for (int i = 0; i < muzzles; i++) Obj("Muzzle" + i, gun.transform, (i - (muzzles - 1) / 2f) * 0.2f, pitch: 90);
        var hp = Obj("HPCanvas", g.transform, 0, 2.5f);
        hp.AddComponent<HpSliderLookAtCamera>();
        Obj("HpSlider", hp.transform).AddComponent<Slider>();
        if (player) Label("PlayerText", hp.transform);
        Obj("Shooter1", g.transform, 0.5f, 0.5f, 0, yaw: 30, pitch: 90);
        Obj("Shooter2", g.transform, -0.5f, 0.5f, 0, yaw: -30, pitch: 90);
        Obj("Shooter3", g.transform, 0, 0.5f, -0.6f, yaw: 180, pitch: 90);
        return g;
    }

    static GameObject Enemy(Model model)
    {
        var g = Body(model == Model.Guards ? "GuardsEnemy" : "Enemy", "Enemy", 0, 0, false);
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<EnemyAI>().model = model;
        return g;
    }

    static void Menu()
    {
        var quit = Obj("Quit");
        quit.AddComponent<Quit>();
        Label("QuitText", quit.transform, "再按一次退出");
        var canvas = Obj("Canvas").transform;
        Label("NameText", canvas);
        Press("LANButton", canvas);
        Press("OnlineButton", canvas);
        Press("DontOnlineButton", canvas);
        var online = Panel("LineImage", canvas);
        Press("StartButton", online);
        Press("CloseButton2", online);
        var offline = Panel("DontLineImage", canvas);
        Press("StandaloneButton", offline);
        Press("GuardsButton", offline);
        Press("CloseButton3", offline);
        var lan = Panel("Stand-aloneImage", canvas);
        Label("CreatConnetIpText", lan);
        Label("CreatConnetPortText", lan);
        Label("DefaultText", lan, "7777");
        Press("CreatButton", lan);
        Label("ConnetIpText", lan);
        Label("ConnetPortText", lan);
        Press("ConnetButton", lan);
        Press("CloseButton", lan);
        Press("ConfirmButton", Label("PromptText", Panel("PromptImage", canvas), "请输入名字").transform);
    }

    /// <summary>The play UI of scenes 1 to 4; the skill panel holds three reels of seven images, the last a button.</summary>
    static Transform PlayUI()
    {
        var canvas = Obj("Canvas").transform;
        Label("ResurrectionText", canvas);
        Obj("MoveJoystick", canvas).AddComponent<ETCJoystick>();
        Obj("RotateJoystick", canvas).AddComponent<ETCJoystick>();
        Label("LeveLText", canvas);
        var expSlider = Obj("ExpSlider", canvas).AddComponent<Slider>();
        expSlider.maxValue = 100;
        expSlider.value = 100;
        var skills = Panel("SkillImagePanel", canvas);
        for (int reel = 1; reel <= 3; reel++)
        {
            var g = Obj("SkillImage" + reel, skills);
            g.AddComponent<SkillRandom>().skillSort = (SkillSort)(reel - 1);
            var icons = Obj("Icons", g.transform);
            icons.AddComponent<Animator>();
            for (int i = 0; i < 6; i++) Obj("Icon" + i, icons.transform).AddComponent<Image>();
            Press("SkillButton" + reel, icons.transform);
        }
        Press("BackButton", canvas);
        var gameOver = Panel("GameOverPanel", canvas);
        Press("QuitButton", gameOver);
        Press("ResurrectionButton", gameOver);
        Press("PauseButton", canvas);
        Obj("Camera", null, 0, 3.74f, -3.74f).AddComponent<CameraFollow>();
        return canvas;
    }

    static void Wall(string tag, float x, float z, float width, float depth) => Box(Obj(tag, null, x, 0, z, tag), width, 4, depth);

    /// <summary>Scenes 3 (Standard) and 4 (Guards), played by LanPlayer.</summary>
    static void Arena(Model model)
    {
        var sheet = Obj("Sheet", Panel("ClearingImage", PlayUI())).transform;
        Label("MaxScoreText", sheet);
        Label("ScoreText", sheet);
        Label("CoinsText", sheet);
        Press("NextButton", sheet);
        if (model == Model.Guards) Press("ResNextButton", sheet);
        Wall("Wall", 0, 25, 52, 2);
        Wall("Wall", 0, -25, 52, 2);
        Wall("Wall", 25, 0, 2, 52);
        var player = Body("Player", "Player", model == Model.Guards ? -12 : 0, model == Model.Guards ? 4 : 0, true);
        player.AddComponent<CharacterController>();
        player.AddComponent<LanPlayer>().model = model;
        Box(Obj("PlayerCube", player.transform, tag: "PlayerCube"), 1.4f, 2.4f, 1.4f);
        Obj("Clearing").AddComponent<Clearing>().model = model;
        var cubes = Obj("NewCubeSpwan", null, 0, 0, model == Model.Guards ? 0 : 5).AddComponent<NewCubeSpwan>();
        cubes.blood = blood;
        cubes.exp = exp;
        if (model == Model.Standard)
        {
            Wall("Wall", -25, 0, 2, 52);
            var points = Obj("NavPonites").transform;
            foreach (var (x, z) in new[] { (-15, -15), (-15, 15), (15, 15), (15, -15) }) Obj("Point", points, x, 0, z);
            Obj("EnemySpawn", null, -18, 0, 18).AddComponent<EnemySpawn>();
            Obj("EnemySpawn", null, 18, 0, -18).AddComponent<EnemySpawn>();
            return;
        }
        // Guards enemies walk along -x from the spawn points: the cordon, then a wall, stand across that path.
        Obj("Home", null, -22).AddComponent<Light>().intensity = 5;
        var spawner = Obj("GuardsEnemySpwan", null, 20);
        foreach (var z in new[] { -8, 0, 8 }) Obj("SpawnPoint", spawner.transform, 0, 0, z);
        spawner.AddComponent<GuardsEnemySpwan>();
        Wall("Cordon", -18, 0, 2, 48);
        Wall("Wall", -26, 0, 2, 52);
    }

    /// <summary>Scenes 1 (online) and 2 (LAN): the network start, the play UI and the networked pickups.</summary>
    static void Network()
    {
        var manager = Obj("NetworkManager");
        manager.AddComponent<NetworkManager>().playerPrefab = networkPlayer;
        manager.AddComponent<ConnetServe>();
        PlayUI();
        var cubes = Obj("CubeSpwan").AddComponent<CubeSpwan>();
        cubes.blood = blood;
        cubes.exp = exp;
        Wall("Wall", 0, 25, 52, 2);
        Wall("Wall", 0, -25, 52, 2);
        Wall("Wall", 25, 0, 2, 52);
        Wall("Wall", -25, 0, 2, 52);
    }
}
