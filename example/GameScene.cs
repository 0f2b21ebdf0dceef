using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds in code the scene that Unity would load for the game's scripts. Every object is made
/// inactive, its fields are set, and then all are activated, so that each Awake sees them.
/// </summary>
public class GameScene
{
    public readonly GameManager game;
    public readonly AudioManager audio;
    public readonly Cannon cannon;
    public readonly CannonPool bigPool;
    public readonly AdManager ads;
    public readonly StatusIndicator health;
    public readonly AudioSet audioSet;
    readonly List<GameObject> made = new List<GameObject>();

    public GameScene()
    {
        game = Make<GameManager>("GameManager");
        game.scoreText = Make<Text>("ScoreText");
        game.gameObject.AddComponent<ScoreM>();
        GameManager.data.bigShipCannonColor = new Color(1f, 0.5f, 0f, 1f);

        audio = Make<AudioManager>("AudioManager");
        audio.sounds = new[] { Entry("Hit", false), Entry("Blow", false) };
        audio.music = new[] { Entry("Intro", true) };
        audio.musicSlider = Make<Slider>("MusicSlider");
        audio.soundSlider = Make<Slider>("SoundSlider");

        GameObject bullet = Engine.Prefab(new GameObject("Bullet"));
        bullet.AddComponent<Bullet>().explodePrefab = Engine.Prefab(new GameObject("Explosion"));
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<TrailRenderer>();

        // Made before the cannon, so that each frame the cannon copies the angle the compass has just reached.
        CompasRotator compass = Make<CompasRotator>("Compass");
        cannon = Make<Cannon>("Cannon");
        cannon.bulletPrefab = bullet;
        cannon.poolSize = 5;
        cannon.compasRot = compass;
        cannon.arrowhead = Make<Transform>("Arrowhead");
        cannon.muzzlePrefab = Engine.Prefab(new GameObject("MuzzleFlash")).transform;
        cannon.greenBrnImg = Make<Image>("ReloadBar");
        cannon.shootBtn = Make<Button>("ShootButton");
        Make<Text>("ShootText").transform.SetParent(cannon.shootBtn.transform);
        cannon.redStarText = Make<Text>("RedStarText");
        cannon.blueSign = Make<Transform>("BlueSign").gameObject;
        cannon.redSign = Make<Transform>("RedSign").gameObject;
        cannon.blueImgSign = Make<Transform>("BlueBar");
        cannon.panimation = Make<Animator>("PowerUp").gameObject;
        cannon.actualShipPos = Make<Transform>("Ship");
        cannon.pressedAudio = Make<AudioSource>("PressedAudio");
        cannon.pressedAudio.clip = Clip();

        bigPool = Make<CannonPool>("CannonPool");
        bigPool.bigCannonPrefab = Engine.Prefab(new GameObject("BigCannon"));
        bigPool.bigCannonPrefab.AddComponent<TrailRenderer>();
        bigPool.poolSize = 3;

        ads = Make<AdManager>("AdManager");
        ads.videoConfrmPanel = Make<Transform>("VideoPanel");
        ads.afterVideoTxt = Make<Text>("AfterVideoText");
        ads.pausePanel = Make<Transform>("PausePanel");
        ads.pausePanelTradeTxt = Make<Text>("PauseScoreText");

        health = Make<StatusIndicator>("StatusIndicator");
        health.healthBarRect = Make<RectTransform>("HealthBar");
        audioSet = Make<AudioSet>("AudioSet");
        audioSet.adsrce = Make<AudioSource>("AudioSetSource");

        made.ForEach(go => go.SetActive(true));
        // Unity runs a first frame before the player can touch anything.
        Engine.Frame();
    }

    T Make<T>(string name) where T : Component, new()
    {
        var go = new GameObject(name);
        go.SetActive(false);
        made.Add(go);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // A blank clip of half a second: the game ships no sound files here.
    static AudioClip Clip() => AudioClip.Create("blank", 22050, 1, 44100, false);

    static Sound Entry(string name, bool loop) =>
        new Sound { audioName = name, audioClip = Clip(), volume = 1f, loop = loop };

    /// <summary>The projectile meets a collider tagged so, as physics would tell it.</summary>
    public void Hit(GameObject projectile, string tag)
    {
        var other = new GameObject(tag) { tag = tag };
        projectile.SendMessage("OnTriggerEnter2D", other.AddComponent<Collider2D>());
        Object.Destroy(other);
    }

    /// <summary>How many projectiles the cannon's pool or CannonPool holds.</summary>
    public static int Pooled(MonoBehaviour pool) =>
        ((ICollection)pool.GetType().GetField("cannonList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pool)).Count;

    public static int Explosions() =>
        Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == "Explosion(Clone)");
}
