/*
 * Drives the example's scene 0 through the host as a player would: it loads the scene, presses the
 * buttons, steps frames and then checks pooling, spawning, waves, pickups, scoring, game over,
 * restart and sound. Engine state lives in statics, and each test rebuilds it through the
 * constructor and Load(). Saved settings go to a temporary file of this test's own, so a best
 * score saved by one test never reaches another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is global, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the example's scene 0, presses its buttons and steps frames of a quarter second.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates the file, so the constructor deletes it and each test starts with no
    /// saved settings.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();

    public GameTests()
    {
        File.Delete(prefs);
        // These statics outlive a test, so each one is reset to the desktop, flat-device defaults.
        PlayerPrefs.path = prefs;
        Application.isMobilePlatform = false;
        Input.acceleration = Vector3.zero;
        Host.RegisterScene(0, Scene0.Build);
    }

    public void Dispose() => File.Delete(prefs);

    static UI_GameplayManager Load()
    {
        SceneManager.LoadScene(0);
        // One quarter-second step sends Start to the scene's behaviours.
        Host.Step(0.25f);
        return Singleton<UI_GameplayManager>.Instance;
    }

    static UI_GameplayManager StartRound()
    {
        UI_GameplayManager ui = Load();
        ui.PressPlayButton();
        ui.PressStartGame();
        return ui;
    }

    static void Run(float seconds)
    {
        // Four steps per second, so Run(1.75f) makes 7 steps.
        for (int i = 0; i < seconds * 4; i++)
        {
            Host.Step(0.25f);
        }
    }

    static void AssertOnSphereFacingOut(Transform t)
    {
        // Distance from the centre must be the radius 28, to three decimals.
        Assert.Equal(28f, t.position.magnitude, 3);
        // The object's up must match the outward normal at its position.
        Assert.Equal(0f, (t.up - t.position.normalized).magnitude, 3);
    }

    [Fact]
    public void Launch_PreMakesInactivePoolCopiesAndShowsStoredBest()
    {
        PlayerPrefs.SetInt("Highscore", 7);
        UI_GameplayManager ui = Load();
        Assert.Equal("Highscore: 7", ui.TXT_HighScore.text);

        ObjectPoolingManager pool = Singleton<ObjectPoolingManager>.Instance;
        // includeInactive is needed because every copy waits inactive under the pool's transform.
        GameObject[] copies = Object.FindObjectsOfType<Transform>(true).Where(t => t.parent == pool.transform).Select(t => t.gameObject).ToArray();
        Assert.All(copies, go => Assert.False(go.activeSelf));
        foreach (PooledObject entry in new[] { pool.SkillObjects, pool.EnemyObjects, pool.ParticleObjects, pool.HeroObjects, pool.PickupObjects, pool.SpawnControllerObjects }.SelectMany(e => e))
        {
            // Each entry must have exactly Amount clones, matched by the "(Clone)" suffix.
            Assert.Equal(entry.Amount, copies.Count(go => go.name == entry.Object.name + "(Clone)"));
        }
    }

    [Fact]
    public void Play_HidesMenuAndShowsTutorial()
    {
        UI_GameplayManager ui = Load();
        ui.PressPlayButton();
        Assert.False(ui.GO_MenuUI.activeSelf);
        Assert.True(ui.GO_TutorialUI.activeSelf);
    }

    [Fact]
    public void Start_ShowsGameplayCalibratesAndSpawnsHeroAfterTwoSeconds()
    {
        Input.acceleration = new Vector3(0.1f, 0.2f, 0.3f);
        UI_GameplayManager ui = StartRound();
        MyGameManager game = Singleton<MyGameManager>.Instance;
        Assert.False(ui.GO_TutorialUI.activeSelf);
        Assert.True(ui.GO_GameplayUI.activeSelf);
        Assert.True(ui.GO_AudioManager.activeSelf);
        // With acceleration (0.1, 0.2, 0.3) the expected calibration is (0.1, 0, 0.2).
        Assert.Equal(new Vector3(0.1f, 0, 0.2f), game.caliberateVec);
        Assert.Equal(ControlType.WASD, game.GetControlType());
        SpawnerController spawner = Assert.Single(Object.FindObjectsOfType<SpawnerController>());
        Assert.Equal(new Vector3(0, 28, 0), spawner.transform.position);

        // Seven steps give no hero yet; the eighth, 2 s after the start, does.
        Run(1.75f);
        Assert.Null(Singleton<SpawnManager>.Instance.GetPlayerTransform());
        Run(0.25f);
        Transform player = Singleton<SpawnManager>.Instance.GetPlayerTransform();
        Assert.Equal("Warrior_1(Clone)", player.gameObject.name);
        Assert.Equal(new Vector3(0, 28, 0), player.position);
        Assert.False(spawner.gameObject.activeSelf);
        // The first wave has begun: its first enemy stands.
        Assert.NotEmpty(Object.FindObjectsOfType<EnemyController>());
    }

    [Fact]
    public void Start_OnMobilePlatform_UsesTilt()
    {
        Application.isMobilePlatform = true;
        StartRound();
        Assert.Equal(ControlType.TILT, Singleton<MyGameManager>.Instance.GetControlType());
    }

    [Fact]
    public void Waves_SpawnTheirGroupsInTurnAndEnemiesBecomeTargets()
    {
        StartRound();
        // Wave 1's groups are done at 5 s; wave 2 follows its group delay (2 s) and its own (3 s).
        Run(9.75f);
        // Nine enemies are wave 1's three SINGLE and six CIRCLE spawns.
        Assert.Equal(9, Object.FindObjectsOfType<EnemyController>().Length);
        Assert.Empty(Object.FindObjectsOfType<SpawnerController>());
        Assert.Equal(3, Object.FindObjectsOfType<BasePickup>().Length); // wave 1's pickup cap
        Run(0.25f);
        // One more step brings the first LINE spawner of wave 2.
        Assert.Single(Object.FindObjectsOfType<SpawnerController>());

        Run(3);
        EnemyController[] enemies = Object.FindObjectsOfType<EnemyController>();
        // 14 is wave 1's 9 plus wave 2's 5 LINE enemies.
        Assert.Equal(14, enemies.Length);
        Assert.All(enemies, e => AssertOnSphereFacingOut(e.transform));
        Assert.Contains(Singleton<SpawnManager>.Instance.Get_AnEnemyT(), enemies.Select(e => e.transform));
    }

    [Fact]
    public void Formations_LieOnTheSphereFacingOutAndAreSpacedByTheirRule()
    {
        foreach (SpawnFormationType formation in new[] { SpawnFormationType.SINGLE, SpawnFormationType.CIRCLE, SpawnFormationType.LINE })
        {
            Load();
            // A spawn duration of 10 s keeps the spawners standing through Run(1), so their
            // placement can be measured.
            EnemyGroup group = new EnemyGroup { spawnFormationType = formation, noOfSpawn = 4, GapBetweenSpawn_Line = 25, SpawnDuration = 10 };
            Singleton<SpawnManager>.Instance.StartWaveSpawn(new Wave { ListOfEnemies = new List<EnemyGroup> { group } });
            Run(1);

            Transform[] spawners = Object.FindObjectsOfType<SpawnerController>().Select(s => s.transform).ToArray();
            Assert.Equal(4, spawners.Length);
            Assert.All(spawners, AssertOnSphereFacingOut);
            if (formation != SpawnFormationType.SINGLE)
            {
                // A full turn for CIRCLE, GapBetweenSpawn_Line percent of one for LINE, shared by the group.
                double step = 2 * Math.PI / 4 * (formation == SpawnFormationType.CIRCLE ? 1 : 0.25);
                for (int j = 1; j < 4; j++)
                {
                    Vector3 a = spawners[j - 1].position, b = spawners[j].position;
                    // The dot product over 28² is the cosine of the angle between neighbouring
                    // spawners.
                    Assert.Equal(Math.Cos(step), (a.x * b.x + a.y * b.y + a.z * b.z) / (28 * 28), 3);
                }
            }
        }
    }

    [Fact]
    public void Pickups_HoldAtTheCapStandUprightAndExpireBackToThePool()
    {
        Load();
        SpawnManager spawn = Singleton<SpawnManager>.Instance;
        // The arguments are cap 2, one spawn each second, one pickup per spawn and 10 s of life,
        // in the order WaveManager passes them.
        spawn.ChangePickupSpawnSettings(2, 1, 1, 10);
        spawn.StartPickupSpawn();
        Run(10);
        BasePickup[] pickups = Object.FindObjectsOfType<BasePickup>();
        Assert.Equal(2, pickups.Length);
        Assert.All(pickups, p => AssertOnSphereFacingOut(p.transform));

        // The first pickup's 10 s run out, so one is left and the expired one is inactive.
        Run(0.25f);
        Assert.Single(Object.FindObjectsOfType<BasePickup>());
        Assert.Single(pickups, p => !p.gameObject.activeSelf);
        // With a slot free below the cap, the next spawn brings the count back to 2.
        Run(0.25f);
        Assert.Equal(2, Object.FindObjectsOfType<BasePickup>().Length);
    }

    [Fact]
    public void Pools_ReuseAFreeCopyAndGrowWhenNoneIsFree()
    {
        Load();
        ObjectPoolingManager pool = Singleton<ObjectPoolingManager>.Instance;
        var cases = new (Func<Vector3, GameObject> spawn, PooledObject entry)[]
        {
            (p => pool.Spawn_A_Specific_EnemyPrefab(EnemyType.ENEMY_1, p), pool.EnemyObjects[0]),
            (p => pool.Spawn_A_Specific_SkillPrefab(SkillType.SKILL_2, p), pool.SkillObjects[1]),
            (p => pool.Spawn_A_Specific_ParticlePrefab(ParticleType.PARTICLE_3, p), pool.ParticleObjects[2]),
            (p => pool.Spawn_A_Specific_HeroPrefab(HeroType.WARRIOR_1, p), pool.HeroObjects[0]),
            (p => pool.Spawn_A_Specific_PickupPrefab(PickupType.PICKUP_2, p), pool.PickupObjects[1]),
            (p => pool.Spawn_A_Specific_SpawnControllerPrefab(SpawnControllerType.ENEMY, p), pool.SpawnControllerObjects[1]),
            (p => pool.Spawn_A_Random_EnemyPrefab(p), pool.EnemyObjects[0]),
            (p => pool.Spawn_A_Random_HeroPrefab(p), pool.HeroObjects[0]),
        };
        foreach ((Func<Vector3, GameObject> spawn, PooledObject entry) in cases)
        {
            Load();
            pool = Singleton<ObjectPoolingManager>.Instance;
            // Amount + 1 spawns use up every pooled copy and force one grown copy, placed at x =
            // Amount.
            GameObject[] copies = Enumerable.Range(0, entry.Amount + 1).Select(i => spawn(new Vector3(i, 0, 0))).ToArray();
            Assert.All(copies, c => Assert.Equal(entry.Object.name + "(Clone)", c.name));
            // Pooled copies stay under the pool, while the grown one has no parent.
            Assert.All(copies.Take(entry.Amount), c => Assert.Same(pool.transform, c.transform.parent));
            GameObject grown = copies[entry.Amount];
            Assert.Null(grown.transform.parent);
            Assert.Equal(new Vector3(entry.Amount, 0, 0), grown.transform.position);
            // Deactivating frees the grown copy, so the next spawn must reuse it at the new
            // position.
            grown.SetActive(false);
            Assert.Same(grown, spawn(Vector3.up));
            Assert.Equal(Vector3.up, grown.transform.position);
        }

        // Thirty draws check that each random spawn is a clone of an entry of its own pool.
        for (int i = 0; i < 30; i++)
        {
            Assert.Contains(pool.Spawn_A_Random_SkillPrefab(Vector3.zero).name, pool.SkillObjects.Select(e => e.Object.name + "(Clone)"));
            Assert.Contains(pool.Spawn_A_Random_ParticlePrefab(Vector3.zero).name, pool.ParticleObjects.Select(e => e.Object.name + "(Clone)"));
            Assert.Contains(pool.Spawn_A_Random_PickupPrefab(Vector3.zero).name, pool.PickupObjects.Select(e => e.Object.name + "(Clone)"));
        }
        Assert.Same(pool.ListOfHeroSprite[0], pool.Get_HeroTypeSprite(HeroType.WARRIOR_1));
        Assert.Same(pool.ListOfEnemySprite[0], pool.Get_EnemyTypeSprite(EnemyType.ENEMY_1));
    }

    [Fact]
    public void Targets_GiveAListedEnemyOrNullAndKeepThePlayer()
    {
        Load();
        SpawnManager spawn = Singleton<SpawnManager>.Instance;
        // With no enemy listed, the answer is null.
        Assert.Null(spawn.Get_AnEnemyT());
        Transform a = new GameObject("A").transform, b = new GameObject("B").transform;
        spawn.AddEnemyToTargetList(a);
        spawn.AddEnemyToTargetList(b);
        // Once a is removed, b is the only listed enemy.
        spawn.RemoveEnemyFromList(a);
        Assert.Same(b, spawn.Get_AnEnemyT());
        spawn.Set_PlayerTransform(a);
        Assert.Same(a, spawn.GetPlayerTransform());
    }

    [Fact]
    public void Score_GrowsByTheIncrementAndDebugLabelShowsText()
    {
        UI_GameplayManager ui = Load();
        ui.IncrementScore(2);
        ui.IncrementScore(3);
        Assert.Equal("Score: 5", ui.TXT_Score.text);
        Assert.Equal(5, ui.GetKillCount());
        ui.UpdateDebugText("hello");
        Assert.Equal("hello", ui.TXT_Debug.text);
    }

    [Fact]
    public void GameOver_StopsTheRoundSavesTheBestAndShowsFinalLabels()
    {
        UI_GameplayManager ui = StartRound();
        Run(3);
        // A live skill gives the disable check below something to test.
        Singleton<ObjectPoolingManager>.Instance.Spawn_A_Random_SkillPrefab(Vector3.zero);
        ui.IncrementScore(4);
        Camera.main.transform.position = new Vector3(1, 2, 3);
        Singleton<MyGameManager>.Instance.EndGame();

        Assert.True(ui.GO_GameOverUI.activeSelf);
        Assert.False(Singleton<WaveManager>.Instance.enabled);
        Assert.False(Singleton<SpawnManager>.Instance.enabled);
        Assert.All(Object.FindObjectsOfType<EnemyController>(), e => Assert.False(e.enabled));
        Assert.All(Object.FindObjectsOfType<BaseSkill>(), s => Assert.False(s.enabled));
        Assert.NotEmpty(Object.FindObjectsOfType<BaseSkill>());
        Assert.Equal(4, PlayerPrefs.GetInt("Highscore"));
        Assert.Equal("Score:\n4", ui.TXT_FinalScore.text);
        Assert.Equal("Highscore:\n4", ui.TXT_FinalHighScore.text);
        Assert.False(ui.TXT_Score.enabled);
        Assert.False(ui.TXT_HighScore.enabled);
        // Ending the game leaves the camera where it was.
        Assert.Equal(new Vector3(1, 2, 3), Camera.main.transform.position);

        // No more wave groups nor pickups come, and the live pickups expire.
        int enemies = Object.FindObjectsOfType<EnemyController>().Length;
        // Twenty seconds outlast both waves' pickup lives of 10 and 12 s.
        Run(20);
        Assert.Equal(enemies, Object.FindObjectsOfType<EnemyController>().Length);
        Assert.Empty(Object.FindObjectsOfType<SpawnerController>());
        Assert.Empty(Object.FindObjectsOfType<BasePickup>());
    }

    [Fact]
    public void GameOver_SavesATieOfTheBestButNotALowerScore()
    {
        // The first case is a tie with the stored 5, which is saved; in the second, 4 is below it,
        // and the deleted file still reads 0, showing nothing was written.
        foreach ((int score, int saved) in new[] { (5, 5), (4, 0) })
        {
            PlayerPrefs.SetInt("Highscore", 5);
            UI_GameplayManager ui = StartRound();
            File.Delete(prefs);
            ui.IncrementScore(score);
            Singleton<MyGameManager>.Instance.EndGame();
            Assert.Equal(saved, PlayerPrefs.GetInt("Highscore"));
            // The label shows the best read when the round started, 5, in both cases.
            Assert.Equal("Highscore:\n5", ui.TXT_FinalHighScore.text);
        }
    }

    [Fact]
    public void Restart_RebuildsSceneWithZeroScoreAndTheSavedBest()
    {
        UI_GameplayManager ui = StartRound();
        Run(3);
        ui.IncrementScore(6);
        Singleton<MyGameManager>.Instance.EndGame();
        Singleton<MyGameManager>.Instance.RestartGame();
        // A step sends Start to the rebuilt scene.
        Host.Step(0.25f);

        UI_GameplayManager fresh = Singleton<UI_GameplayManager>.Instance;
        // The reload made a new manager, so the old reference must differ from it.
        Assert.NotSame(ui, fresh);
        Assert.Equal(0, fresh.GetKillCount());
        Assert.Equal("Highscore: 6", fresh.TXT_HighScore.text);
        Assert.True(fresh.GO_MenuUI.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<EnemyController>());

        fresh.PressPlayButton();
        fresh.PressStartGame();
        Run(2);
        Assert.NotEmpty(Object.FindObjectsOfType<EnemyController>());
    }

    [Fact]
    public void Sound_SourcesTakeEachSoundsSettingsOnceTheGameStarts()
    {
        UI_GameplayManager ui = Load();
        // Even counting inactive objects there is none, because AudioManager's Awake has not run
        // yet.
        Assert.Empty(Object.FindObjectsOfType<AudioSource>(true));
        ui.PressPlayButton();
        ui.PressStartGame();

        List<Sound> sounds = ui.GO_AudioManager.GetComponent<AudioManager>().ListOfSounds;
        // Sources come back in creation order, which is the order of the sound list.
        AudioSource[] sources = Object.FindObjectsOfType<AudioSource>();
        Assert.Equal(sounds.Count, sources.Length);
        for (int i = 0; i < sounds.Count; i++)
        {
            Assert.Same(sounds[i].clip, sources[i].clip);
            Assert.Equal((sounds[i].volume, sounds[i].pitch, sounds[i].loop, sounds[i].playOnAwake), (sources[i].volume, sources[i].pitch, sources[i].loop, sources[i].playOnAwake));
            Assert.Equal(sounds[i].playOnAwake, sources[i].isPlaying);
        }
    }
}
