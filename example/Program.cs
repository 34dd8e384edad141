/*
 * Drives two scenes through the engine loop and prints what happens: one with a bubble and
 * scrolling paths, one with a ball and pick-ups. The static constructor builds the two path
 * prefabs before any scene exists and registers each scene's builder, so Load clears the current
 * scene and runs that builder afresh. Frames advances the loop in fixed steps, while Press, Jump
 * and Land feed keys and collisions to the bubble between frames. Main seeds the random source and
 * plays the bubble scene, then the pickups scene, reading state back through Find and Paths.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// The start: does the engine's part for both games. Builds each scene's objects as the editor
/// holds them, loads a scene, runs frames and hands on keys, axes, collisions and triggers.
/// </summary>
public static class Program
{
    /// <summary>
    /// Engine.Frame multiplies this by Time.timeScale, so once the game-over pause sets the scale
    /// to 0, each frame has deltaTime 0.
    /// </summary>
    public const float FrameSeconds = 0.02f; // 50 frames a second

    /// <summary>
    /// LoadScene clears only the active scene's list, so these prefabs survive every load and
    /// RestartGame and stay usable by the spawners of a rebuilt scene.
    /// </summary>
    private static readonly GameObject topPath;
    private static readonly GameObject bottomPath;

    static Program()
    {
        // The prefabs are made before any scene is loaded, so they belong to none
        topPath = MakePath<TopPath>("TopPath");
        bottomPath = MakePath<BottomPath>("BottomPath");
        // This only registers the builders, and nothing is built until Load; a second AddScene
        // under the same name replaces the builder.
        SceneManager.AddScene("Bubble", BuildBubble);
        SceneManager.AddScene("Pickups", BuildPickups);
    }

    /// <summary>
    /// References taken before a reload still point at objects of the dropped scene, which are no
    /// longer updated or found.
    /// </summary>
    public static void Load(string sceneName) => SceneManager.LoadScene(sceneName);

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each call runs every not-yet-started Start, then FixedUpdate and Update, and then
            // clears the keys marked newly down, so a press counts as down in one frame only.
            Engine.Frame(FrameSeconds);
        }
    }

    /// <summary>
    /// Instantiate copies each non-Transform component of this object, so every spawned path gets
    /// its own renderer, collider and script of type T.
    /// </summary>
    static GameObject MakePath<T>(string name) where T : MonoBehaviour, new()
    {
        var path = new GameObject(name);
        path.AddComponent<SpriteRenderer>();
        path.AddComponent<BoxCollider2D>();
        path.AddComponent<T>();
        return path;
    }

    /// <summary>
    /// The object joins whichever scene is active when this runs, so the builders depend on
    /// LoadScene having set the new scene first.
    /// </summary>
    static GameObject Make(string name, string tag, float x, float y, float z = 0f)
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    public static void BuildBubble()
    {
        var bubble = Make("Bubble", "Player", 0f, 0f);
        bubble.AddComponent<SpriteRenderer>();
        var body = bubble.AddComponent<Rigidbody2D>();
        bubble.AddComponent<BoxCollider2D>();
        var bubbleScript = bubble.AddComponent<BubbleScript>();
        // Wired by hand as the editor would; Jump and PlayBubble read and reset the bubble's
        // velocity through this field.
        bubbleScript.myrigidbody = body;
        bubbleScript.minXPosition = -8f;

        // The platform the bubble starts on
        var ground = Make("Ground", "Path", 0f, -1f);
        ground.AddComponent<SpriteRenderer>();
        ground.AddComponent<BoxCollider2D>();
        ground.AddComponent<PathMovement>();

        // The spawners sit at x 10, five units above and below the bubble's start, and each gets
        // its prefab.
        Make("TopPathSpawner", "Untagged", 10f, 5f).AddComponent<TopPathSpawnerScript>().path = topPath;
        Make("BottomPathSpawner", "Untagged", 10f, -5f).AddComponent<BottomPathSpawnerScript>().path = bottomPath;

        // It starts inactive, so FindObjectsOfType skips it until the end trigger shows it.
        var gameOverScreen = new GameObject("GameOverScreen");
        gameOverScreen.SetActive(false);
        // This sits at x -10, beyond the bubble's minimum x of -8.
        var endTrigger = Make("EndTrigger", "Untagged", -10f, 0f);
        endTrigger.AddComponent<BoxCollider2D>().isTrigger = true;
        endTrigger.AddComponent<EndTriggerScript>().gameOverScreen = gameOverScreen;
    }

    public static void BuildPickups()
    {
        var player = Make("Player", "Player", 0f, 0.5f);
        player.AddComponent<Rigidbody>();
        var controller = player.AddComponent<PlayerController>();
        controller.speed = 10f;
        controller.countText = new GameObject("CountText").AddComponent<Text>();
        controller.winText = new GameObject("WinText").AddComponent<Text>();

        // Twelve pick-ups on a ring around the player
        for (int i = 0; i < 12; i++)
        {
            // Step i is i × 30° in radians; for example, i = 3 gives π/2, which puts that pick-up
            // at x 0, z 4, so all twelve lie 4 units out at height 0.5.
            float angle = i * MathF.PI / 6f;
            var pickUp = Make("PickUp", "Pick Up", 4f * MathF.Cos(angle), 0.5f, 4f * MathF.Sin(angle));
            pickUp.AddComponent<Collider>();
            pickUp.AddComponent<Rotator>();
        }
    }

    /// <summary>
    /// Returns the first T on an active object of the loaded scene and throws
    /// IndexOutOfRangeException when there is none, for example once the ground has scrolled away.
    /// </summary>
    public static T Find<T>() where T : Component => Object.FindObjectsOfType<T>()[0];

    /// <summary>
    /// Prefabs belong to no scene, so only spawned copies are listed.
    /// </summary>
    public static MonoBehaviour[] Paths() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b is TopPath or BottomPath).ToArray();

    /// <summary>
    /// One frame with a key held down, then one with it let go.
    /// </summary>
    public static void Press(KeyCode key)
    {
        // SetKey marks a key down only if it was not already held, so a key still held from before
        // gives no fresh press here.
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    /// <summary>
    /// A fresh press of space; gives the velocity up, then sets it back to zero as gravity would.
    /// </summary>
    public static float Jump(BubbleScript bubble)
    {
        Press(KeyCode.Space);
        float up = bubble.myrigidbody.velocity.y;
        // Zeroing the velocity makes the next Jump measure only what its own press sets.
        bubble.myrigidbody.velocity = new Vector2(0f, 0f);
        return up;
    }

    /// <summary>
    /// The bubble lands on an object and leaves it again.
    /// </summary>
    public static void Land(BubbleScript bubble, GameObject on)
    {
        // Nothing reports collisions by itself, so enter and exit are sent as messages to every
        // script on the bubble.
        bubble.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(on));
        bubble.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(on));
    }

    public static void Main()
    {
        Random.InitState(3); // So that a run repeats
        PlayBubble();
        PlayPickups();
    }

    static void PrintPaths()
    {
        foreach (var path in Paths())
        {
            Console.WriteLine($"{path.gameObject.name} at {path.transform.position}: {path.GetComponent<SpriteRenderer>().color}, {path.gameObject.tag}");
        }
    }

    static void PlayBubble()
    {
        Load("Bubble");
        Frames(2); // The spawners' paths, made in the first frame, start in the second
        PrintPaths();

        var bubble = Find<BubbleScript>();
        var ground = Find<PathMovement>().gameObject;
        // The bubble is on the ground from here until the exit message.
        bubble.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(ground));
        Input.SetKey(KeyCode.Space, true);
        for (int i = 0; i < 3; i++)
        {
            // Resetting the velocity before each frame makes the printed y show what that frame
            // set, rather than a sum.
            bubble.myrigidbody.velocity = new Vector2(0f, 0f);
            Frames(1);
            Console.WriteLine($"On Ground, space held: velocity y {bubble.myrigidbody.velocity.y}");
        }
        Input.SetKey(KeyCode.Space, false);
        Frames(1); // Let go for a frame, so the next press is a fresh one
        // The space key is already up when the bubble leaves the ground, so the presses below
        // start on the air count.
        bubble.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(ground));
        for (int i = 1; i <= 3; i++)
        {
            Console.WriteLine($"In the air, press {i}: velocity y {Jump(bubble)}");
        }
        foreach (var tag in new[] { "Obstacle", "Path" })
        {
            // This lists only paths spawned so far, and First throws if no path with that tag
            // exists yet.
            var path = Paths().First(p => p.gameObject.CompareTag(tag)).gameObject;
            Land(bubble, path);
            Console.WriteLine($"Landed on {path.name} ({tag}), then a press in the air: velocity y {Jump(bubble)}");
        }

        for (int i = 0; i < 2; i++)
        {
            Press(KeyCode.C);
            Console.WriteLine($"C: bubble colour {bubble.GetComponent<SpriteRenderer>().color}");
        }
        // -9 is left of the bubble's minimum x of -8, so the frame that follows shows whether it
        // is pushed back.
        bubble.transform.position = new Vector3(-9f, 0f, 0f);
        Frames(1);
        Console.WriteLine($"Pushed to x -9: bubble at {bubble.transform.position}");

        // 250 frames × 0.02 s = 5 s of scrolling.
        Frames(250);
        Console.WriteLine($"5 s later: Ground gone {Object.FindObjectsOfType<PathMovement>().Length == 0}, paths:");
        PrintPaths();

        var endTrigger = Find<EndTriggerScript>();
        // The bubble's own collider is passed, as a real trigger hit would be.
        endTrigger.gameObject.SendMessage("OnTriggerEnter2D", bubble.GetComponent<Collider2D>());
        // With timeScale at 0 these frames run with deltaTime 0, so the printed paths show whether
        // anything still moves.
        Frames(10);
        Console.WriteLine($"Bubble in EndTrigger: game over screen shown {endTrigger.gameOverScreen.activeSelf}, timeScale {Time.timeScale}, paths 10 frames later:");
        PrintPaths();

        endTrigger.RestartGame();
        // After the reload, the variable bubble refers to the old scene's object, so the
        // comparison checks that a new one was built.
        Console.WriteLine($"RestartGame: timeScale {Time.timeScale}, scene {SceneManager.GetActiveScene().name} anew, fresh bubble {Find<BubbleScript>() != bubble}, paths {Paths().Length}");
    }

    static void PlayPickups()
    {
        Load("Pickups");
        var player = Find<PlayerController>();
        var pickUps = Object.FindObjectsOfType<Rotator>();
        // Axes keep their values until set again, so both stay set for all 50 frames.
        Input.SetAxis("Horizontal", 1f);
        Input.SetAxis("Vertical", 0.5f);
        Frames(50);
        Console.WriteLine($"Horizontal 1, Vertical 0.5 for 1 s: velocity {player.GetComponent<Rigidbody>().velocity}");
        Console.WriteLine($"A pick-up after 1 s: eulerAngles {pickUps[0].transform.eulerAngles}");

        foreach (var pickUp in pickUps)
        {
            // Each pick-up's collider is sent to the player as a trigger entry; the count and win
            // texts are printed after each one.
            player.gameObject.SendMessage("OnTriggerEnter", pickUp.GetComponent<Collider>());
            Console.WriteLine($"Touched a pick-up: active {pickUp.gameObject.activeSelf}, \"{player.countText.text}\", \"{player.winText.text}\"");
        }
    }
}
