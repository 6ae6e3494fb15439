/*
 * Drives the game end to end through typed commands, the same way a player would. Each test starts
 * from a fresh menu launch that has its own preferences file. It then sends "click", "frames",
 * "toggle" and "drag" commands through Game.Command and checks scene objects looked up by name.
 * The Play constructor sets the preferences path, the activity and the captured console before
 * launching, and Dispose deletes that preferences file. Level relaunches and presses Start, and
 * Place moves a named object directly. Parallel test runs are switched off because tests assign
 * static state such as the preferences path, the current activity and the console writer.
 */
using System;
using System.IO;
using com.unity3d.player;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new launch on the menu for each test, with its own saved settings.</summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// Collects everything written to standard output once the constructor redirects it, so tests
    /// can search it for messages such as "startGame called".
    /// </summary>
    protected readonly StringWriter console = new StringWriter();

    /// <summary>
    /// Deleting the per-test preferences file keeps saved choices, such as the sound setting, from
    /// reaching the next test's launch.
    /// </summary>
    public void Dispose() => File.Delete(PlayerPrefs.path);

    protected Play()
    {
        // The path is assigned before Game.Launch so the launch reads and writes this test's file.
        // A random name keeps each test's settings apart.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        // A new activity per test means its finished flag starts unset.
        UnityPlayer.currentActivity = new UnityPlayerActivity();
        // Redirecting before the launch also captures any messages written while launching.
        Console.SetOut(console);
        // Every test begins on the menu in the 3D view, so menu tests use this scene directly.
        Game.Launch(false);
    }

    /// <summary>
    /// GameObject.Find does not return inactive objects, so hidden objects are reached through a
    /// parent with transform.Find instead.
    /// </summary>
    protected static GameObject Obj(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    /// <summary>
    /// Each command must return null. The first non-null result fails the test at that command, and
    /// the rest are not run.
    /// </summary>
    protected static void Run(params string[] commands) { foreach (var c in commands) Assert.Null(Game.Command(c)); }
    protected static Transform Player => Obj("Player").transform;
    protected static PlayerMotor Motor => Get<PlayerMotor>("Player");
    protected static Rigidbody Body => Get<Rigidbody>("Player");
    protected static GManager Manager => Get<GManager>("GameManager");
    protected static string Coins => Get<Text>("CoinsText").text;

    /// <summary>
    /// Relaunches in the chosen view, presses Start, then lets 20 frames pass so the level settles
    /// before the test reads it. Returns the level's GManager.
    /// </summary>
    protected static GManager Level(bool view2d = false)
    {
        Game.Launch(view2d);
        Run("click Start", "frames 20");
        return Manager;
    }

    /// <summary>
    /// Sets the position and a yaw-only rotation. For example, yaw 270 turns the forward direction
    /// to -x.
    /// </summary>
    protected static void Place(string name, float x, float y, float z, float yaw = 0)
    {
        Obj(name).transform.position = new Vector3(x, y, z);
        Obj(name).transform.rotation = Quaternion.Euler(0, yaw, 0);
    }
}

