// Part of the Unity engine stand-in: the host API, the part of the engine player that the Player (stubs/Player) and tests drive.
//
//   EngineHost.RegisterScene(string name, Type[] rootScripts, IDictionary<string,int> listLengths = null)
//       a scene of the table: its root object "UI Root" carries these scripts; listLengths gives the
//       length of serialized lists/arrays filled with blank objects, keyed "Class.field" or "field".
//   EngineHost.RegisterSceneObject(string scene, string name, Type script)  an object of that scene under
//       "UI Root" ("A/B": a child of A), inactive until a script shows it, that carries this script
//       (cleared by Reset).
//   EngineHost.RegisterPrefab(string name, Type script)  the script a prefab of that name carries where
//       the class is named otherwise (cleared by Reset).
//   EngineHost.RegisterPrefabPart(string name, Type script)  a child of the prefab of that name that
//       carries this script (cleared by Reset).
//   EngineHost.RegisterPrefabComponent(string name, Type component)  one more component that the prefab
//       of that name carries (cleared by Reset).
//   EngineHost.LoadScene(string name)       loads a registered scene now (the first scene).
//   EngineHost.Step(float deltaTime = 1/30) runs one frame: Start, FixedUpdate, Update, Invoke,
//       coroutines, LateUpdate, then destroys and a requested scene load (Application.LoadLevel,
//       SceneManager.LoadScene) at the frame's end.
//   EngineHost.Run(float seconds, float deltaTime = 1/30)  steps frames for that much game time, without sleeping.
//   EngineHost.Execute(Action action)       runs host code as a tap inside a frame does: an exception is
//       logged, destroys and a scene load it asks for happen at its end.
//   EngineHost.PressKey(KeyCode key), PressBack()  the key is down in the next frame (Escape = the device's back key).
//   EngineHost.ActiveSceneName              the loaded scene's name.
//   EngineHost.Objects(bool activeOnly = true)       objects of the loaded scene and DontDestroyOnLoad, parents first.
//   EngineHost.DontDestroyOnLoadObjects()   the objects kept by DontDestroyOnLoad.
//   EngineHost.Components(string typeName, bool activeOnly = true)  components of that class (or a subclass) on those objects.
//   EngineHost.PathOf(GameObject go)        "UI Root/A/B".
//   EngineHost.Find(string path)            GameObject.Find (a missing scene object is made blank).
//   EngineHost.QuitRequested                set by Application.Quit.
//   EngineHost.Reset()                      drops every object, scene, coroutine and Resources entry, clears
//       the scene table, Time and Input, and reloads PlayerPrefs from its file (UNITY_PLAYERPREFS).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static void RegisterScene(string name, Type[] rootScripts, IDictionary<string, int> listLengths = null)
        {
            Engine.Scenes[name] = rootScripts;
            if (listLengths != null)
                foreach (KeyValuePair<string, int> p in listLengths)
                    Engine.ListLengths[p.Key] = p.Value;
        }

        public static void RegisterSceneObject(string scene, string name, Type script)
        {
            Engine.SceneObjects.Add(Tuple.Create(scene, name, script));
        }

        public static void RegisterPrefab(string name, Type script)
        {
            Engine.sScriptTypes[name] = script;
        }

        public static void RegisterPrefabPart(string name, Type script)
        {
            Engine.PrefabParts.Add(Tuple.Create(name, script));
        }

        public static void RegisterPrefabComponent(string name, Type component)
        {
            Engine.PrefabComponents.Add(Tuple.Create(name, component));
        }

        public static void LoadScene(string name)
        {
            if (Engine.Scenes.ContainsKey(name))
                Engine.Execute(() => Engine.LoadSceneNow(name));
            else
                Engine.LoadScene(name);
        }

        public static void Step(float deltaTime = 1f / 30f)
        {
            Engine.Frame(deltaTime);
        }

        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (float t = 0f; t < seconds - 0.0001f; t += deltaTime)
                Engine.Frame(deltaTime);
        }

        public static void Execute(Action action)
        {
            Engine.Execute(action);
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void PressBack()
        {
            Input.Press(KeyCode.Escape);
        }

        public static string ActiveSceneName
        {
            get { return Engine.ActiveSceneName; }
        }

        public static bool QuitRequested
        {
            get { return Engine.QuitRequested; }
        }

        public static IEnumerable<GameObject> Objects(bool activeOnly = true)
        {
            return Engine.LoadedObjects().Where(go => !activeOnly || go.activeInHierarchy).ToList();
        }

        public static IEnumerable<GameObject> DontDestroyOnLoadObjects()
        {
            return Engine.DontDestroyObjects().ToList();
        }

        public static IEnumerable<Component> Components(string typeName, bool activeOnly = true)
        {
            return Objects(activeOnly).SelectMany(go => go.mComponents.ToArray())
                .Where(c => !c.mDestroyed && IsA(c.GetType(), typeName)).ToList();
        }

        static bool IsA(Type t, string typeName)
        {
            for (; t != null; t = t.BaseType)
                if (t.Name == typeName || t.FullName == typeName)
                    return true;
            return false;
        }

        public static string PathOf(GameObject go)
        {
            return Engine.PathOf(go);
        }

        public static GameObject Find(string path)
        {
            return Engine.FindObject(path);
        }

        public static void Reset()
        {
            Engine.Reset();
        }
    }
}
