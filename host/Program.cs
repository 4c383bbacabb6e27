// The start: does Unity's part when the player starts the game. It builds the scene from the
// game's classes, holds what each line of standard input says for its frames and prints a status
// line after each.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Layers for the boxes below; the helicopter's masks are built from the same numbers as bits.
    /// </summary>
    const int WaterLayer = 4, GroundLayer = 8, PyroLayer = 9;

    /// <summary>
    /// Builds the scene once, then runs each non-blank input line's frames and prints a status
    /// after it. Lines of only whitespace do nothing, and the loop ends when input ends.
    /// </summary>
    static void Main()
    {
        LoadScene();
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Run(line);
                System.Console.WriteLine(Status());
            }
        }
    }

    /// <summary>
    /// Builds the scene: a lake west of the start, a forest to the east with the pyro at its edge,
    /// the helicopter over the base and a damsel beside it.
    /// </summary>
    public static void LoadScene()
    {
        Engine.NewScene();
        // Top face at y=0 (centre -0.5, height 1), spanning 0 to 256 on x and z, the map size
        // given to the ObjManager below.
        Box("Ground", "Untagged", GroundLayer, new Vector3(128, -0.5f, 128), new Vector3(256, 1, 256));
        // The water's top is at y=0.2. A ray cast down from the helicopter over the lake therefore
        // enters the water box before the ground, and Raycast reports the water.
        Box("Water", "Water", WaterLayer, new Vector3(60, -0.4f, 170), new Vector3(24, 1.2f, 24));
        Box("Base", "Base", 0, new Vector3(40, 0, 128), new Vector3(6, 1, 6));

        GameObject helicopterObj = new GameObject("Helicopter") { tag = "Player" };
        helicopterObj.transform.position = new Vector3(40, 5, 128);
        // With drag 2, the physics step keeps 1 - 2/60 ≈ 0.967 of the velocity each frame.
        helicopterObj.AddComponent<Rigidbody>().drag = 2;
        GameObject ladder = Child("Ladder", helicopterObj);
        ladder.tag = "Ladder";
        // The ladder starts collapsed, and Status reports this scale as ladder. At 0 the trigger
        // box has no height, since the box scales with its object.
        ladder.transform.localScale = new Vector3(1, 0, 1);
        ladder.AddComponent<ResqLadder>().resqTime = 1;
        BoxCollider ladderCollider = ladder.AddComponent<BoxCollider>();
        ladderCollider.isTrigger = true;
        // At y scale 1 the box spans from 5 below the helicopter up to it. From y=5 that is y=0 to
        // 5, which reaches down to where a damsel's box (y -0.5 to 0.5) can overlap it.
        ladderCollider.center = new Vector3(0, -2.5f, 0);
        ladderCollider.size = new Vector3(5, 5, 5);
        GameObject waterBasket = Child("WaterBasket", helicopterObj);
        waterBasket.AddComponent<ParticleSystem>();
        Helicopter helicopter = helicopterObj.AddComponent<Helicopter>();
        helicopter.multiplier = 1;
        helicopter.acceleration = 18;
        helicopter.turnSpeed = 3;
        helicopter.ladder = ladder;
        helicopter.ladderDropTime = 1;
        helicopter.waterBasket = waterBasket;
        // Ground and water: 256 + 16 = 272. The next mask, 512, selects only the pyro's layer.
        helicopter.waterBasketMask = (1 << GroundLayer) | (1 << WaterLayer);
        helicopter.waterCollisionMask = 1 << PyroLayer;
        helicopter.timeToFillBasket = 2;
        helicopter.waterCollisionRadius = 3;

        GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>();
        ObjManager objManager = mainCamera.AddComponent<ObjManager>();
        objManager.widthHeightOfMap = 256;
        CameraBehaviour follow = mainCamera.AddComponent<CameraBehaviour>();
        follow.objectToFollow = helicopterObj;
        follow.yOffset = 30;
        follow.zOffset = -20;
        // Engine.Render chains these image effects in the order they are added, each one's output
        // becoming the next one's source.
        mainCamera.AddComponent<EnableDepthBuffer>();
        mainCamera.AddComponent<CC_Negative>();
        mainCamera.AddComponent<CC_Sharpen>();
        mainCamera.AddComponent<CC_LookupFilter>();
        mainCamera.AddComponent<CC_PhotoFilter>();
        mainCamera.AddComponent<CC_WhiteBalance>();
        mainCamera.AddComponent<CC_Technicolor>();
        mainCamera.AddComponent<CC_Wiggle>();
        mainCamera.AddComponent<CC_Posterize>();

        objManager.Trees = new GameObject("Trees").AddComponent<TreeController>();
        TreestateToShader treeState = new GameObject("TreeState").AddComponent<TreestateToShader>();
        // Null when no file named TreeMask, in any case, is in the Resources folder.
        treeState.treeMap = Resources.Load("TreeMask") as Texture2D;
        treeState.treesMat = new Material(new Shader());
        objManager.treestateToShader = treeState;
        // Nothing keeps a reference to this empty object, so only a lookup by name reaches it.
        new GameObject("HolderObj");
        BitmapSpawner spawner = new GameObject("BitmapSpawner").AddComponent<BitmapSpawner>();

        GameObject damsel = Box("Damsel", "Damsel", 0, new Vector3(60, 0, 128), Vector3.one);
        damsel.AddComponent<Damsel>().Speed = 0.6f;
        GameObject gameController = new GameObject("GameController") { tag = "GameController" };
        GameController controller = gameController.AddComponent<GameController>();
        controller.damselAmount = 5;
        controller.damselObjs = new GameObject[] { damsel };
        gameController.AddComponent<InputHandler>();

        GameObject pyroObj = Box("Pyro", "Untagged", PyroLayer, new Vector3(96, 0, 128), Vector3.one);
        pyroObj.AddComponent<Animator>();
        Pyro pyro = pyroObj.AddComponent<Pyro>();
        pyro.TimeBetweenFires = 3;
        pyro.Speed = 2;
        pyro.drenchTimeToKill = 1;
        GameObject thief = new GameObject("Thief");
        thief.transform.position = new Vector3(200, 0, 40);
        thief.AddComponent<Animator>();
        thief.AddComponent<Thief_ChangeAnims>();

        GameObject treeStateCamera = new GameObject("TreeStateCamera");
        treeStateCamera.transform.position = new Vector3(128, 50, 128);
        treeStateCamera.AddComponent<Camera>();
        treeStateCamera.AddComponent<RenderTreeStateTexture>().material = new Material(new Shader());

        // Called before any frame, so no behaviour has had Awake or Start yet; Engine.Frame runs
        // those when the first frame begins.
        spawner.Init();
        spawner.SpawnTrees();
    }

    static GameObject Box(string name, string tag, int layer, Vector3 position, Vector3 size)
    {
        GameObject obj = new GameObject(name) { tag = tag, layer = layer };
        obj.transform.position = position;
        obj.AddComponent<BoxCollider>().size = size;
        return obj;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // Parenting keeps the world position, so the local position is zeroed after it to sit the
        // child on the parent's origin.
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    /// <summary>
    /// Runs a line's frames while holding what it names: "120, Left Thumb Stick X=1, Space".
    /// </summary>
    public static void Run(string line)
    {
        // Part 0 is the frame count, and the rest are inputs held through those frames. At 60
        // frames a second, 120 frames is 2 seconds of game time.
        string[] parts = line.Split(',').Select(p => p.Trim()).ToArray();
        foreach (string held in parts.Skip(1).Where(p => p.Length > 0))
        {
            string[] axis = held.Split('=');
            KeyCode key;
            // Exactly one '=' marks an axis, read with the invariant culture so '0.5' works under
            // any locale. Text that is no number throws out of Run.
            if (axis.Length == 2)
            {
                Input.axes[axis[0].Trim()] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            }
            else if (System.Enum.TryParse(held, out key))
            {
                Input.keys.Add(key);
            }
            else
            {
                Debug.Log("Unknown input: " + held);
            }
        }
        // A count of 0 or less runs no frame, but the input is still cleared and a status printed.
        for (int i = int.Parse(parts[0]); i > 0; i--)
        {
            Engine.Frame();
        }
        // Held input lasts only for this line; the next line starts with nothing held.
        Input.axes.Clear();
        Input.keys.Clear();
    }

    /// <summary>
    /// Game time, helicopter, basket, ladder, damsels, rescues, pyros, and the burning (red) and
    /// dead (blue) trees of the tree-state texture.
    /// </summary>
    public static string Status()
    {
        Helicopter helicopter = GameObject.FindWithTag("Player").GetComponent<Helicopter>();
        // If the material holds no _RenderTexture, this is null and both pixel counts are 0.
        Texture2D treeState = (Texture2D)ObjManager.ObjMan.treestateToShader.treesMat.GetTexture("_RenderTexture");
        Color32[] pixels = treeState == null ? new Color32[0] : treeState.GetPixels32();
        Vector3 position = helicopter.transform.position;
        // Only exact pure red and pure blue pixels count, whatever their alpha. Time.time is
        // frameCount/60.
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:F2}s heli=({1:F1}, {2:F1}, {3:F1}) basket={4:F2} ladder={5:F2} damsels={6} rescued={7} pyros={8} burning={9} dead={10}",
            Time.time, position.x, position.y, position.z, helicopter.waterBasketLevel, helicopter.ladder.transform.localScale.y,
            Object.FindObjectsOfType<Damsel>().Length, GameController.instance.totalDamselsResQd, Object.FindObjectsOfType<Pyro>().Length,
            pixels.Count(p => p.r == 255 && p.g == 0 && p.b == 0), pixels.Count(p => p.r == 0 && p.g == 0 && p.b == 255));
    }
}
