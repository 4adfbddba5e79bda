// The host's part: Unity would load scene 0 from the editor and a player would press its buttons.
// Scenes are not written, so this builds scene 0 in code, then plays a round of the given seconds.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Each step is 0.02 s of game time, so the report every 150 frames comes every 3 s.
const float frameTime = 0.02f;
// Seconds come from the first argument, parsed with the invariant culture so "12.5" reads the same
// on any locale, and 30 is used without one.
float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30;

// The builder must be registered first, because LoadScene looks it up by index.
Host.RegisterScene(0, Scene0.Build);
SceneManager.LoadScene(0);
// One step lets every behaviour of the new scene get Start before the menu label is read.
Host.Step(frameTime);
UI_GameplayManager ui = Singleton<UI_GameplayManager>.Instance;
Console.WriteLine("Menu: " + ui.TXT_HighScore.text);

ui.PressPlayButton();
ui.PressStartGame();
// With the default 30 s this runs roughly 1500 frames and prints about ten reports.
for (int frame = 1; frame * frameTime <= seconds; frame++)
{
    Host.Step(frameTime);
    if (frame % 150 == 0)
    {
        // This is null until the hero spawns, so the bool conversion of Object prints "-" then.
        Transform player = Singleton<SpawnManager>.Instance.GetPlayerTransform();
        // FindObjectsOfType counts only active objects, so idle pooled copies are left out of each
        // count.
        Console.WriteLine($"{Time.time:F0} s: spawners {Object.FindObjectsOfType<SpawnerController>().Length}, enemies {Object.FindObjectsOfType<EnemyController>().Length}, pickups {Object.FindObjectsOfType<BasePickup>().Length}, player at {(player ? player.position.ToString() : "-")}, {ui.TXT_Score.text}");
    }
}

// Nothing in the project decides when the player dies, so the round ends here.
Singleton<MyGameManager>.Instance.EndGame();
// The final labels hold a line break between caption and number, so it is turned into a space to
// keep one console line.
Console.WriteLine($"Game over: {ui.TXT_FinalScore.text.Replace('\n', ' ')}, {ui.TXT_FinalHighScore.text.Replace('\n', ' ')}");

// RestartGame reloads the scene and destroys the old objects, so ui now refers to a destroyed
// manager and the label is fetched again through Singleton, which finds the new one.
Singleton<MyGameManager>.Instance.RestartGame();
// A step sends Start to the rebuilt scene before the label is read.
Host.Step(frameTime);
Console.WriteLine("After restart: " + Singleton<UI_GameplayManager>.Instance.TXT_HighScore.text);