/// <summary>
/// What the player does, played through the scenes the start builds and the commands a player types.
/// </summary>
public class GameplayTests : Play
{
    [Fact]
    public void MenuStartReachesTheActivityThenLoadsTheLevel()
    {
        // Start must both reach the activity, shown by its console message, and swap the menu for
        // the level.
        Run("click Start");
        Assert.Contains("startGame called", console.ToString());
        Assert.NotNull(Obj("Player"));
        Assert.Null(Obj("StartControl"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void QuitReachesTheActivityFromMenuAndLevel(bool fromLevel)
    {
        // The same quit check runs from the menu and again after entering the level.
        if (fromLevel) Level();
        Run("click Quit");
        Assert.Contains("quitGame called", console.ToString());
        Assert.True(UnityPlayer.currentActivity.finished);
    }

    class EchoActivity : UnityPlayerActivity
    {
        /// <summary>
        /// Gives the call-by-name path a method with arguments and a result: "ab" repeated 2 times
        /// is "abab".
        /// </summary>
        public string echo(string text, int times) => string.Concat(System.Linq.Enumerable.Repeat(text, times));
    }

    [Fact]
    public void CallAndroidReachesTheMethodByNameAndReturnsItsResult()
    {
        UnityPlayer.currentActivity = new EchoActivity();
        Assert.Equal("abab", CallAndroidUtil.GetInstance.CallAndroidReturn("echo", "ab", 2));
        // The call without a return value is checked through quitGame setting the activity's
        // finished flag.
        CallAndroidUtil.GetInstance.CallAndroid("quitGame");
        Assert.True(UnityPlayer.currentActivity.finished);
    }

    [Fact]
    public void WalkTurnsCapsSpeedStopsAndRunsWithUse()
    {
        Level();
        // Holding forward for 60 frames must move the player past z 4, with speed held between 5
        // and 6.5.
        Run("frames 60 Vertical=1");
        Assert.True(Player.position.z > 4);
        Assert.InRange(Body.velocity.magnitude, 5, 6.5f);
        Run("frames 40 Horizontal=1");
        // A yaw between 80 and 100 means the player now faces +x, the direction of Horizontal=1.
        Assert.InRange(Player.eulerAngles.y, 80, 100);
        Run("frames 60");
        // With no input for 60 frames, the player must come almost to rest.
        Assert.True(Body.velocity.magnitude < 0.1f);
        // Holding Use while moving left sets the CrazyRun parameter and raises speed above the
        // walking cap.
        Run("frames 120 Horizontal=-1 Use");
        Assert.True((bool)Get<Animator>("Player").parameters["CrazyRun"]);
        Assert.True(Body.velocity.magnitude > 7);
    }

    [Fact]
    public void In2dViewVerticalInputIsIgnored()
    {
        Level(true);
        Run("frames 60 Vertical=1");
        // In the 2D view, z stays at 0 to two decimals despite forward input, while sideways input
        // still moves x past 1.
        Assert.Equal(0, Player.position.z, 2);
        Run("frames 30 Horizontal=1");
        Assert.True(Player.position.x > 1);
    }

    [Fact]
    public void JumpLeavesTheGroundAndLands()
    {
        Level();
        // Two frames of Jump must give more than 10 upward speed. Ten frames later the player is
        // airborne above y 2.
        Run("frames 2 Jump");
        Assert.True(Body.velocity.y > 10);
        Run("frames 10");
        Assert.False(Motor.grounded);
        Assert.True(Player.position.y > 2);
        Run("frames 200");
        Assert.True(Motor.grounded);
        // After 200 frames the player has landed back at the spawn height of 0.5, to one decimal.
        Assert.Equal(0.5f, Player.position.y, 1);
    }

    [Fact]
    public void FrontJumpNeedsSpeedAndEndsOnFrontJumpAgain()
    {
        Level();
        // From a standstill FrontJump leaves the state idle. The front jump only starts after 40
        // frames of forward speed, with the press made while still moving.
        Run("frames 2 FrontJump");
        Assert.Equal(PlayerMotor.state.idle, Motor.playerState);
        Run("frames 40 Vertical=1", "frames 1 Vertical=1 FrontJump");
        Assert.Equal(PlayerMotor.state.frontJump, Motor.playerState);
        Assert.True((bool)Get<Animator>("Player").parameters["FrontJump"]);
        Run("frames 100");
        // After 100 frames without input, a further FrontJump press leaves the state idle again.
        Run("frames 2 FrontJump");
        Assert.Equal(PlayerMotor.state.idle, Motor.playerState);
    }

    [Fact]
    public void SteepSlopeSlidesThePlayerDown()
    {
        Level();
        // Dropped at (12, 6.5, 27) onto the slope, the player slides downhill toward +z and
        // downward within 12 frames, then passes z 33.
        Place("Player", 12, 6.5f, 27);
        Run("frames 12");
        Assert.True(Body.velocity.z > 10 && Body.velocity.y < -8);
        Run("frames 60");
        Assert.True(Player.position.z > 33);
    }

    [Fact]
    public void MovingPlatformDragsThePlayer()
    {
        Level();
        float platformZ = Obj("MovingPlatform").transform.position.z;
        // The player starts on the platform at the platform's z. After 120 frames it must have
        // moved over 1.5 along z while staying within 1.5 of the platform.
        Place("Player", -12, 1, platformZ);
        Run("frames 120");
        Assert.True(Player.position.z > platformZ + 1.5f);
        Assert.True(Math.Abs(Obj("MovingPlatform").transform.position.z - Player.position.z) < 1.5f);
    }

    [Fact]
    public void WallJumpPushesOffTheWallAndUnlockClearsTheFlag()
    {
        Level();
        // At x -9.1, facing -x toward the wall, with the WallJump flag set by hand, Jump must push
        // off toward +x, enter the WallJump animator state and clear the flag.
        Place("Player", -9.1f, 0.5f, 12, 270);
        Get<Animator>("Player").SetBool("WallJump", true);
        Run("frames 20 Jump");
        Assert.Equal(PlayerMotor.state.walljump, Motor.playerState);
        Assert.True(Body.velocity.x > 5);
        Assert.Equal("WallJump", Get<Animator>("Player").state);
        Assert.False((bool)Get<Animator>("Player").parameters["WallJump"]);

        // Pressed while sliding down the wall just above the floor, long after the last jump.
        Run("frames 60");
        // Starting 0.91 up with a downward speed of 3, the second press must still produce a wall
        // jump.
        Place("Player", -9.1f, 0.91f, 12, 270);
        Body.velocity = new Vector3(0, -3, 0);
        Run("frames 20 Jump");
        Assert.Equal(PlayerMotor.state.walljump, Motor.playerState);
        Assert.True(Body.velocity.x > 5);
    }

    [Fact]
    public void CoinCountsOnceSpinsRisesAndAllCountedIsGameOver()
    {
        Level();
        Transform model = Obj("Coin1").transform.Find("Model");
        Quaternion before = model.rotation;
        Run("frames 1");
        // The coin model turns every frame even before it is touched.
        Assert.NotEqual(before, model.rotation);
        // Touching Coin1 at (0, 0.5, 3.5) counts it as "1 / 4" and lifts its model above y 3.
        Place("Player", 0, 0.5f, 3.5f);
        Run("frames 8");
        Assert.Equal("1 / 4", Coins);
        Assert.True(model.position.y > 3);
        Run("frames 22");
        Assert.True(model.GetComponent<Renderer>().material.color.a < 0);
        // After 22 more frames the model has faded below zero alpha, yet the count is still "1 /
        // 4", so the coin is counted once.
        Assert.Equal("1 / 4", Coins);
        Assert.False(Obj("UI").transform.Find("GameOver").gameObject.activeSelf);
        // With the count one short of maxCoins, collecting the coin at x 2 reaches the total and
        // shows GameOver.
        Manager.coins = Manager.maxCoins - 1;
        Place("Player", 2, 0.5f, 3.5f);
        Run("frames 10");
        Assert.True(Obj("GameOver").activeSelf);
    }

    [Fact]
    public void SpikesHurtOnceWhileBlessedAndFallCostsFiftyAndRespawns()
    {
        Level();
        // Stepping on the spikes costs 25: health goes from 100 to 75 and the bar fills to 0.75.
        // Damage particles and a red rim colour show the hit.
        Place("Player", -5, 0.5f, 2);
        Run("frames 10");
        Assert.Equal(75, Manager.health);
        Assert.Equal(0.75f, Get<Image>("HealthBar").fillAmount);
        Assert.True(Get<ParticleSystem>("DamageParticles").enableEmission);
        Assert.NotEqual(0, Motor.meshRenderer.material.GetColor("_RimColor").r);
        // Dropping onto the spikes again within the next 60 frames leaves health at 75.
        Place("Player", -5, 3, 2);
        Run("frames 60");
        Assert.Equal(75, Manager.health);
        Run("frames 200");
        // Falling below the level at y -11 costs 50: health goes from 75 to 25, and the player
        // respawns at (0, 0.5, 0).
        Place("Player", 3, -11, 3);
        Run("frames 2");
        Assert.Equal(25, Manager.health);
        Assert.Equal(new Vector3(0, 0.5f, 0), Player.position);
        Run("frames 220");
        // A second fall takes 50 from the remaining 25, which ends the game.
        Place("Player", 3, -11, 3);
        Run("frames 2");
        Assert.True(Obj("GameOver").activeSelf);
    }

    [Fact]
    public void SignShowsLinesFreezesTimeAndSnapsTheCamera()
    {
        Level();
        // Standing at the sign opens its first line, fully opaque, with time stopped.
        Place("Player", 4.5f, 0.5f, 2);
        Run("frames 5");
        Assert.Equal("Welcome!", Get<Text>("DialogueText").text);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Get<CanvasGroup>("Dialogue").alpha);
        Run("frames 60");
        // The camera still reaches the CameraSnap point while timeScale is 0.
        Assert.True(Vector3.Distance(Obj("Main Camera").transform.position, Obj("CameraSnap").transform.position) < 0.1f);
        Run("click Continue");
        Assert.Equal("Hold Use to run.", Get<Text>("DialogueText").text);
        // Two more Continue clicks close the dialogue and restore normal time. The camera then
        // returns above y 10.
        Run("click Continue", "click Continue");
        Assert.Equal(0, Get<CanvasGroup>("Dialogue").alpha);
        Assert.Equal(1, Time.timeScale);
        Run("frames 60");
        Assert.True(Obj("Main Camera").transform.position.y > 10);
    }

    [Fact]
    public void BrickFromBelowDropsACoinAndABoxMakesTheOtherAngry()
    {
        Level();
        // Jumping from under the brick at (0, 0.5, 10) switches it to the happy mesh, drops a coin
        // counted as "1 / 4" and lets the player fall back below y 2.
        Place("Player", 0, 0.5f, 10);
        Run("frames 2 Jump", "frames 30");
        Assert.Equal("BrickHappy", Obj("Brick").transform.Find("Model").GetComponent<MeshFilter>().mesh.name);
        Assert.NotNull(Obj("CoinDrop"));
        Assert.Equal("1 / 4", Coins);
        Assert.True(Player.position.y < 2);
        // A second hit on the same brick adds no coin.
        Run("frames 2 Jump", "frames 30");
        Assert.Equal("1 / 4", Coins);

        // A box thrown upward and forward into the other brick gives it the angry mesh and plays
        // the "brick" clip.
        Place("GrabBox", 3, 1.5f, 8.5f);
        Get<Rigidbody>("GrabBox").velocity = new Vector3(0, 6, 3);
        Run("frames 20");
        var angry = Obj("AngryBrick");
        Assert.Equal("BrickAngry", angry.transform.Find("Model").GetComponent<MeshFilter>().mesh.name);
        Assert.Equal("brick", angry.GetComponent<AudioSource>().lastClip.name);
    }

    [Fact]
    public void CrusherDropsShakesRisesAndWaits()
    {
        Level();
        var crusher = Get<BadBox>("Crusher");
        // Within 15 frames the crusher has dropped below y 2 and its sound is playing.
        Run("frames 15");
        Assert.Equal(BadBox.State.none, crusher.boxState);
        Assert.True(Get<AudioSource>("Crusher").isPlaying);
        Assert.True(Obj("Crusher").transform.position.y < 2);
        Run("frames 120");
        // It then cycles through rewind, rises back above 5.4, rests in none and attacks again
        // after 100 frames.
        Assert.Equal(BadBox.State.rewind, crusher.boxState);
        Run("frames 90");
        Assert.True(Obj("Crusher").transform.position.y > 5.4f);
        Assert.Equal(BadBox.State.none, crusher.boxState);
        Run("frames 100");
        Assert.Equal(BadBox.State.attack, crusher.boxState);

        // The crusher detects the player at x -8 but not at x 0.
        Place("Player", -8, 0.5f, 22);
        Run("frames 2");
        Assert.True(crusher.playerDetected);
        Place("Player", 0, 0.5f, 22);
        Run("frames 2");
        Assert.False(crusher.playerDetected);
    }

    [Fact]
    public void PerlinShakeMovesTheCameraThenRestores()
    {
        Level();
        Transform shake = Obj("CameraShake").transform;
        Run("frames 60");
        // The rest offset is set after 60 frames so the camera has settled first.
        Vector3 rest = shake.localPosition = new Vector3(0.5f, 0.25f, 0);
        Get<PerlinShake>("CameraShake").PlayShake();
        float most = 0;
        for (int i = 0; i < 35; i++)
        {
            Run("frames 1");
            most = Math.Max(most, (shake.localPosition - rest).magnitude);
            // Across 35 frames the offset stays within 0.15 of rest, including after the shake is
            // restarted at frame 10.
            Assert.True((shake.localPosition - rest).magnitude <= 0.15f);
            if (i == 10) Get<PerlinShake>("CameraShake").PlayShake();
        }
        Assert.True(most > 0.001f);
        Run("frames 10");
        // Ten frames after the loop ends, the camera must be exactly back at its rest offset.
        Assert.Equal(rest, shake.localPosition);
    }

    [Fact]
    public void MinionHopsAndHurtsThePlayer()
    {
        Level();
        var minion = Get<MinionsScript>("Minion");
        Run("frames 50");
        // After 50 frames the minion is walking, with Anim set to 1.
        Assert.Equal(MinionsScript.state.walking, minion.minionState);
        Assert.Equal(1, Get<Animator>("Minion").parameters["Anim"]);
        Vector3 at = Obj("Minion").transform.position;
        // Standing one unit in front of the minion costs the player 25 health: 100 becomes 75.
        Place("Player", at.x, 0.5f, at.z - 1);
        Run("frames 5");
        Assert.Equal(75, Manager.health);
    }

    [Fact]
    public void FastGrabObjectDamagesTheMinionAndAFrontJumpKicksIt()
    {
        Level();
        var minion = Get<MinionsScript>("Minion");
        Vector3 at;
        // The second hit shows the same lines again.
        for (int hit = 0; hit < 2; hit++)
        {
            at = Obj("Minion").transform.position;
            // The box starts 1.5 units in front of the minion and is thrown at 9 along +z.
            Place("GrabBox", at.x, 1, at.z - 1.5f);
            Get<Rigidbody>("GrabBox").velocity = new Vector3(0, 0, 9);
            Run("frames 3");
            Assert.Equal(MinionsScript.state.damaged, minion.minionState);
            Assert.Equal("Ouch!", Get<Text>("DialogueText").text);
            // Closing the dialogue and waiting 70 frames lets the minion recover before the next
            // hit.
            Run("click Continue", "click Continue", "frames 70");
        }
        at = Obj("Minion").transform.position;
        Place("Player", at.x, 0.5f, at.z - 1.2f);
        // Front-jumping into the minion at speed 5 costs the player no health and sends the minion
        // upward.
        Motor.playerState = PlayerMotor.state.frontJump;
        Body.velocity = new Vector3(0, 0, 5);
        Run("frames 3");
        Assert.Equal(100, Manager.health);
        Assert.True(Get<Rigidbody>("Minion").velocity.y > 0);
    }

    [Fact]
    public void UseGrabsCarriesAndThrowsTheBox()
    {
        Level();
        // At (-3, 0.5, 5) facing +z, Use grabs GrabBox and turns the Magnet on.
        Place("Player", -3, 0.5f, 5, 0);
        Run("frames 2 Use", "frames 20");
        var front = Get<FrontColliderMotor>("Player");
        Assert.Equal(Obj("GrabBox").transform, front.grabbedObj);
        Assert.True(Obj("Magnet").activeSelf);
        Run("frames 30 Vertical=1");
        Vector3 box = Obj("GrabBox").transform.position;
        // While walking, the carried box stays above y 1.5 and within 1 unit of the player along
        // z.
        Assert.True(box.y > 1.5f && Math.Abs(box.z - Player.position.z) < 1);
        // A second Use throws the box forward at over 5, clears the grab and hides the Magnet.
        Run("frames 1 Use", "frames 1");
        Assert.Null(front.grabbedObj);
        Assert.True(Get<Rigidbody>("GrabBox").velocity.z > 5);
        Assert.False(Obj("Player").transform.Find("Magnet").gameObject.activeSelf);
    }

    [Fact]
    public void HangSwingsAndLetsGoWithTheSwingSpeed()
    {
        Level();
        // Standing under Hang and pressing Use makes the player a child of Hang in the hanged
        // state.
        Place("Player", Obj("Hang").transform.position.x, 0.5f, 4);
        var pendulum = Get<PendulumScript>("Pendulum");
        Run("frames 2 Use");
        Assert.Equal(PlayerMotor.state.hanged, Motor.playerState);
        Assert.Equal("Hang", Player.parent.name);
        float speed = pendulum.maxSpeedZ;
        for (int i = 0; i < 12; i++)
            Run("frames 10 Horizontal=" + (pendulum.forceToAdd == PendulumScript.addForce.positive ? 1 : -1));
        Assert.True(pendulum.maxSpeedZ > speed + 2);
        Run("frames 1 Use");
        Assert.Null(Player.parent);
        Run("frames 1");
        // After letting go, the player's speed must be at least five times the pendulum's current
        // speed, less 1.
        Assert.True(Body.velocity.magnitude > Math.Abs(pendulum.currentSpeedZ) * 5 - 1);
        Assert.True(Body.velocity.magnitude > 5);
    }

    [Theory]
    [InlineData(false, 18, -20)]
    [InlineData(true, 10, -15)]
    public void CameraFollowsWithTheViewsOffset(bool view2d, float up, float back)
    {
        Level(view2d);
        Place("Player", 5, 0.5f, 10);
        Run("frames 120");
        // The 3D view sits 18 up and 20 back from the player, the 2D view 10 up and 15 back. After
        // 120 frames the camera must be within 0.5 of that point.
        Vector3 expected = Player.position + new Vector3(0, up, back);
        Assert.True(Vector3.Distance(Obj("Main Camera").transform.position, expected) < 0.5f);
    }

    [Fact]
    public void SoundStartsMutedAndTheChoiceLastsToTheNextLaunch()
    {
        Level();
        // A fresh preferences file starts muted, with only the MusicOff button present.
        Assert.Equal(0, AudioListener.volume);
        Assert.Null(Obj("MusicOn"));
        Run("click MusicOff");
        Assert.Equal(1, AudioListener.volume);
        // Level relaunches against the same preferences file, so the unmuted choice carries into
        // the new launch.
        Level();
        Assert.Equal(1, AudioListener.volume);
        Assert.Null(Obj("MusicOff"));
        Run("click MusicOn");
        // Choosing MusicOn then relaunching mutes again.
        Level();
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void RestartReloadsTheLevelWithFreshCounters()
    {
        Level();
        Place("Player", -5, 0.5f, 2);
        Run("frames 10");
        // Restart must undo both the spike damage and the coin count set here, and put the player
        // back at spawn.
        Manager.coins = 2;
        Run("click Restart", "frames 2");
        Assert.Equal(100, Manager.health);
        Assert.Equal("0 / 4", Coins);
        Assert.Equal(new Vector3(0, 0.5f, 0), Player.position);
    }

    [Fact]
    public void FullScreenButtonFlipsTheScreen()
    {
        bool before = UnityEngine.Screen.fullScreen;
        // Each click inverts the fullscreen flag, so two clicks restore it.
        Run("click FullScreen");
        Assert.NotEqual(before, UnityEngine.Screen.fullScreen);
        Run("click FullScreen");
        Assert.Equal(before, UnityEngine.Screen.fullScreen);
    }

    [Fact]
    public void TitleBlinksAndBoxSpins()
    {
        Quaternion before = Obj("Box").transform.rotation;
        Run("frames 30");
        // After 30 frames the title has faded below half alpha. It brightens over the next 60
        // frames while the box turns.
        float faded = Get<Text>("Title").color.a;
        Assert.True(faded < 0.5f);
        Run("frames 60");
        Assert.True(Get<Text>("Title").color.a > faded);
        Assert.NotEqual(before, Obj("Box").transform.rotation);
    }

    [Fact]
    public void CameraTogglesAddAndRemoveEasyTouchCameras()
    {
        var cam2 = Get<Camera>("Camera2");
        // Each camera toggle adds or removes only its own camera from EasyTouch.cameras.
        Run("toggle Camera2Toggle on", "toggle Camera3Toggle on");
        Assert.Contains(cam2, EasyTouch.cameras);
        Assert.Contains(Get<Camera>("Camera3"), EasyTouch.cameras);
        Run("toggle Camera2Toggle off");
        Assert.DoesNotContain(cam2, EasyTouch.cameras);
        Assert.Contains(Get<Camera>("Camera3"), EasyTouch.cameras);
    }

    [Fact]
    public void LayerTogglesSetAndClearOnlyTheirBit()
    {
        Run("toggle AutoSelect off", "toggle AutoUpdate off");
        Assert.False(EasyTouch.enableAutoSelect);
        Assert.False(EasyTouch.autoUpdatePickedObject);
        // The mask starts at bit 0 (value 1). Layer1 to Layer3 set bits 8, 9 and 10: 1 + 256 + 512
        // + 1024 = 1793.
        EasyTouch.Set3DPickableLayer(1);
        Run("toggle Layer1 on", "toggle Layer2 on", "toggle Layer3 on");
        Assert.Equal(1 | 1 << 8 | 1 << 9 | 1 << 10, (int)EasyTouch.Get3DPickableLayer());
        Run("toggle Layer2 off");
        // Clearing Layer2 removes only 512, leaving 1281. Clearing the other two leaves bit 0 set.
        Assert.Equal(1 | 1 << 8 | 1 << 10, (int)EasyTouch.Get3DPickableLayer());
        Run("toggle Layer1 off", "toggle Layer3 off");
        Assert.Equal(1, (int)EasyTouch.Get3DPickableLayer());
        Run("toggle AutoSelect on");
        Assert.True(EasyTouch.enableAutoSelect);
    }

    [Fact]
    public void JoystickKnobStaysWithinHalfTheContentWidth()
    {
        var knob = Obj("Knob").GetComponent<RectTransform>();
        Run("drag 20 10");
        // A drag inside the limit places the knob exactly at (20, 10).
        Assert.Equal(new Vector2(20, 10), knob.anchoredPosition);
        // The second drag adds to the first, giving (60, 80), which has length 100. Limited to 50
        // in that direction, this is (30, 40), so x/y is 0.75.
        Run("drag 40 70");
        Assert.Equal(50, knob.anchoredPosition.magnitude, 3);
        Assert.Equal(0.75f, knob.anchoredPosition.x / knob.anchoredPosition.y, 2);
    }
}
