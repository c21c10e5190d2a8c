// The start: does the engine's part for the game's scripts. It builds the objects that a scene would
// hold and sets their serialized fields, sends Awake and Start, plays frames (FixedUpdate, physics,
// Update) and prints what happens.
using System;
using System.Linq;
using System.Reflection;
using TalroDor.BallX;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        var field = Scene.BuildPlayfield();
        Console.WriteLine("Screen rect: " + CameraTools.GetScreenRect());

        bool landed = false;
        field.Ball.HitFloor += ball =>
        {
            landed = true;
            Console.WriteLine("Ball landed at " + ball.transform.position);
        };
        field.ExtraBall.OnCollision += pickup => Console.WriteLine("Extra-ball pickup taken at " + pickup.transform.position);
        field.Coin.OnCollision += coin => Console.WriteLine("Coin taken at " + coin.transform.position);
        InputManager.OnSwipeEnded += direction => Console.WriteLine("Swipe ended: " + direction);

        Scene.Swipe(field.Ball, new Vector3(540, 900), new Vector3(490, 700));
        Console.WriteLine($"Ball launched towards {field.Ball.Direction} at speed {field.Ball.Speed}");

        var hits = field.Bricks.Select(brick => brick.Hits).ToArray();
        bool extraBallFallen = false;
        for (int frame = 0; frame < 3000 && !(landed && extraBallFallen); frame++)
        {
            Scene.Frame();
            for (int i = 0; i < field.Bricks.Length; i++)
            {
                var brick = field.Bricks[i];
                if (brick.Hits != hits[i])
                {
                    hits[i] = brick.Hits;
                    Console.WriteLine($"{brick.name} hit, {brick.Hits} hits left");
                    if (!brick.gameObject.activeSelf)
                    {
                        var explosion = Object.FindObjectsOfType<GameObject>().First(go => go.name.StartsWith(Constants.BOX_EXPLOSION));
                        Console.WriteLine($"{brick.name} destroyed; {explosion.name} at {explosion.transform.position}");
                    }
                }
            }
            if (!extraBallFallen && !field.ExtraBall.gameObject.activeSelf)
            {
                extraBallFallen = true;
                Console.WriteLine($"Extra-ball pickup, {field.ExtraBall.GetComponent<SpriteRenderer>().color}, fell to {field.ExtraBall.transform.position} and the floor destroyed it");
            }
        }
    }
}

/// <summary>
/// What the engine does for a scene: builds its objects, sets their serialized fields, sends its
/// messages and plays its frames.
/// </summary>
public static class Scene
{
    public class Playfield
    {
        public Ball Ball;
        public Cell[] Bricks;
        public AddBall ExtraBall;
        public AddCoin Coin;
    }

    /// <summary>
    /// An object at a position; with a size, it gets a box collider of that size.
    /// </summary>
    public static GameObject Create(string name, string tag, float x, float y, float width = 0, float height = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y);
        if (width > 0)
        {
            go.transform.localScale = new Vector3(width, height, 1);
            go.AddComponent<Collider2D>();
        }
        return go;
    }

    /// <summary>
    /// Sets a serialized field, private ones included, as the engine does when it loads a scene.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Sends a message to every active object of the scene.
    /// </summary>
    public static void Send(string message, object value = null)
    {
        foreach (var go in Object.FindObjectsOfType<GameObject>())
        {
            go.SendMessage(message, value);
        }
    }

    /// <summary>
    /// One frame: the pointer as the device reports it, FixedUpdate, physics, then Update.
    /// </summary>
    public static void Frame(Vector3? pressedAt = null)
    {
        Input.SetMouseButton(pressedAt.HasValue);
        Input.mousePosition = pressedAt ?? Input.mousePosition;
        Send("FixedUpdate");
        Physics2D.Simulate(Time.deltaTime);
        Send("Update");
    }

    /// <summary>
    /// A swipe between two screen points that aims the ball: the swipe's end direction, normalised,
    /// launches it at speed 10, and the game is no longer stopped.
    /// </summary>
    public static void Swipe(Ball ball, Vector3 from, Vector3 to)
    {
        Action<Vector3> aim = direction =>
        {
            ball.Direction = direction.normalized;
            ball.Speed = 10;
            Constants.Stopped = false;
        };
        InputManager.OnSwipeEnded += aim;
        Frame(from);
        Frame(from + (to - from) * 0.5f);
        Frame(to);
        Frame();
        InputManager.OnSwipeEnded -= aim;
    }

    /// <summary>
    /// The game scene: camera, pool, walls, floor, two bricks, both pickups, the ball and the input.
    /// </summary>
    public static Playfield BuildPlayfield()
    {
        var camera = Create("Main Camera", "MainCamera", 0, 0);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;

        var pool = Create("Pool", "Untagged", 0, 0).AddComponent<ObjectPoolerScript>();
        pool.prefabObjects = new[] { new GameObject(Constants.BOX_EXPLOSION), new GameObject(Constants.COIN_EXPLOSION) };
        pool.pooledAmount = 3;
        foreach (var prefab in pool.prefabObjects)
        {
            prefab.SetActive(false);
        }

        Create("Left wall", "Untagged", -2.9f, 0, 0.2f, 10);
        Create("Right wall", "Untagged", 2.9f, 0, 0.2f, 10);
        Create("Top", "Untagged", 0, 5.1f, 6, 0.2f);
        Create("Floor", Constants.FLOOR_TAG, 0, -5.2f, 6, 0.4f);

        var field = new Playfield();
        var strong = Create("Brick 3", Constants.HITABLE_TAG, 1.45f, 1.5f, 0.8f, 0.4f).AddComponent<Cell>();
        strong.Hits = 3;
        var weak = Create("Brick 1", Constants.HITABLE_TAG, 1.9f, -0.7f, 0.8f, 0.4f).AddComponent<Cell>();
        weak.Hits = 1;
        field.Bricks = new[] { strong, weak };

        var extraBall = Create("AddBall", Constants.PICKABLE_TAG, 0.875f, -1f, 0.3f, 0.3f);
        extraBall.AddComponent<SpriteRenderer>();
        extraBall.AddComponent<Rigidbody2D>().gravityScale = 0;
        var border = new GameObject("Border");
        border.transform.SetParent(extraBall.transform);
        border.transform.localScale = new Vector3(0.4f, 0.4f, 1);
        field.ExtraBall = extraBall.AddComponent<AddBall>();
        Set(field.ExtraBall, "border", border.transform);

        field.Coin = Create("AddCoin", Constants.PICKABLE_TAG, 0.4f, -2.9f, 0.3f, 0.3f).AddComponent<AddCoin>();

        var ball = Create("Ball", Constants.BALL_TAG, 0, -4.5f, 0.2f, 0.2f);
        ball.layer = 8;
        field.Ball = ball.AddComponent<Ball>();
        Set(field.Ball, "source", ball.AddComponent<AudioSource>());
        Set(field.Ball, "hitBrick", new AudioClip { name = "hit_brick" });
        Set(field.Ball, "hitPickable", new AudioClip { name = "hit_pickable" });

        Create("Input", "Untagged", 0, 0).AddComponent<InputManager>();

        Send("Awake");
        Send("Start");
        return field;
    }
}
