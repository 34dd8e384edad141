/*
 * Checks both scenes with xUnit, and each test class loads its scene in a constructor that xUnit
 * runs once per test. Engine time, input and scene state are static, so SceneTests resets the time
 * scale, random seed and space key before loading, and parallel runs are turned off. BubbleTests
 * drive keys and collisions through Program's helpers and check velocities, colours, spawning and
 * scrolling. PickupsTests check the forces from the axes, the turning of the pick-ups and the
 * pick-up count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The stand-in of the engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTests
{
    protected SceneTests(string sceneName)
    {
        Time.timeScale = 1f;
        Random.InitState(3);
        // This releases space in case a test ended holding it, so the next SetKey(Space, true)
        // counts as a fresh press.
        Input.SetKey(KeyCode.Space, false);
        Program.Load(sceneName);
    }

    /// <summary>
    /// Compares each component to three decimal places, because values built by repeated float
    /// additions over many frames are not exact.
    /// </summary>
    protected static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }
}

public class BubbleTests : SceneTests
{
    private static readonly Color pink = new Color(1f, 0.75f, 0.8f);
    private readonly BubbleScript bubble;
    private readonly GameObject ground;

    public BubbleTests() : base("Bubble")
    {
        bubble = Program.Find<BubbleScript>();
        ground = Program.Find<PathMovement>().gameObject;
    }

    /// <summary>
    /// Each entry is one fresh press, with the velocity zeroed afterwards, so the array shows which
    /// presses in a row still give lift.
    /// </summary>
    float[] Jumps(int count) => Enumerable.Range(0, count).Select(_ => Program.Jump(bubble)).ToArray();

    [Fact]
    public void PathsTakeAColourAndItsTagThenScrollLeftUntilPastMinusTwenty()
    {
        Program.Frames(2);
        foreach (var path in Program.Paths())
        {
            var color = path.GetComponent<SpriteRenderer>().color;
            Assert.Contains(color, new[] { pink, Color.yellow, Color.black });
            Assert.Equal(color == Color.black ? "Obstacle" : "Path", path.gameObject.tag);
            float x = path.transform.position.x;
            Program.Frames(1);
            // Paths move 5 units a second, which is 0.1 per frame.
            Assert.Equal(x - 5f * Program.FrameSeconds, path.transform.position.x, 3);
            // One more frame moves it from -19.95 to -20.05, past -20.
            path.transform.position = new Vector3(-19.95f, 0f, 0f);
            Program.Frames(1);
            Assert.DoesNotContain(path, Program.Paths());
        }
    }

    [Fact]
    public void PathWithoutBoxColliderLogsAnErrorAndKeepsItsTag()
    {
        var error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        // This is made directly in the loaded scene without a BoxCollider2D, and its Start runs in
        // the next frame.
        var path = new GameObject("Bare") { tag = "Path" };
        path.AddComponent<SpriteRenderer>();
        path.AddComponent<TopPath>();
        Program.Frames(1);
        Console.SetError(error);
        Assert.Contains("BoxCollider2D is missing", log.ToString());
        Assert.Equal("Path", path.tag);
    }

    [Fact]
    public void SpawnersMakeAPathAtOnceThenOneEachSpawnRateUpToMaxSpawnCountPlusOne()
    {
        // dynamic lets one loop set the same-named fields on the two different spawner types.
        dynamic top = Program.Find<TopPathSpawnerScript>(), bottom = Program.Find<BottomPathSpawnerScript>();
        foreach (var spawner in new[] { top, bottom })
        {
            spawner.spawnRate = 1f;
            spawner.maxSpawnCount = 3;
        }
        var seen = new HashSet<MonoBehaviour>();
        for (int frame = 1; frame <= 400; frame++)
        {
            Program.Frames(1);
            seen.UnionWith(Program.Paths());
            // By frame 1 each spawner has made its first path; by frame 50 (1 s, the spawn rate)
            // neither has made a second yet.
            if (frame is 1 or 50)
            {
                Assert.Equal(2, seen.Count);
            }
        }
        Assert.Equal(4, seen.Count(p => p is TopPath));
        // Four per spawner is maxSpawnCount 3 plus the one made at once.
        Assert.Equal(8, seen.Count);
        Assert.All(seen, p => Assert.InRange(p.transform.position.y - (p is TopPath ? 5f : -5f), -10f, 10f));
        // The spawner moves 2 units a second: 400 × 2 × 0.02 = 16, so it goes from 10 to -6.
        Assert.Equal(10f - 400 * 2f * Program.FrameSeconds, (float)top.transform.position.x, 2);
    }

    [Fact]
    public void GroundScrollsLeftAndIsGonePastMinusTwenty()
    {
        Program.Frames(1);
        // The ground moves 10 units a second, so one frame takes it from 0 to -0.2.
        Assert.Equal(-10f * Program.FrameSeconds, ground.transform.position.x, 3);
        // After 101 frames in all it reaches -20.2, past -20.
        Program.Frames(100);
        Assert.Empty(Object.FindObjectsOfType<PathMovement>());
    }

    [Fact]
    public void SpaceOnAPathLiftsEveryFrameInTheAirOnlyFreshPressesUpToTheLimitHeldOnLiftOffIsNoPress()
    {
        bubble.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(ground));
        Input.SetKey(KeyCode.Space, true);
        for (int i = 0; i < 3; i++)
        {
            bubble.myrigidbody.velocity = new Vector2(0f, 0f);
            Program.Frames(1);
            Assert.Equal(15f, bubble.myrigidbody.velocity.y);
        }
        bubble.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(ground));
        bubble.myrigidbody.velocity = new Vector2(0f, 0f);
        // Space is still held from the ground, so it is no new press and leaves the air presses
        // untouched.
        Program.Frames(1); // Still held as it lifts off: no air press used up
        Input.SetKey(KeyCode.Space, false);
        Program.Frames(1);
        Assert.Equal(0f, bubble.myrigidbody.velocity.y);
        Assert.Equal(new[] { 15f, 15f, 0f }, Jumps(3));
    }

    [Fact]
    public void HeldSpaceCountsOnceLandingOnAnObstacleRefillsNothingOnAPathItDoes()
    {
        Input.SetKey(KeyCode.Space, true);
        Program.Frames(1);
        bubble.myrigidbody.velocity = new Vector2(0f, 0f);
        Program.Frames(3);
        Assert.Equal(0f, bubble.myrigidbody.velocity.y);
        Input.SetKey(KeyCode.Space, false);
        Program.Frames(1);
        Assert.Equal(new[] { 15f, 0f }, Jumps(2));
        // The obstacle is made directly in the scene, and landing on it must not restore any air
        // presses.
        Program.Land(bubble, new GameObject("Black") { tag = "Obstacle" });
        Assert.Equal(new[] { 0f }, Jumps(1));
        Program.Land(bubble, ground);
        Assert.Equal(new[] { 15f, 15f, 0f }, Jumps(3));
    }

    [Fact]
    public void BubbleIsHeldAtMinXPosition()
    {
        bubble.transform.position = new Vector3(-9f, 2f, 0f);
        Program.Frames(1);
        AssertNear(new Vector3(-8f, 2f, 0f), bubble.transform.position);
    }

    [Fact]
    public void CSwitchesYellowAndPink()
    {
        var sprite = bubble.GetComponent<SpriteRenderer>();
        Program.Press(KeyCode.C);
        Assert.Equal(pink, sprite.color);
        Program.Press(KeyCode.C);
        Assert.Equal(Color.yellow, sprite.color);
    }

    [Fact]
    public void PlayerInTheEndTriggerPausesAndShowsGameOverRestartBuildsTheSceneAnew()
    {
        var end = Program.Find<EndTriggerScript>();
        // The ground's collider is not the player's, so this must neither pause nor show the
        // screen.
        end.gameObject.SendMessage("OnTriggerEnter2D", ground.GetComponent<Collider2D>());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(end.gameOverScreen.activeSelf);

        end.gameObject.SendMessage("OnTriggerEnter2D", bubble.GetComponent<Collider2D>());
        Program.Frames(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(end.gameOverScreen.activeSelf);
        // The following frame had deltaTime 0, so the ground has not moved from 0.
        Assert.Equal(0f, ground.transform.position.x);

        end.RestartGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.NotSame(bubble, Program.Find<BubbleScript>());
        Assert.False(Program.Find<EndTriggerScript>().gameOverScreen.activeSelf);
    }
}

public class PickupsTests : SceneTests
{
    private readonly PlayerController player;

    public PickupsTests() : base("Pickups")
    {
        player = Program.Find<PlayerController>();
    }

    [Fact]
    public void AxesPushTheBallAlongXAndZTimesSpeed()
    {
        Input.SetAxis("Horizontal", 1f);
        Input.SetAxis("Vertical", 0.5f);
        Program.Frames(50);
        // AddForce adds force × deltaTime each frame: 50 × (10, 0, 5) × 0.02 = (10, 0, 5).
        AssertNear(new Vector3(10f, 0f, 5f), player.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void EachPickUpTouchedIsCountedOnceAndTwelveWin()
    {
        // One frame runs every Start before the texts are checked.
        Program.Frames(1);
        var pickUps = Object.FindObjectsOfType<Rotator>();
        for (int i = 1; i <= 12; i++)
        {
            Assert.Equal("", player.winText.text);
            player.gameObject.SendMessage("OnTriggerEnter", pickUps[i - 1].GetComponent<Collider>());
            Assert.False(pickUps[i - 1].gameObject.activeSelf);
            Assert.Equal($"Count: {i}", player.countText.text);
        }
        Assert.Equal("You Win!", player.winText.text);
    }

    [Fact]
    public void PickUpsTurnBy15And30And45DegreesASecond()
    {
        Program.Frames(50);
        // 50 frames of 0.02 s make one second, so the pick-up turns by its rate per second.
        AssertNear(new Vector3(15f, 30f, 45f), Program.Find<Rotator>().transform.eulerAngles);
    }
}
