// The host's part, which is no Unity API: what the Unity player does around the scripts. The host
// registers the scene builders, makes prefabs and steps frames; this stand-in loads scenes and
// sends Awake, Start and Update and resumes coroutines as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static List<GameObject> loaded = new List<GameObject>();
        internal static int frame;
        static bool loading;

        /// <summary>The builder makes scene sceneBuildIndex's objects with their inspector values.</summary>
        public static void RegisterScene(int sceneBuildIndex, Action builder) => scenes[sceneBuildIndex] = builder;

        /// <summary>Makes the object an asset: not loaded, sent no message, found by no search, cloned by Instantiate.</summary>
        public static void MakePrefab(GameObject go) => loaded.Remove(go);

        internal static void Load(int sceneBuildIndex)
        {
            foreach (GameObject go in loaded)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            loaded.Clear();
            loading = true;
            scenes[sceneBuildIndex]();
            loading = false;
            Wake();
        }

        /// <summary>Sends Awake, once, to every behaviour of an active loaded GameObject that has not had it.</summary>
        internal static void Wake()
        {
            if (loading)
            {
                return;
            }
            foreach (MonoBehaviour m in Behaviours().Where(m => !m.awoken))
            {
                m.awoken = true;
                m.Send("Awake");
            }
        }

        /// <summary>One frame: game time moves on, then Start, Update and the coroutines run.</summary>
        public static void Step(float deltaTime)
        {
            Time.time += deltaTime;
            frame++;
            foreach (MonoBehaviour m in Behaviours().Where(m => m.enabled && !m.started))
            {
                m.started = true;
                m.Send("Start");
            }
            foreach (MonoBehaviour m in Behaviours().Where(m => m.enabled && m.started))
            {
                m.Send("Update");
            }
            foreach (MonoBehaviour m in Behaviours())
            {
                m.Resume();
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            loaded.ToArray().Where(go => !go.destroyed && go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
    }
}
