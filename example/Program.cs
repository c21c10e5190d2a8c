// The start: does the engine's part for the game's scripts. It builds the objects that a scene would
// hold and sets their serialized fields, sends Awake and Start, plays frames (FixedUpdate, physics,
// Update) and prints what happens.
using System;
using System.Linq;
using System.Reflection;
using TalroDor.BallX;
using UnityEngine;
using UnityEngine.UI;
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
            Constants.Stopped = true;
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

        Console.WriteLine($"\nMenu at a screen height of {Screen.height} px");
        var menu = Scene.BuildMenu();
        Console.WriteLine("Banner loaded: " + Constant.LOADED_AD);
        menu.Ads.RewardedCallback = () => Console.WriteLine("Reward paid");
        menu.Ads.RequestRewardBasedVideo();
        Console.WriteLine("Has reward: " + menu.Ads.HasReward());
        menu.Ads.ShowRewardedVideo();
        menu.Ads.RequestAdStatic();
        menu.Ads.ShowAdStatic();

        menu.Message.ShowPopup("Welcome back!");
        Console.WriteLine($"Message pop-up shown: {menu.Message.gameObject.activeSelf}, \"{menu.Message.Message.text}\"");
        menu.Message.CloseButton_Click();
        Console.WriteLine("Message pop-up shown: " + menu.Message.gameObject.activeSelf);

        menu.Rate.Show();
        Console.WriteLine("Rate pop-up shown: " + menu.Rate.gameObject.activeSelf);
        menu.Rate.Rate_Click();
        Scene.LeaveAndComeBack();
        Console.WriteLine($"Rated: {SettingController.RATED}; rate pop-up shown: {menu.Rate.gameObject.activeSelf}; coins {menu.Coins.text}");

        for (int offer = 0; offer < 2; offer++)
        {
            menu.MoreApp.StartCoroutine(menu.MoreApp.Show());
            var stars = menu.MoreApp.Stars.Select(star => star.sprite == null ? "empty" : star.sprite.name);
            var logo = (Texture2D)menu.MoreApp.Logo.texture;
            Console.WriteLine($"More-app pop-up shown: {menu.MoreApp.gameObject.activeSelf}: {menu.MoreApp.Title.text}, "
                + $"{string.Join(", ", stars)} {menu.MoreApp.RateNumber.text}, logo of {logo.bytes.Length} bytes");
            if (offer == 0)
            {
                menu.MoreApp.Download_Click();
                Scene.LeaveAndComeBack();
                Console.WriteLine($"More-app pop-up shown: {menu.MoreApp.gameObject.activeSelf}; coins {menu.Coins.text}");
            }
        }
        menu.MoreApp.Cancel_Click();

        var shop = Scene.BuildShop(menu);
        PrintShop(shop);
        foreach (var tile in new[] { "1", "3" })
        {
            Console.WriteLine($"Buy ball {tile}");
            shop.BuyItem(shop.IAPItems.First(item => item.name == tile).GetComponent<Button>());
            PrintShop(shop);
        }

        Object.Destroy(menu.Ads.gameObject);
    }

    static void PrintShop(IapStore shop)
    {
        Console.WriteLine($"Coins {Utils.GetCoins()}, shown as {shop.CoinText.text}; balls owned: {string.Join(", ", Utils.ListBall())}");
        foreach (var item in shop.IAPItems)
        {
            bool owned = !item.transform.FindChild("item_lock").gameObject.activeSelf;
            bool open = item.GetComponent<Button>().interactable;
            Console.WriteLine($"  ball {item.name}, {item.PriceText.text} coins: {(owned ? "owned" : open ? "can be bought" : "locked")}");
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
    /// Destroys every object of the scene, as loading another scene does.
    /// </summary>
    public static void Clear()
    {
        foreach (var go in Object.FindObjectsOfType<GameObject>(true))
        {
            Object.Destroy(go);
        }
    }

    /// <summary>
    /// The OS pausing the game when it opens a URL, and resuming it when the player comes back.
    /// </summary>
    public static void LeaveAndComeBack()
    {
        Send("OnApplicationPause", true);
        Send("OnApplicationPause", false);
    }

    /// <summary>
    /// The game scene: camera, pool, walls, floor, two bricks, both pickups, the ball and the input.
    /// </summary>
    public static Playfield BuildPlayfield()
    {
        Clear();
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

    public class Menu
    {
        public AdmobManager Ads;
        public Popup Message;
        public RateApp Rate;
        public MoreApp MoreApp;
        public Text Coins;
    }

    static string moreAppServer;

    static T UI<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static T PopUp<T>(string name) where T : MonoBehaviour, new()
    {
        var go = new GameObject(name);
        go.AddComponent<Animator>();
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static T BonusPopUp<T>(string name, Text coins) where T : MonoBehaviour, new()
    {
        var popUp = PopUp<T>(name);
        Set(popUp, "_audioSource", popUp.gameObject.AddComponent<AudioSource>());
        Set(popUp, "_bonusClip", new AudioClip { name = "bonus" });
        Set(popUp, "CoinNumberText", coins);
        return popUp;
    }

    /// <summary>
    /// The menu scene: the ads, the coin count and the hidden message, rate and more-app pop-ups.
    /// The more-app server starts once, and the settings point at it before MoreApp is created.
    /// </summary>
    public static Menu BuildMenu()
    {
        Clear();
        if (moreAppServer == null)
        {
            moreAppServer = MoreAppServer.Start();
            Constant.MY_DOMAIN = moreAppServer;
            Constant.API_MORE_APP = moreAppServer + "more_app/v2";
        }

        var menu = new Menu { Coins = UI<Text>("Coins"), Ads = UI<AdmobManager>("Ads") };
        menu.Message = PopUp<Popup>("Message pop-up");
        menu.Message.Message = UI<Text>("Message");
        menu.Rate = BonusPopUp<RateApp>("Rate pop-up", menu.Coins);
        menu.MoreApp = BonusPopUp<MoreApp>("More-app pop-up", menu.Coins);
        menu.MoreApp.Logo = UI<RawImage>("Logo");
        menu.MoreApp.Title = UI<Text>("Title");
        menu.MoreApp.RateNumber = UI<Text>("Rate number");
        menu.MoreApp.Stars = Enumerable.Range(1, 5).Select(star => UI<Image>("Star " + star)).ToArray();
        menu.MoreApp.StarSprites = new[] { new Sprite { name = "full star" }, new Sprite { name = "half star" } };

        Send("Awake");
        Send("Start");
        return menu;
    }

    /// <summary>
    /// The shop panel, opened on the menu: a tile for each of the first three balls, a Button named
    /// by the ball's index and not yet interactable, with its price and its children.
    /// </summary>
    public static IapStore BuildShop(Menu menu)
    {
        var store = new GameObject("Shop").AddComponent<IapStore>();
        store.CoinText = menu.Coins;
        store.IAPItems = store.IAPs.Take(3).Select(iap =>
        {
            var tile = new GameObject(iap.Index.ToString());
            tile.AddComponent<Button>().interactable = false;
            foreach (var part in new[] { "item_bg", "item_lock", "item_lock_icon" })
            {
                new GameObject(part).transform.SetParent(tile.transform);
            }
            tile.transform.FindChild("item_bg").gameObject.AddComponent<Image>();
            var item = tile.AddComponent<IAPItem>();
            item.PriceText = UI<Text>("Price");
            return item;
        }).ToArray();
        store.gameObject.SendMessage("Awake");
        return store;
    }
}
