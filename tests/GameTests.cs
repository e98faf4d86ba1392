/*
 * Exercises the game through the example scenes, driving the engine stub by frame counts at 30
 * frames a second and reading state through Scenes' static fields and the ad and store stubs. The
 * constructor resets the static state that any test can change. Load sets the level, queues scene
 * 1 and runs one frame to build it; Play then closes the briefing, and KillAll lands a 100-damage
 * hit on every enemy of a stage. Timings are asserted as frame windows: not yet after one count,
 * done after a slightly larger one.
 */
using System;
using System.IO;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, through the scenes that example/ builds. The engine's state is static, so the tests
/// share one class and run one at a time.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // xUnit makes a new instance for each test, so this runs before every test: stored values,
        // the ad list and the market flag start fresh, and the scene builders are registered
        // again.
        PlayerPrefs.DeleteAll();
        ConsoliAds.Instance = new ConsoliAds();
        SoomlaStore.marketPays = false;
        Scenes.Register();
    }

    static TPSA_PlayerController Player
    {
        get { return Scenes.manager.player.parent.GetComponent<TPSA_PlayerController>(); }
    }

    static void Load(int level)
    {
        Preferences.Instance.Level = level;
        Application.LoadLevel(1);
        Engine.Run(1);
    }

    static void Play(int level)
    {
        Load(level);
        Scenes.manager.closeObjective();
    }

    static void KillAll(int stage)
    {
        // Stage numbers here start at 1, while targets is indexed from 0.
        for (int i = 0; i < Scenes.targets[stage - 1]; i++)
        {
            Scenes.Hit(i, 100, "Untagged");
        }
    }

    static float Distance(MonoBehaviour enemy)
    {
        return Vector3.Distance(enemy.transform.position, Scenes.manager.player.position);
    }

    [Fact]
    public void StageStartShowsItsTarget()
    {
        Play(2);
        Assert.Equal("9", Scenes.logic.maxen.text);
        Assert.Equal("0", Scenes.logic.kilene.text);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(ConsoliAds.Instance.bannerHidden);
        Assert.True(Scenes.manager.Levels[1].activeSelf);
        // Level 11 is past the ten stages, and the last stage is expected to show.
        Load(11);
        Assert.True(Scenes.manager.Levels[9].activeSelf);
    }

    [Fact]
    public void BriefingShowsAtTheSpawnAndFreezesTime()
    {
        Load(3);
        var spawn = Scenes.manager.playerSpown[2];
        var character = Scenes.manager.player.parent;
        // Checked to 3 decimals, since positions are floats.
        Assert.Equal(0, Vector3.Distance(spawn.position, character.position), 3);
        Assert.Equal(spawn.eulerAngles.y + 180, character.eulerAngles.y);
        Assert.True(Scenes.manager.storyBoard[2].activeSelf);
        // Time still runs 58 frames after the load but has stopped by 62, so the briefing freezes
        // time about two seconds in.
        Engine.Run(57);
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(4);
        Assert.Equal(0f, Time.timeScale);
        Scenes.manager.closeObjective();
        Assert.False(Scenes.manager.storyBoard[2].activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Scenes.manager.showStory();
        Assert.True(Scenes.manager.storyBoard[2].activeSelf);
        // A reopened briefing closed after one second leaves time running for at least the two
        // seconds that follow.
        Engine.Run(30);
        Scenes.manager.closeObjective();
        Engine.Run(60);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GunmanFiresAVolleyThenChasesAndFiresOn()
    {
        Play(1);
        var gunman = (EnemyScript)Scenes.enemies[0][0];
        // After 80 frames (2.7 s) the gunman 8 units ahead has noticed the player, five hits of
        // 0.8 each have landed, and no bullet clone is left.
        Engine.Run(80);
        Assert.True(gunman.SawOrHeardTarget);
        Assert.Equal(100 - 5 * 0.8f, Player.Health, 3);
        Assert.Null(GameObject.Find("EnemyBullet(Clone)"));
        // Ch01 is then at (0, 1.5, -16), sqrt(24² + 1.5²) ≈ 24.05 from the gunman at (0, 0, 8), so
        // the 23.9–24.1 window shows the gunman has not moved in these two frames.
        Scenes.manager.player.parent.position = new Vector3(0, 0, -16);
        Engine.Run(2);
        Assert.Equal("runfire", gunman.GetComponent<Animator>().state);
        Assert.InRange(Distance(gunman), 23.9f, 24.1f);
        // Five seconds later it has closed to 21.5–22, is firing again, and one more hit has
        // landed.
        Engine.Run(150);
        Assert.Equal("fire", gunman.GetComponent<Animator>().state);
        Assert.InRange(Distance(gunman), 21.5f, 22);
        Assert.Equal(100 - 6 * 0.8f, Player.Health, 3);
    }

    [Fact]
    public void KnifeAndSwordChaseAfterAFirstHitAndStopClose()
    {
        Play(1);
        // At z = 38 the player stands between the knife at z = 28 and the sword at z = 48, about
        // 10.1 from each, and each of them then takes a 10-damage hit.
        Scenes.manager.player.parent.position = new Vector3(0, 0, 38);
        Scenes.Hit(1, 10, "Untagged");
        Scenes.Hit(2, 10, "Untagged");
        Engine.Run(30);
        Assert.InRange(Distance(Scenes.enemies[0][2]), 9, 9.5f);
        Engine.Run(300);
        // Ten seconds on, both have stopped close with the sword nearer than the knife, and the
        // next frame costs the player 0.2.
        Assert.InRange(Distance(Scenes.enemies[0][1]), 3.2f, 4);
        Assert.InRange(Distance(Scenes.enemies[0][2]), 2.2f, 3);
        var health = Player.Health;
        Engine.Run(1);
        Assert.Equal(health - 0.2f, Player.Health, 3);
    }

    [Fact]
    public void LethalDamageKillsOnceAndRemovesTheEnemyLater()
    {
        Play(1);
        var gunman = (EnemyScript)Scenes.enemies[0][3];
        // The Metal-tagged 30 leaves Life at 60, so the following 60 is lethal; the extra Die call
        // must not count the kill twice, so kilene reads 1.
        Scenes.Hit(3, 30, "Metal");
        Assert.Equal(60, gunman.Life);
        Scenes.Hit(3, 60, "Untagged");
        gunman.Die();
        Engine.Run(1);
        Assert.Equal("dead", gunman.GetComponent<Animator>().state);
        Assert.Equal("1", Scenes.logic.kilene.text);
        // The body is still there 296 frames after death and gone by 306, about ten seconds.
        Engine.Run(295);
        Assert.NotNull(GameObject.Find("Enemy3"));
        Engine.Run(10);
        Assert.Null(GameObject.Find("Enemy3"));
    }

    [Fact]
    public void ClearingAStageCompletesItAndUnlocksTheNext()
    {
        Play(1);
        KillAll(1);
        // The complete dialog appears between 59 and 62 frames (about two seconds) after the last
        // kill, and stage 2 gets unlocked.
        Engine.Run(59);
        Assert.False(Scenes.logic.LevelCompleteDial.activeSelf);
        Engine.Run(3);
        Assert.True(Scenes.logic.LevelCompleteDial.activeSelf);
        Assert.Equal(2, Preferences.Instance.LevelUnlock);
        // Two seconds later time is frozen and one interstitial has been shown; reopening and
        // closing the story afterwards adds none.
        Engine.Run(62);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "interstitial 4" }, ConsoliAds.Instance.shown);
        Scenes.manager.showStory();
        Scenes.manager.closeObjective();
        Engine.Run(130);
        Assert.Single(ConsoliAds.Instance.shown);
        // Clearing stage 1 again leaves the unlock at 2, and clearing the last stage leaves the
        // next button hidden.
        Play(1);
        KillAll(1);
        Engine.Run(130);
        Assert.Equal(2, Preferences.Instance.LevelUnlock);
        Play(10);
        KillAll(10);
        Engine.Run(70);
        Assert.False(Scenes.logic.nxtBtn.activeSelf);
    }

    [Fact]
    public void PauseFreezesTimeUnlessResumedFirst()
    {
        Play(1);
        Scenes.logic.OnGamePause();
        Assert.True(Scenes.logic.pausedDial.activeSelf);
        // A pause resumed within half a second shows no ad and leaves time running; a pause held
        // for 31 frames freezes time and shows one interstitial.
        Engine.Run(15);
        Scenes.logic.OnGameResume();
        Engine.Run(30);
        Assert.False(Scenes.logic.pausedDial.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(ConsoliAds.Instance.shown);
        Scenes.logic.OnGamePause();
        Engine.Run(31);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "interstitial 2" }, ConsoliAds.Instance.shown);
    }

    [Fact]
    public void GameOverThenRewardedVideoRevives()
    {
        Play(1);
        // 0.5 health is less than one 0.8 gunman hit, so game over comes within 20 frames, and 31
        // frames later time is frozen with one ad shown.
        Player.Health = 0.5f;
        Engine.Run(20);
        Assert.True(Scenes.logic.GameOverDial.activeSelf);
        Engine.Run(31);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "interstitial 3" }, ConsoliAds.Instance.shown);
        // The ads stub completes the rewarded video inside this call, so one frame later the
        // player is back at 50 health with time running.
        Scenes.logic.WatchVideo();
        Engine.Run(1);
        Assert.Equal(50f, Player.Health);
        Assert.False(Scenes.logic.GameOverDial.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void NextStageReplayAndMainMenu()
    {
        Play(1);
        // The please-wait screen shows at once, stage 2 is up after one frame, and replay restarts
        // it with the kill count back at 0.
        Scenes.logic.OnNextLevel();
        Assert.True(Scenes.logic.pleasewait.activeSelf);
        Engine.Run(1);
        Assert.True(Scenes.manager.Levels[1].activeSelf);
        Assert.Equal("9", Scenes.logic.maxen.text);
        Scenes.Hit(0, 100, "Untagged");
        Engine.Run(1);
        Assert.Equal("1", Scenes.logic.kilene.text);
        Scenes.logic.OnGameReplay();
        Engine.Run(1);
        Assert.True(Scenes.manager.Levels[1].activeSelf);
        Assert.Equal("0", Scenes.logic.kilene.text);
        Scenes.logic.MainMenu();
        Engine.Run(1);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void RemoveAdsIsBoughtOnlyWhenTheMarketPays()
    {
        Application.LoadLevel(0);
        Engine.Run(1);
        // Unpaid, remove_ads neither unlocks anything nor hides the banner; once the market pays,
        // buying coins still leaves the flag unset, and only remove_ads sets it.
        SoomlaStore.BuyMarketItem("remove_ads");
        Assert.False(PlayerPrefsX.GetBool("cts_unlock_remove_ads"));
        Assert.False(ConsoliAds.Instance.bannerHidden);
        SoomlaStore.marketPays = true;
        SoomlaStore.BuyMarketItem("coins_1000");
        Assert.False(PlayerPrefsX.GetBool("cts_unlock_remove_ads"));
        SoomlaStore.BuyMarketItem("remove_ads");
        Assert.True(PlayerPrefsX.GetBool("cts_unlock_remove_ads"));
        Assert.True(ConsoliAds.Instance.bannerHidden);
        // Console output goes to a writer around the unknown id so that the store's error message
        // can be checked.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        SoomlaStore.BuyMarketItem("gems");
        Console.SetOut(console);
        Assert.Contains("OnUnexpectedErrorInStore", output.ToString());
        // With ads removed, a long pause still freezes time but shows no interstitial.
        Play(1);
        Scenes.logic.OnGamePause();
        Engine.Run(31);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(ConsoliAds.Instance.shown);
    }

    [Fact]
    public void HitSoundsComeFromTheSurfaceList()
    {
        Play(1);
        var sounds = TPSA_Sounds.Instance;
        Assert.Contains(sounds.SelectRandomFxAudio(), sounds.WeaponShootFX);
        Assert.Contains(sounds.SelectHitAudio("Concrete"), sounds.HitConcrete);
        Assert.Contains(sounds.SelectHitAudio("Wood"), sounds.HitWood);
        Assert.Contains(sounds.SelectHitAudio("Metal"), sounds.HitMetal);
        Assert.Contains(sounds.SelectHitAudio("Gravel"), sounds.HitGravel);
        Assert.Contains(sounds.SelectHitAudio("Body"), sounds.HitBody);
        Assert.Contains(sounds.SelectHitAudio("Enemy"), sounds.HitBody);
        // A tag with no list gives null, and so does an emptied list.
        Assert.Null(sounds.SelectHitAudio("Glass"));
        sounds.HitWood = new AudioClip[0];
        Assert.Null(sounds.SelectHitAudio("Wood"));
    }
}