/// <summary>
/// Scene 0 with its inspector values: a camera, the planet, the managers, the UI and the prefabs.
/// </summary>
public static class Scene0
{
    /// <summary>
    /// Host.Load runs this with loading set, so no Awake is sent until the whole scene exists;
    /// fields assigned after AddComponent are therefore in place when Awake runs.
    /// </summary>
    public static void Build()
    {
        // Camera.main finds only an enabled Camera tagged MainCamera.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        MyGameManager game = new GameObject("MyGameManager").AddComponent<MyGameManager>();
        game.T_Planet = new GameObject("Planet").transform;
        // The tests expect every spawned object at distance 28 from the origin.
        game.m_planetRadius = 28;

        UI_GameplayManager ui = new GameObject("UI_GameplayManager").AddComponent<UI_GameplayManager>();
        ui.GO_MenuUI = new GameObject("MenuUI");
        // These start inactive, so their behaviours get no Awake until the game activates them.
        ui.GO_TutorialUI = Inactive("TutorialUI");
        ui.GO_GameplayUI = Inactive("GameplayUI");
        ui.GO_GameOverUI = Inactive("GameOverUI");
        ui.GO_AudioManager = Inactive("AudioManager");
        ui.TXT_Score = Label("TXT_Score", "Score: 0");
        ui.TXT_HighScore = Label("TXT_HighScore", "");
        ui.TXT_Debug = Label("TXT_Debug", "");
        ui.TXT_FinalScore = Label("TXT_FinalScore", "");
        ui.TXT_FinalHighScore = Label("TXT_FinalHighScore", "");
        // Because its object is inactive, AudioManager's Awake waits until the audio object is
        // activated.
        ui.GO_AudioManager.AddComponent<AudioManager>().ListOfSounds = new List<Sound>
        {
            new Sound { clipName = "Music", clip = new AudioClip(), volume = 0.5f, pitch = 1, loop = true, playOnAwake = true },
            new Sound { clipName = "Hit", clip = new AudioClip(), volume = 1, pitch = 1 },
        };

        ObjectPoolingManager pool = new GameObject("ObjectPoolingManager").AddComponent<ObjectPoolingManager>();
        // Entries follow the enum order; for example SpawnControllerType.ENEMY picks index 1, the
        // spawner pooled 10 times.
        pool.SpawnControllerObjects = new[] { Pooled<SpawnerController>("PlayerSpawner", 1), Pooled<SpawnerController>("EnemySpawner", 10) };
        pool.HeroObjects = new[] { Pooled<Transform>("Warrior_1", 1) };
        pool.EnemyObjects = new[] { Pooled<EnemyController>("Enemy_1", 10) };
        pool.PickupObjects = new[] { Pooled<BasePickup>("Pickup_1", 2), Pooled<BasePickup>("Pickup_2", 2), Pooled<BasePickup>("Pickup_3", 2) };
        pool.SkillObjects = new PooledObject[5];
        pool.ParticleObjects = new PooledObject[5];
        // Skill_1 to Skill_5 and Particle_1 to Particle_5 line up with SkillType and ParticleType
        // by index.
        for (int i = 0; i < 5; i++)
        {
            pool.SkillObjects[i] = Pooled<BaseSkill>("Skill_" + (i + 1), 2);
            pool.ParticleObjects[i] = Pooled<Transform>("Particle_" + (i + 1), 2);
        }
        // Blank placeholders: the game ships no art here.
        pool.ListOfHeroSprite = new List<Sprite> { new Sprite { name = "Warrior_1" } };
        pool.ListOfEnemySprite = new List<Sprite> { new Sprite { name = "Enemy_1" } };

        new GameObject("SpawnManager").AddComponent<SpawnManager>();
        new GameObject("WaveManager").AddComponent<WaveManager>().ListOfWaves = new List<Wave>
        {
            new Wave
            {
                // Wave 1 waits 1 s, then spawns 3 single and 6 circle spawners and keeps at most 3
                // pickups of 10 s life.
                name = "Wave 1", DelayBetweenWave = 1, MaxSpawn_Pickup = 3, EachSpawn_SpawnHowManyPickup = 1, DelayBetween_PickupSpawn = 2, LifeSpan_Pickup = 10,
                ListOfEnemies = new List<EnemyGroup>
                {
                    new EnemyGroup { spawnFormationType = SpawnFormationType.SINGLE, noOfSpawn = 3, SpawnDuration = 1, DelayBetweenEachSpawn = 0.5f, DelayBetweenEachEnemyGroup = 1 },
                    new EnemyGroup { spawnFormationType = SpawnFormationType.CIRCLE, noOfSpawn = 6, SpawnDuration = 1, DelayBetweenEachEnemyGroup = 2 },
                },
            },
            new Wave
            {
                name = "Wave 2", DelayBetweenWave = 3, MaxSpawn_Pickup = 5, EachSpawn_SpawnHowManyPickup = 2, DelayBetween_PickupSpawn = 3, LifeSpan_Pickup = 12,
                ListOfEnemies = new List<EnemyGroup>
                {
                    new EnemyGroup { spawnFormationType = SpawnFormationType.LINE, noOfSpawn = 5, GapBetweenSpawn_Line = 25, SpawnDuration = 1.5f, DelayBetweenEachSpawn = 0.25f, DelayBetweenEachEnemyGroup = 2 },
                },
            },
        };
    }

    /// <summary>
    /// The object is still added to the loaded scene, only inactive.
    /// </summary>
    static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static Text Label(string name, string text)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A prefab carrying T (nothing more for Transform), pooled amount times.
    /// </summary>
    static PooledObject Pooled<T>(string name, int amount) where T : Component, new()
    {
        GameObject prefab = new GameObject(name);
        // Every GameObject already has a Transform, so for Transform no second component is added.
        if (typeof(T) != typeof(Transform))
        {
            prefab.AddComponent<T>();
        }
        // Taking the prefab out of the loaded list keeps it from being woken or found; the pool
        // clones it instead.
        Host.MakePrefab(prefab);
        return new PooledObject { Object = prefab, Amount = amount };
    }
}
