/*
 * Builds the menu and level object trees in code when SceneManager asks for a scene by name. Small
 * helpers name, tag, parent and place objects and attach colliders, buttons and toggles. BuildMenu
 * wires the menu scripts' fields and UI callbacks. BuildLevel assembles the player, the camera,
 * the game manager with its UI, and the level props. AddComponent runs Awake at once on an active
 * object, so any field a script reads in Awake has to be set before that script wakes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, with the names, tags and children the scripts look up:
/// "Start" (the menu) and "LoadingScene" (the level).
/// </summary>
public static class Scenes
{
    /// <summary>The scene setting for the player's 2D view (the --2d start option).</summary>
    public static bool view2d;

    /// <summary>
    /// An unknown name builds nothing, which leaves an empty scene after LoadScene has cleared the
    /// old one.
    /// </summary>
    public static void Build(string sceneName)
    {
        if (sceneName == "Start") BuildMenu();
        else if (sceneName == "LoadingScene") BuildLevel();
    }

    /// <summary>
    /// The position is applied after parenting, so it is relative to the parent. With no parent,
    /// the object stays a scene root, where local and world positions agree.
    /// </summary>
    static GameObject Make(string name, Vector3 localPosition, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = localPosition;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static Button MakeButton(string name, GameObject parent, Action onClick)
    {
        var button = Make(name, Vector3.zero, parent).AddComponent<Button>();
        // With a null callback the button gets no listener here.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static void MakeToggle(string name, GameObject parent, bool isOn, Action<bool> onValueChanged)
    {
        var toggle = Make(name, Vector3.zero, parent).AddComponent<Toggle>();
        toggle.isOn = isOn;
        toggle.onValueChanged.AddListener(onValueChanged);
    }

    /// <summary>
    /// Clips and meshes carry only a name, which is what the screen printout shows of them.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Mesh MeshNamed(string name) => new Mesh { name = name };
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    static void BuildMenu()
    {
        var canvas = Make("Canvas", Vector3.zero);
        // StartControl wakes as soon as it is added, before its two buttons are assigned, so the
        // buttons are in place only from its Start on.
        var control = Make("StartControl", Vector3.zero).AddComponent<StartControl>();
        control.startBtn = MakeButton("Start", canvas, null);
        control.quitBtn = MakeButton("Quit", canvas, null);

        var title = Make("Title", V(0, 200, 0), canvas);
        title.AddComponent<Text>().text = "Platformer";
        title.AddComponent<FadeText>();

        Make("Box", V(0, 0, 5)).AddComponent<BoxRotate>();

        var fullScreen = Make("FullScreenControl", Vector3.zero).AddComponent<FullScreen>();
        // The button calls EnableFullScreen on the script directly.
        MakeButton("FullScreen", canvas, fullScreen.EnableFullScreen);

        var cameras = Make("MultiCameraUI", Vector3.zero).AddComponent<MultiCameraUI>();
        cameras.cam2 = Make("Camera2", V(-5, 2, -5)).AddComponent<Camera>();
        cameras.cam3 = Make("Camera3", V(5, 2, -5)).AddComponent<Camera>();
        // Both camera toggles start off, and each one forwards its new value to MultiCameraUI.
        MakeToggle("Camera2Toggle", canvas, false, cameras.AddCamera2);
        MakeToggle("Camera3Toggle", canvas, false, cameras.AddCamera3);

        var layers = Make("MultiLayerUI", Vector3.zero).AddComponent<MultiLayerUI>();
        // These two toggles start on, matching the true defaults of EasyTouch's two picking flags.
        MakeToggle("AutoSelect", canvas, true, layers.SetAutoSelect);
        MakeToggle("AutoUpdate", canvas, true, layers.SetAutoUpdate);
        MakeToggle("Layer1", canvas, false, layers.Layer1);
        MakeToggle("Layer2", canvas, false, layers.Layer2);
        MakeToggle("Layer3", canvas, false, layers.Layer3);

        // Game.Command's drag looks this object up by the name Joystick, so renaming it breaks
        // that command.
        var joystick = Make("Joystick", V(-300, -150, 0), canvas);
        var knob = Make("Knob", Vector3.zero, joystick).AddComponent<RectTransform>();
        knob.sizeDelta = new Vector2(100, 100);
        joystick.AddComponent<xuniyaogan>().content = knob;
    }

    /// <summary>
    /// A coin is a trigger box tagged Coin, and the transform of its child Model is handed to
    /// CoinScript.
    /// </summary>
    static GameObject MakeCoin(string name, Vector3 position, GameObject parent = null)
    {
        var coin = Make(name, position, parent, "Coin");
        Box(coin, Vector3.one, true);
        var model = Make("Model", Vector3.zero, coin);
        model.AddComponent<Renderer>();
        coin.AddComponent<CoinScript>().coinTransform = model.transform;
        return coin;
    }

    /// <summary>
    /// Each brick gets a solid box, a sound source, an animated Model child that first shows the
    /// BrickActive mesh, and a Spawn point one unit above. A null drop is allowed, as for the angry
    /// brick.
    /// </summary>
    static void MakeBrick(string name, Vector3 position, GameObject drop)
    {
        var brick = Make(name, position, null, "Brick");
        Box(brick, Vector3.one);
        brick.AddComponent<AudioSource>();
        var model = Make("Model", Vector3.zero, brick);
        model.AddComponent<Animator>();
        Make("Spawn", V(0, 1, 0), brick);
        var script = brick.AddComponent<BrickScript>();
        script.activeBrick = MeshNamed("BrickActive");
        script.usedHappy = MeshNamed("BrickHappy");
        script.usedAngry = MeshNamed("BrickAngry");
        model.AddComponent<MeshFilter>().mesh = script.activeBrick;
        script.brickTransform = model.transform;
        script.dropObj = drop;
        script.brickClip = Clip("brick");
    }

    static void BuildLevel()
    {
        // The player, with its rays, grab pivot, head trigger, mesh and effects.
        var player = Make("Player", V(0, 0.5f, 0), null, "Player");
        // The solid box is the body. The trigger box is centred 0.4 ahead of it along local z and
        // acts as a separate front sensor.
        Box(player, V(0.8f, 1, 0.8f));
        Box(player, V(1, 1.2f, 1), true).center = V(0, 0, 0.4f);
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Animator>().behaviours["WallJump"] = new List<StateMachineBehaviour> { new UnlockAnim() };
        // The two ray origins sit at opposite corners, 0.4 below the player's centre.
        var rayFloor = Make("rayFloor", V(0, -0.4f, 0), player);
        Make("Ray1", V(0.3f, 0, 0.3f), rayFloor);
        Make("Ray2", V(-0.3f, 0, -0.3f), rayFloor);
        var pivot = Make("GrabPivot", V(0, 0.5f, 0), player);
        // 350 degrees about x tilts the pivot 10 degrees from level. GrabObj, 1.2 units along the
        // pivot's forward, is therefore about 1.2 × sin 10°, roughly 0.21, off the pivot's height.
        pivot.transform.localEulerAngles = V(350, 0, 0);
        Make("GrabObj", V(0, 0, 1.2f), pivot);
        var head = Make("Head", V(0, 0.6f, 0), player);
        Box(head, V(0.6f, 0.4f, 0.6f), true);
        var body = Make("Body", Vector3.zero, player).AddComponent<SkinnedMeshRenderer>();
        body.material.SetColor("_RimColor", new Color(0, 0, 0));
        var effects = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The three effects share one spot above and ahead of the player. They start inactive,
            // so they are absent from the printout until something activates them. Their order
            // fixes which one is the magnet and which are the hands.
            effects[i] = Make(new[] { "Magnet", "LeftHand", "RightHand" }[i], V(0, 1, 0.5f), player);
            effects[i].SetActive(false);
        }
        var magnetAudio = Make("MagnetAudio", Vector3.zero, player).AddComponent<AudioSource>();
        magnetAudio.enabled = false;

        // Any Awake that PlayerMotor has runs here, before the fields below are set, so those
        // fields hold only from Start on.
        var motor = player.AddComponent<PlayerMotor>();
        motor.view2d = view2d;
        motor.maxSpeedNormal = 6; motor.maxSpeedBoost = 10;
        motor.acceleration = 60; motor.airAcceleration = 30;
        motor.turnSpeed = 10; motor.airTurnSpeed = 5;
        motor.runFriction = 8; motor.slideFriction = 2; motor.airFriction = 1;
        motor.maxSlopeAngle = 30;
        motor.meshRenderer = body;
        motor.dmgColor = new Color(1, 0, 0);
        motor.smokeParticle = Make("Smoke", V(0, -0.5f, 0), player).AddComponent<ParticleSystem>();
        motor.dmgParticles = Make("DamageParticles", Vector3.zero, player).AddComponent<ParticleSystem>();
        motor.smokeParticle.enableEmission = motor.dmgParticles.enableEmission = false;
        motor.jumpClip = Clip("jump"); motor.frontJumpClip = Clip("frontJump");
        motor.footStep = Clip("footStep"); motor.damageClip = Clip("damage");

        var front = player.AddComponent<FrontColliderMotor>();
        front.magnetParticle = effects[0]; front.leftHandParticle = effects[1]; front.rightHandParticle = effects[2];
        front.magnetAudioSource = magnetAudio;
        front.wallJumpCLip = Clip("wallJump");
        head.AddComponent<BoxTreasure>().playerMotorScript = motor;

        // The camera follows the player; its CameraShake child shakes.
        var cam = Make("Main Camera", V(0, 18.5f, -20), null, "MainCamera");
        // The direction (0,-18,20), taken from (0,18.5,-20), ends exactly at (0,0.5,0), which is
        // the player's starting position.
        cam.transform.rotation = Quaternion.LookRotation(V(0, -18, 20));
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        cam.AddComponent<Camera3dWorld>();
        Make("CameraShake", Vector3.zero, cam, "CameraShake").AddComponent<PerlinShake>();

        // The game manager and its UI; it wakes once its fields are set, as a loaded scene does.
        var managerObj = Make("GameManager", Vector3.zero, null, "GameManager");
        // AddComponent on an inactive object does not run Awake. The SetActive(true) at the end of
        // this block wakes GManager once, after coinsText, healthSprite and the other fields are
        // assigned.
        managerObj.SetActive(false);
        managerObj.AddComponent<AudioSource>();
        var manager = managerObj.AddComponent<GManager>();
        manager.coinClip = Clip("coin"); manager.signClip = Clip("sign");
        var ui = Make("UI", Vector3.zero);
        manager.coinsText = Make("CoinsText", V(-300, 200, 0), ui).AddComponent<Text>();
        var healthBar = Make("HealthBar", V(300, 200, 0), ui);
        manager.healthSprite = healthBar.AddComponent<Image>();
        healthBar.AddComponent<Animator>();
        manager.healthBarScript = healthBar.AddComponent<HealthBar>();
        var dialogue = Make("Dialogue", V(0, -200, 0), ui);
        manager.signCanvasGroup = dialogue.AddComponent<CanvasGroup>();
        // Alpha 0 keeps the dialogue box invisible until it is faded in.
        manager.signCanvasGroup.alpha = 0;
        manager.dialogText = Make("DialogueText", Vector3.zero, dialogue).AddComponent<Text>();
        MakeButton("Continue", dialogue, manager.continueGame);
        var gameOver = Make("GameOver", Vector3.zero, ui);
        manager.gameOverImg = gameOver.AddComponent<Image>();
        // GameOver starts inactive, so neither it nor its Image appears on screen.
        gameOver.SetActive(false);
        manager.musicOnBtn = MakeButton("MusicOn", ui, manager.musicOn);
        manager.musicOffBtn = MakeButton("MusicOff", ui, manager.musicOff);
        manager.quitBtn = MakeButton("Quit", ui, null);
        MakeButton("Restart", ui, manager.restart);
        managerObj.SetActive(true);

        // The level.
        Box(Make("Floor", V(0, -0.5f, 20)), V(40, 1, 80));
        MakeCoin("Coin1", V(0, 0.5f, 4));
        MakeCoin("Coin2", V(2, 0.5f, 4));
        var prefabs = Make("Prefabs", Vector3.zero);
        // Prefabs is inactive, so its CoinDrop child is hidden and does not wake. It serves only
        // as the object handed to the first brick as dropObj.
        prefabs.SetActive(false);
        var drop = MakeCoin("CoinDrop", Vector3.zero, prefabs);
        drop.GetComponent<CoinScript>().collected = true;
        MakeBrick("Brick", V(0, 3, 10), drop);
        MakeBrick("AngryBrick", V(3, 3, 10), null);

        var sign = Make("Sign", V(5, 0.5f, 2), null, "Sign");
        Box(sign, Vector3.one, true);
        sign.AddComponent<ParticleSystem>();
        sign.AddComponent<SignScript>().txt = new List<string> { "Welcome!", "Hold Use to run.", "Mind the crusher." };
        var snap = Make("CameraSnap", V(0, 3, -6), sign);
        // From the snap's world position (5,3.5,-4), the direction (0,-3,6) points straight at the
        // sign's own position.
        snap.transform.rotation = Quaternion.LookRotation(V(0, -3, 6));

        var spikes = Make("Spikes", V(-5, 0.25f, 2));
        Box(spikes, V(1.5f, 0.5f, 1.5f), true);
        spikes.AddComponent<BoxSpikes>();

        Box(Make("Wall", V(-10, 5, 12), null, "Wall"), V(1, 10, 8));

        var grab = Make("GrabBox", V(-3, 0.4f, 6), null, "Grab");
        Box(grab, V(0.8f, 0.8f, 0.8f));
        grab.AddComponent<Rigidbody>().drag = 0.5f;
        grab.AddComponent<BoxCollision>();

        var minion = Make("Minion", V(6, 0.4f, 14), null, "Minion");
        Box(minion, V(0.8f, 0.8f, 0.8f));
        // The minion also gets a trigger sphere of radius 0.8, which is wider than its solid box.
        var reach = minion.AddComponent<SphereCollider>();
        reach.radius = 0.8f;
        reach.isTrigger = true;
        minion.AddComponent<Rigidbody>().drag = 4;
        minion.AddComponent<Animator>();
        minion.AddComponent<AudioSource>();
        minion.AddComponent<MinionsScript>().txt = new List<string> { "Ouch!", "That box hurt." };

        var pendulum = Make("Pendulum", V(10, 6.5f, 4));
        // Hang's own 180 degrees about z undoes the pendulum's turn, so Hang is upright in the
        // world. Its local offset (0,4,0) is flipped, placing it about 4 below the pivot, near y
        // 2.5.
        pendulum.transform.rotation = Quaternion.Euler(0, 0, 180);
        var swing = pendulum.AddComponent<PendulumScript>();
        swing.maxSpeedZ = 1;
        swing.forceToAdd = PendulumScript.addForce.positive;
        var hang = Make("Hang", V(0, 4, 0), pendulum, "Hang");
        hang.transform.localRotation = Quaternion.Euler(0, 0, 180);
        Box(hang, V(1.5f, 3.5f, 1.5f), true);
        Make("Left", V(-0.5f, -1.2f, 0), hang);
        Make("Right", V(1, -1.2f, 0), hang);

        // The crusher hangs at y 6 with AttackDestination 5 below it, at y 1. The 5-tall Detector
        // trigger, centred 3 below, spans y 0.5..5.5. BadBox is added last, so its Awake already
        // finds these children.
        var crusher = Make("Crusher", V(-8, 6, 22));
        Box(crusher, V(2, 1, 2));
        crusher.AddComponent<AudioSource>();
        Make("AttackDestination", V(0, -5, 0), crusher);
        var detector = Make("Detector", V(0, -3, 0), crusher);
        Box(detector, V(2, 5, 2), true);
        detector.AddComponent<BadBoxCollider>();
        crusher.AddComponent<BadBox>();

        var slope = Make("Slope", V(12, 3, 30));
        // The 40-degree tilt is steeper than the player's maxSlopeAngle of 30.
        slope.transform.rotation = Quaternion.Euler(40, 0, 0);
        Box(slope, V(6, 0.5f, 10));

        var platform = Make("MovingPlatform", V(-12, 0.25f, 0), null, "MovingPlatform");
        Box(platform, V(3, 0.5f, 3));
        var platformBody = platform.AddComponent<Rigidbody>();
        // With no gravity and a mass of 1000, the platform keeps drifting along z at 1 unit per
        // second.
        platformBody.useGravity = false;
        platformBody.mass = 1000;
        platformBody.velocity = V(0, 0, 1);
    }
}
