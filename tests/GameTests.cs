/*
 * Checks the game's scripts in a scene built by GameScene, calling their public methods as the
 * buttons would and stepping frames with Engine.Frame. xUnit makes a new instance for each test,
 * and its constructor destroys the last scene's objects and wipes the saved settings, so pools and
 * singletons start over. Collisions are delivered through GameScene.Hit, and pool contents are
 * counted through GameScene.Pooled.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The scripts keep static instances, so the tests run one at a time, each in a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    GameScene scene;

    /// <summary>
    /// A destroyed object compares equal to null, so after Engine.Clear this scene's GameManager
    /// becomes inst again in its Awake.
    /// </summary>
    public GameTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        scene = new GameScene();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>
    /// Fails unless exactly one active Bullet exists, and returns its object.
    /// </summary>
    static GameObject InFlight() => Assert.Single(Object.FindObjectsOfType<Bullet>()).gameObject;

    [Fact]
    public void AudioManagerMakesASourceForEachEntryAtTheSavedLevelsAndPlaysByName()
    {
        // The constructor has already built a scene; it is cleared and rebuilt after saving a
        // music level, so the new scripts read 0.3.
        Engine.Clear();
        PlayerPrefs.SetFloat("Music", 0.3f);
        scene = new GameScene();
        AudioManager audio = scene.audio;
        Sound hit = audio.sounds[0], intro = audio.music[0];

        Assert.Same(hit.audioClip, hit.source.clip);
        Assert.True(intro.source.loop && intro.source.isPlaying);
        // Nothing is saved for sounds, so their source and slider start at 0.5.
        Assert.Equal((0.5f, 0.5f), (hit.source.volume, audio.soundSlider.value));
        Assert.Equal((0.3f, 0.3f), (intro.source.volume, audio.musicSlider.value));

        audio.PlaySound("Hit");
        audio.StopMusic("Intro");
        Assert.Equal((true, false), (hit.source.isPlaying, intro.source.isPlaying));
        audio.StopSound("Hit");
        audio.PlayMusic("Intro");
        Assert.Equal((false, true), (hit.source.isPlaying, intro.source.isPlaying));
        audio.PlaySound("Blow");
        audio.StopAllAudio();
        Assert.DoesNotContain(audio.sounds.Concat(audio.music), s => s.source.isPlaying);

        // The scene loaded again brings a copy, which goes while the first one stays.
        var copy = new GameObject("AudioManager");
        // Made inactive so that its fields are set before Awake runs, as GameScene does.
        copy.SetActive(false);
        AudioManager second = copy.AddComponent<AudioManager>();
        second.sounds = second.music = new[] { new Sound { audioName = "Intro" } };
        copy.SetActive(true);
        Frames(1);
        Assert.Same(audio, AudioManager.audioInstance);
        // Assert.Null would fail here: the reference is not null, but a destroyed object compares
        // equal to null through the == operator.
        Assert.True(second == null);
    }

    [Fact]
    public void VolumeSettingsAreSavedKeptAndPutBack()
    {
        AudioManager audio = scene.audio;
        Sound hit = audio.sounds[0], intro = audio.music[0];

        audio.SetMusic(0.2f);
        audio.SetSound(0.8f);
        // A volume changed on the source directly is back at 0.2 after one frame.
        intro.source.volume = 1f;
        Frames(1);
        Assert.Equal(0.2f, intro.source.volume);
        Assert.Equal(0.8f, hit.source.volume);

        // PlayAllAudio restores the sound level even after the source was muted by hand.
        hit.source.volume = 0f;
        audio.PlayAllAudio();
        Assert.Equal(0.8f, hit.source.volume);

        // There is no DeleteAll here, so the rebuilt scene's AudioSet reads the 0.2 saved by
        // SetMusic, not the 0.8.
        Engine.Clear();
        scene = new GameScene();
        Assert.Equal(0.2f, scene.audioSet.adsrce.volume);
    }

    [Fact]
    public void AudioSetStartsAtHalfWhenNothingIsSaved()
    {
        // With no saved settings the volume is 0.5.
        Assert.Equal(0.5f, scene.audioSet.adsrce.volume);
    }

    [Fact]
    public void PlaySoundFollowsTheLevelLastSet()
    {
        AudioSource hit = scene.audio.sounds[0].source;

        scene.audio.SetSound(0.2f);
        scene.audio.PlaySound("Hit");
        Assert.False(hit.isPlaying);

        scene.audio.SetSound(0.8f);
        scene.audio.PlaySound("Hit");
        Assert.True(hit.isPlaying);
    }

    [Fact]
    public void HeldButtonsTurnCompassAndCannonTogether()
    {
        Cannon cannon = scene.cannon;
        Transform compass = cannon.compasRot.transform;

        cannon.RightBtnPressed();
        Frames(30);
        float right = compass.localEulerAngles.z;
        Assert.InRange(right, 300f, 306f);
        // Equal and not merely close, because each frame the cannon copies the compass's angle.
        Assert.Equal(right, cannon.transform.localEulerAngles.z);
        Assert.True(cannon.pressedAudio.isPlaying);

        cannon.RightBtnReleased();
        Frames(10);
        Assert.Equal(right, compass.localEulerAngles.z);
        Assert.False(cannon.pressedAudio.isPlaying);

        cannon.LefttBtnPressed();
        Frames(30);
        Assert.InRange(compass.localEulerAngles.z, 55f, 60f);
        Assert.Equal(compass.localEulerAngles.z, cannon.transform.localEulerAngles.z);
    }

    [Fact]
    public void AShotFliesFromThePoolAndTheReloadBarRefills()
    {
        Cannon cannon = scene.cannon;

        cannon.ShootBtn();
        GameObject ball = InFlight();
        Assert.Equal(cannon.poolSize - 1, GameScene.Pooled(cannon));
        Assert.Equal(-1f, ball.transform.position.z);
        Assert.Equal(1, cannon.arrowhead.childCount);
        // sounds[0] is Hit, so firing plays it; the shot also sets the game's timeStarted.
        Assert.True(scene.audio.sounds[0].source.isPlaying);
        Assert.True(scene.game.timeStarted);

        Frames(1);
        Assert.True(ball.transform.position.x > 0);
        Assert.Equal(0f, cannon.greenBrnImg.fillAmount);
        Assert.False(cannon.shootBtn.interactable);
        Assert.Equal("Loading..", cannon.shootBtn.GetComponentInChildren<Text>().text);

        // The muzzle flash is gone within 14 frames of the shot, and the button is usable again
        // within 104.
        Frames(13);
        Assert.Equal(0, cannon.arrowhead.childCount);
        Frames(90);
        Assert.True(cannon.shootBtn.interactable);
        Assert.Equal("Shoot", cannon.shootBtn.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void RedStarShotsKeepTheReloadBarAndNormalShotsEmptyIt()
    {
        Cannon cannon = scene.cannon;
        // One red star, shown in redStarText after a frame.
        cannon.cannonStarhitcount = 1;
        Frames(1);
        Assert.Equal("1", cannon.redStarText.text);
        Assert.True(cannon.redSign.activeSelf);

        cannon.ShootBtn();
        Frames(1);
        // A red-star shot uses speed 5000, uses up the star and leaves the reload bar full; the
        // next, normal shot goes at 1500 and empties the bar.
        Assert.Equal(5000, cannon.bulletSpeed);
        Assert.Equal(1f, cannon.greenBrnImg.fillAmount);
        Assert.Equal("0", cannon.redStarText.text);
        Assert.False(cannon.redSign.activeSelf);

        cannon.ShootBtn();
        Frames(1);
        Assert.Equal(1500, cannon.bulletSpeed);
        Assert.Equal(0f, cannon.greenBrnImg.fillAmount);
    }

    [Fact]
    public void AnEmptyCannonPoolGrowsByOne()
    {
        Cannon cannon = scene.cannon;
        // i runs from 0 to poolSize, so six shots come from a pool of five: the sixth finds the
        // pool empty and a new projectile is made.
        for (int i = 0; i <= cannon.poolSize; i++) cannon.ShootBtn();

        Assert.Equal(cannon.poolSize + 1, Object.FindObjectsOfType<Bullet>().Length);
        Assert.Equal(0, GameScene.Pooled(cannon));
    }

    [Fact]
    public void NothingShootsAimsOrBlowsOnceTheGameIsOver()
    {
        Cannon cannon = scene.cannon;
        cannon.ShootBtn();
        GameObject ball = InFlight();
        scene.game.isGameOver = true;
        scene.audio.StopAllAudio();

        // sounds[1] is Blow; after game over a hit no longer plays it.
        scene.Hit(ball, "ecannon");
        Assert.False(scene.audio.sounds[1].source.isPlaying);
        cannon.ShootBtn();
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        cannon.RightBtnPressed();
        Frames(10);
        Assert.Equal(0f, cannon.compasRot.transform.localEulerAngles.z);
        Assert.False(cannon.pressedAudio.isPlaying);
    }

    [Fact]
    public void BlueAnimShowsItsSignUntilItsTimeRunsOut()
    {
        Cannon cannon = scene.cannon;
        Animator animator = cannon.panimation.GetComponent<Animator>();

        cannon.BlueAnim();
        Frames(1);
        Assert.True(animator.GetBool("GotBlue"));
        Assert.True(cannon.blueSign.activeSelf);
        // After one frame the bar shows (200 - 1/60) / 200 of its width. The sign lasts 200
        // seconds, 12000 frames: it is still shown after 11991 frames and gone after 12011.
        Assert.Equal((200f - Time.deltaTime) / 200, cannon.blueImgSign.localScale.x);

        Frames(11990);
        Assert.True(cannon.blueSign.activeSelf);
        Frames(20);
        Assert.False(animator.GetBool("GotBlue"));
        Assert.False(cannon.blueSign.activeSelf);
    }

    [Fact]
    public void AProjectileIsTintedAndComesBackOnHitsAndOutOfThePlayArea()
    {
        Cannon cannon = scene.cannon;
        cannon.ShootBtn();
        GameObject ball = InFlight();
        Frames(1);
        // The tint is the colour GameScene stored in GameManager.data.
        Assert.Equal(GameManager.data.bigShipCannonColor, ball.GetComponent<SpriteRenderer>().color);

        scene.Hit(ball, "enemy");
        Assert.False(ball.activeSelf);
        // The hit ball is back in the pool, Blow plays, and one explosion clone exists; the clone
        // is gone within 80 frames.
        Assert.Equal(cannon.poolSize, GameScene.Pooled(cannon));
        Assert.True(scene.audio.sounds[1].source.isPlaying);
        Assert.Equal(1, GameScene.Explosions());
        Frames(80);
        Assert.Equal(0, GameScene.Explosions());

        cannon.ShootBtn();
        // A ball that hits nothing falls under gravity and, within 200 frames, is back in the pool
        // on its own.
        Frames(200);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Assert.Equal(cannon.poolSize, GameScene.Pooled(cannon));
    }

    [Fact]
    public void AProjectileWithChildrenIsOnlyDeactivated()
    {
        Cannon cannon = scene.cannon;
        cannon.ShootBtn();
        GameObject hitBall = InFlight();
        new GameObject("Stuck").transform.SetParent(hitBall.transform);
        scene.Hit(hitBall, "secannon");
        Assert.False(hitBall.activeSelf);
        // The hit projectile is deactivated, yet the count stays one below poolSize, because a
        // projectile with a child is not put back.
        Assert.Equal(cannon.poolSize - 1, GameScene.Pooled(cannon));

        cannon.ShootBtn();
        GameObject lostBall = InFlight();
        new GameObject("Stuck").transform.SetParent(lostBall.transform);
        Frames(200);
        Assert.False(lostBall.activeSelf);
        Assert.Equal(cannon.poolSize - 1, GameScene.Pooled(cannon));
    }

    [Fact]
    public void CannonPoolPlacesAndTakesBackItsProjectiles()
    {
        CannonPool pool = scene.bigPool;
        var ship = new Vector3(3, 4, 0);

        GameObject big = pool.GetCannonFromPool(ship, Quaternion.Euler(0, 0, 0));
        Assert.True(big.activeSelf);
        Assert.Equal(ship, big.transform.position);
        Assert.Equal(pool.poolSize - 1, GameScene.Pooled(pool));

        pool.ReturnObjToPool(big);
        Assert.False(big.activeSelf);
        // A returned projectile is parked, inactive, at (50, -25, 0).
        Assert.Equal(new Vector3(50, -25, 0), big.transform.position);
        Assert.Equal(pool.poolSize, GameScene.Pooled(pool));
    }

    [Fact]
    public void AnEmptyCannonPoolThrows()
    {
        CannonPool pool = scene.bigPool;
        // Taking poolSize projectiles without returning any empties this pool; unlike the cannon's
        // pool, it then throws rather than growing.
        for (int i = 0; i < pool.poolSize; i++) pool.GetCannonFromPool(default, default);

        Assert.Throws<ArgumentOutOfRangeException>(() => pool.GetCannonFromPool(default, default));
    }

    [Fact]
    public void AFinishedRewardedAdAddsFiftyToTheSavedScore()
    {
        AdManager ads = scene.ads;
        PlayerPrefs.SetInt("Score", 10);
        Advertisement.SetNextResult(ShowResult.Finished);

        ads.ShowRewardedAd();
        // The saved 10 plus the reward of 50 gives 60, shown in the score text and on the pause
        // panel.
        Assert.Equal(60, PlayerPrefs.GetInt("Score", 0));
        Assert.Equal(("60", "60"), (scene.game.scoreText.text, ads.pausePanelTradeTxt.text));
        Assert.Equal("Score updated!", ads.afterVideoTxt.text);
        Assert.True(ads.videoConfrmPanel.gameObject.activeSelf);

        ads.CloseVideoConfmPnl();
        Assert.False(ads.videoConfrmPanel.gameObject.activeSelf);

        // The pause panel has been active since the scene was built; ShowAd hides it.
        ads.ShowAd();
        Assert.False(ads.pausePanel.gameObject.activeSelf);
    }

    [Fact]
    public void ASkippedOrFailedRewardedAdOnlySetsTheMessage()
    {
        AdManager ads = scene.ads;
        PlayerPrefs.SetInt("Score", 10);

        Advertisement.SetNextResult(ShowResult.Skipped);
        ads.ShowRewardedAd();
        Assert.Equal("Update Failed! Ad did not played fully.", ads.afterVideoTxt.text);
        // The chosen result is cleared after each ad, so this second ad reports Failed and shows
        // the internet message.
        ads.ShowRewardedAd();
        Assert.Equal("Update Failed! Please check internet.", ads.afterVideoTxt.text);
        Assert.Equal(10, PlayerPrefs.GetInt("Score", 0));
        // The pause text is never set, so it stays null, and the saved score is untouched.
        Assert.Null(ads.pausePanelTradeTxt.text);
    }

    [Fact]
    public void SetHealthScalesTheBarsWidth()
    {
        scene.health.SetHealth(50, 100);
        // Only x changes: 50 of 100 gives 0.015, while y and z stay at 1.
        Assert.Equal(new Vector3(0.015f, 1, 1), scene.health.healthBarRect.localScale);
    }
}
