using System;
using System.IO;
using UnityEngine;
using Xunit;

// Pool and skee-ball, started from the arcade scene as the start builds it.
public class MiniGamesTests
{
    static readonly POINTER_INFO.INPUT_EVENT Press = POINTER_INFO.INPUT_EVENT.PRESS, Drag = POINTER_INFO.INPUT_EVENT.DRAG, Release = POINTER_INFO.INPUT_EVENT.RELEASE;

    static StringWriter CaptureLog()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    static PoolMiniGame StartPool()
    {
        ArcadeSceneController arcade = ArcadeSceneTests.LoadArcade();
        ArcadeSceneTests.EnterArcade(arcade);
        PoolMiniGame pool = GameObject.Find("PoolTable").GetComponent<PoolMiniGame>();
        pool.EnterInspection();
        Engine.RunFrames(40);
        Scene.Press("StartMiniGame");
        return pool;
    }

    // A shot pulled back by pull pixels; the cue ball's speed after the frame that applies it.
    static float Shoot(float pull)
    {
        Rigidbody cue = GameObject.Find("CueBall").rigidbody;
        ArcadeSceneTests.Touch(Press, 0f, 0.05f);
        ArcadeSceneTests.Touch(Drag, 0f, -pull);
        ArcadeSceneTests.Touch(Release, 0f, 0f);
        Engine.RunFrame();
        return cue.velocity.magnitude / (Time.fixedDeltaTime * (1f - 2f * Time.fixedDeltaTime));
    }

    static void Deliver(string ball, string method, string other)
    {
        GameObject target = GameObject.Find(other);
        Engine.Send(GameObject.Find(ball), method, method == "OnCollisionEnter" ? (object)new Collision(target) : target.collider);
    }

    [Fact]
    public void APoolSessionRacksShootsHitsSinksAndWins()
    {
        StringWriter log = CaptureLog();
        PoolMiniGame pool = StartPool();
        GameObject ball1 = GameObject.Find("Ball1");
        Vector3 rack = ball1.transform.position;
        Assert.Equal(200f, Shoot(100f), 1);
        Deliver("CueBall", "OnCollisionEnter", "Ball1");
        Deliver("CueBall", "OnCollisionEnter", "Ball2");
        Assert.Equal("Ball1", Scene.Get<PoolBall>(pool, "firstBallHit").name);
        Deliver("CueBall", "OnCollisionEnter", "NorthWall");
        Engine.RunFrames(2);
        Assert.True(GameObject.Find("CueBall").rigidbody.velocity.z < 0f);
        for (int i = 1; i <= 15; i++) Deliver("Ball" + i, "OnTriggerEnter", "Pocket1");
        Engine.RunFrames(300);
        PoolGui gui = GameObject.Find("PoolGui").GetComponent<PoolGui>();
        Assert.Equal(15, gui.sunkBalls.Count);
        Assert.False(Scene.Get<bool>(pool, "gameStarted"));
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        string text = log.ToString();
        Assert.Contains("plays HitBallAudioClip", text);
        Assert.Contains("plays HitWallClip", text);
        Assert.Contains("plays CongratulationsClip", text);

        pool.StartGameSession();
        Assert.Equal(rack, GameObject.Find("Ball1").transform.position);
        Assert.Empty(gui.sunkBalls);
    }

    [Fact]
    public void ATapIsNoShotShotsAreClampedRackingRestsTheBallsAndSinkingTheCueBallLoses()
    {
        PoolMiniGame pool = StartPool();
        Assert.Equal(0f, Shoot(0f));
        Assert.Equal(50f, Shoot(1f), 1);
        Engine.RunFrame();
        pool.StartGameSession();
        Assert.Equal(400f, Shoot(10000f), 1);
        Engine.RunFrames(400);
        Assert.Equal(400f, Shoot(10000f), 1);
        Deliver("CueBall", "OnTriggerEnter", "Pocket3");
        Engine.RunFrames(60);
        Assert.True(Scene.Get<PoolBall>(pool, "cueBall").sunk);
        Assert.False(Scene.Get<bool>(pool, "gameStarted"));
    }

    [Fact]
    public void ASkeeBallGameScoresEachBallOnceCountsDownAndEnds()
    {
        ArcadeSceneController arcade = ArcadeSceneTests.LoadArcade();
        ArcadeSceneTests.EnterArcade(arcade);
        arcade.MoveToMachine("SkeeBall");
        Engine.RunFrames(40);
        SkeeBallMiniGame skee = GameObject.Find("SkeeBallMachine").GetComponent<SkeeBallMiniGame>();
        skee.EnterInspection();
        ArcadeSceneTests.Touch(Press, 0f, 0f);
        ArcadeSceneTests.Touch(Drag, 50f, 300f);
        Assert.Equal(9, skee.NumBallsLeft);
        ArcadeSceneTests.Touch(Release, 10f, 2f);
        Assert.Equal(9, skee.NumBallsLeft);
        Assert.Equal(0, skee.CurrentScore);
        for (int i = 0; i < 9; i++)
        {
            ArcadeSceneTests.Touch(Press, 0f, 0f);
            ArcadeSceneTests.Touch(Drag, 50f, 300f);
            ArcadeSceneTests.Touch(Drag, 50f, 300f);
            Deliver("SkeeBallBall", "OnTriggerEnter", "SkeeBall/SkeeBallMachine/Bucket50/CORE");
            Deliver("SkeeBallBall", "OnTriggerEnter", "SkeeBall/SkeeBallMachine/Bucket100/CORE");
            Engine.RunFrames(70);
            Assert.Equal(8 - i, skee.NumBallsLeft);
            Assert.Equal(50 * (i + 1), skee.CurrentScore);
            Assert.False(GameObject.Find("GuiBall" + (8 - i)).GetComponent<MeshRenderer>().enabled);
            Assert.False(GameObject.Find("MachineBall" + (8 - i)).GetComponent<MeshRenderer>().enabled);
        }
        ArcadeSceneTests.Touch(Press, 0f, 0f);
        ArcadeSceneTests.Touch(Drag, 50f, 300f);
        Assert.Null(GameObject.Find("SkeeBallBall"));
        Assert.Equal(0, skee.NumBallsLeft);
        ArcadeSceneTests.Touch(Release, 10f, 2f);
        Assert.Equal(9, skee.NumBallsLeft);
        // Leaving the machine stops its touches; entering again gives them back.
        skee.ExitInspection();
        ArcadeSceneTests.Touch(Press, 0f, 0f);
        ArcadeSceneTests.Touch(Drag, 50f, 300f);
        Assert.Equal(9, skee.NumBallsLeft);
        skee.EnterInspection();
        ArcadeSceneTests.Touch(Press, 0f, 0f);
        ArcadeSceneTests.Touch(Drag, 50f, 300f);
        Assert.Equal(8, skee.NumBallsLeft);
    }
}
