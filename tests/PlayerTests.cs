using UnityEngine;
using Xunit;

/// <summary>The player's walk, jump, recoil, animator and paused input, in Level1 (the player starts at x = 0).</summary>
public class PlayerTests
{
    private static PlayerStateMachine Player => GameManager.instance.PlayerController;
    private static Vector3 Pos => Player.transform.position;
    private static string Channel(int n) => ((AudioManager)Player.AudioSelector.Get("AudioManagerChannel" + n)).audioSource is AudioSource s && s.isPlaying ? s.clip.name : "-";
    private static bool Anim(string name) => Player.GetComponentInChildren<Animator>().GetBool(name);

    // Walking is blocked for RecoilTimeTreshold after a recoil time of 0, so each test starts past the first second.
    private static Host Level() { var host = TestScene.Open("Level1"); host.Wait(60); return host; }

    [Fact]
    public void WalkEasesToMoveSpeedWithItsLoopThenIdlesAndStopsAtWalls()
    {
        var host = Level();
        host.Run("act Move 1 0", "wait 30");
        Assert.Equal(11f, Player.CurrentVelocityX, 0);
        Assert.Equal("Grounded/Walk", host.State().Split("state ")[1].Split(' ')[0]);
        Assert.Equal("walk", Channel(2));
        Assert.True(Anim("isRunning"));
        host.Run("act Move 0 0", "wait 30");
        Assert.True(Player.IsIdleState && Anim("isIdle") && !Anim("isRunning"));
        Assert.Equal(0f, Player.CurrentVelocityX, 1);
        Assert.Equal("-", Channel(2));
        // The ledge's side at x = -5 stops the walk to the left.
        host.Run("act Move -1 0", "wait 120");
        Assert.Equal(-4.5f, Pos.x, 2);
    }

    [Fact]
    public void JumpRisesFiveUnitsInAboutThirtyFiveHundredthsThenLands()
    {
        var host = Level();
        host.Run("act Jump 1", "wait 2");
        Assert.True(Anim("isJumping"));
        Assert.Equal("jump", Channel(1));
        float top = 0, topTime = 0;
        for (int i = 0; i < 60; i++)
        {
            host.Wait(1);
            if (Pos.y > top) { top = Pos.y; topTime = Time.time; }
        }
        Assert.InRange(top - 1, 4.8f, 5.4f);
        Assert.InRange(topTime - 61 / 60f, 0.3f, 0.45f);
        Assert.Equal(1f, Pos.y, 3);
        Assert.True(Player.IsIdleState);
        Assert.Equal("land", Player.AudioSelector.AudioManagerChannel2.audioSource.clip.name);
    }

    [Fact]
    public void ReleasingJumpAtOnceCutsTheRise()
    {
        var host = Level();
        host.Run("act Jump 1", "wait 1", "act Jump 0");
        float top = 0;
        for (int i = 0; i < 60; i++) { host.Wait(1); top = Mathf.Max(top, Pos.y); }
        Assert.InRange(top - 1, 0.8f, 2.2f);
    }

    // A press that lands within the 0.1 s buffer jumps again on landing; an earlier one does not.
    [Theory]
    [InlineData(3, true)]
    [InlineData(12, false)]
    public void JumpPressedJustBeforeLandingIsBuffered(int framesBeforeLanding, bool jumpsAgain)
    {
        var host = Level();
        host.Run("act Jump 1", "wait 1", "act Jump 0");
        // The jump takes a fixed path: find how many frames it lasts, then replay it pressing early.
        int frames = 0;
        while (!Player.CharacterController.Collisions.ColDown || frames < 5) { host.Wait(1); frames++; }
        host = Level();
        host.Run("act Jump 1", "wait 1", "act Jump 0");
        host.Wait(frames - framesBeforeLanding);
        host.Run("act Jump 1", "wait " + (framesBeforeLanding + 6));
        Assert.Equal(jumpsAgain, Pos.y > 1.5f);
    }

    // Walking off a ledge above a deep drop: a jump within 0.5 s still goes, once; a second press in the air does nothing.
    [Theory]
    [InlineData(10, true)]
    [InlineData(40, false)]
    public void CoyoteJumpOnceWithinHalfASecondOfLeavingTheLedge(int framesAfterLeaving, bool jumps)
    {
        var host = TestScene.Open("Level1", f => { Build.Ground("Ledge", -10, -1, 2, 0); Build.Ground("Bottom", 2, -41, 20, -40); });
        host.Run("wait 60", "act Move 1 0");
        while (Player.CharacterController.Collisions.ColDown) host.Wait(1);
        host.Wait(framesAfterLeaving);
        float before = Pos.y;
        host.Run("act Jump 1", "wait 8");
        Assert.Equal(jumps, Pos.y > before + 0.5f);
        Assert.NotEqual("land", Player.AudioSelector.AudioManagerChannel2.audioSource.clip?.name);
        host.Run("act Jump 0", "wait 1");
        float speed = Player.CurrentVelocityY;
        host.Run("act Jump 1", "wait 4");
        Assert.True(Player.CurrentVelocityY < speed);
    }

    [Fact]
    public void PressureShotRecoilsOppositeTheAimAndBlocksWalkingForASecondAfter()
    {
        var host = Level();
        host.Run("act PumpMovement 1 0", "act PressureFire 1", "wait 30");
        Assert.True(Player.IsRecoilState && Anim("isRecoil"));
        Assert.InRange(Player.CurrentVelocityX, -8.01f, -7f);
        host.Run("act PressureFire 0", "wait 2");
        Assert.True(Player.IsIdleState);
        float x = Pos.x;
        host.Run("act Move 1 0", "wait 50");
        Assert.True(Pos.x <= x);
        host.Wait(30);
        Assert.True(Pos.x > x + 1);
    }

    [Fact]
    public void NoRecoilAtOrBelowTheMinimumPressure()
    {
        var host = Level();
        Player.PumpController.Pressure = 6;
        Player.PumpController.MaxPressure = 6;
        host.Run("act PumpMovement 1 0", "act PressureFire 1", "wait 10");
        Assert.False(Player.IsRecoilState);
    }

    [Fact]
    public void PausedPlayerTakesNoInputUntilResumed()
    {
        var host = Level();
        host.Run("act PauseGame 1", "act Move 1 0", "act PauseGame 1", "wait 30");
        Assert.Equal(0f, Pos.x, 3);
        host.Run("act Move 1 0", "wait 30");
        Assert.True(Pos.x > 3);
    }
}
