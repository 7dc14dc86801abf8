// The host's scene table: for each scene name the code loads, the root objects and the start components the code implies
// live there (found with GameObject.Find, read through X.Instance). Classes are looked up by name, so the host builds while
// a class is not yet in the game; a missing class is reported, not fatal.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        // scene name -> builder of its roots; add a scene with one line
        static readonly Dictionary<string, Action> s_table = new Dictionary<string, Action>
        {
            { "TitleScene", BuildTitle },
            { "loading", () => Root("loading", "Loading") },
            { "loading_PVP", () => Root("loading_PVP", "Loading_PVP") },
            { "MenuScene", BuildMenu },
            { "PlayScene_1", PlayScene.Build },
            { "PlayScene_Base", PlayScene.Build },
            { "PlayScene_fort", PlayScene.Build },
            // PVE battles: the scene names in pve_level_mode.playscene
            { "PlayScene_pve1", PlayScene.Build },
            { "PlayScene_pve2", PlayScene.Build },
        };

        // Names of the menu panels' prefabs under Resources/PreLoadUI (MainSceneControl's inspector fields).
        static readonly Dictionary<string, string> s_menuPrefabs = new Dictionary<string, string>
        {
            { "ShopPrefab", "ShopCanvas" }, { "MissionPrefab", "MissionCanvas" }, { "RankPrefab", "RankCanvas" },
            { "ItemPrefab", "ItemCanvas" }, { "EquipPrefab", "EquipCanvas" }, { "WeaponPrefab", "WeaponCanvas" },
            { "RolePrefab", "RoleCanvas" }, { "LevelPrefab", "LevelCanvas" }, { "ActivityPrefab", "ActivityCanvas" },
            { "TurnPrefab", "TurnCanvas" }, { "GoldenPrefab", "GoldenCanvas" }, { "HonorShopPrefab", "UIHonorShop" },
            { "PVP_Prefab", "PVPCanvas" }, { "PVE_Prefab", "PVECanvas" }, { "BasePrefab", "BaseCanvas" },
            { "DronePrefab", "DroneCanvas" }, { "TurnActPrefab", "TurnActCanvas" }, { "AdventurePrefab", "AdventureCanvas" },
        };

        public static readonly List<string> Missing = new List<string>();

        public static void Build(string sceneName)
        {
            Action build;
            if (s_table.TryGetValue(sceneName, out build))
            {
                Console.WriteLine("Scenes: loading " + sceneName);
                build();
            }
            else
            {
                Console.WriteLine("Scenes: no scene " + sceneName);
            }
        }

        static void BuildTitle()
        {
            // TitleMain finds the audio player in its Awake, so it is made first.
            Root("AudioPlayer", "UnityEngine.AudioSource");
            Root("GameStart", "GameStart", "GameSetting");
            GameObject title = Root("TitleMain", "TitleMain");
            // the title is hidden until the warning has shown (TitleMain.PlayVoice)
            title.transform.Find("TitleCanvas").gameObject.SetActive(false);
            // the start button: a click on it starts the game
            Add(title.transform.Find("TitleCanvas/MainPanel/startGame").gameObject, "EnterGame");
        }

        static void BuildMenu()
        {
            GameObject code = Root("Code", "MainSceneControl");
            Component control = Find(code, "MainSceneControl");
            if (control != null)
            {
                foreach (KeyValuePair<string, string> kv in s_menuPrefabs)
                {
                    var field = control.GetType().GetField(kv.Key);
                    if (field != null)
                    {
                        field.SetValue(control, kv.Value);
                    }
                }
            }
            GameObject canvas = Root("MainCanvas", "AnimationPosition", "MainFunc", "MainUi");
            Add(canvas.transform.Find("SelectMode").gameObject, "SelectModeUI");
            Root("btn_select");
            Root("GunCamera", "UnityEngine.Camera");
            // the hero preview (MainFunc shows and hides it with PlayerCamera)
            Add(Root("PlayerCamera", "UnityEngine.Camera").transform.Find("MainPlayer").gameObject, "MainPlayerPanel");
        }

        static Type TypeOf(string name)
        {
            Type t = name.StartsWith("UnityEngine.") ? typeof(GameObject).Assembly.GetType(name) : Type.GetType(name + ", Assembly-CSharp");
            if (t == null)
            {
                Missing.Add(name);
                Console.WriteLine("Scenes: class " + name + " is not in the game yet");
            }
            return t;
        }

        static GameObject Root(string name, params string[] components)
        {
            List<Type> types = new List<Type>();
            foreach (string c in components)
            {
                Type t = TypeOf(c);
                if (t != null)
                {
                    types.Add(t);
                    Console.WriteLine("Scenes:   " + name + " runs " + t.Name);
                }
            }
            return StandIn.Engine.Placeholder(name, types.ToArray());
        }

        static void Add(GameObject go, string component)
        {
            Type t = TypeOf(component);
            if (t != null)
            {
                go.AddComponent(t);
            }
        }

        static Component Find(GameObject go, string component)
        {
            Type t = Type.GetType(component + ", Assembly-CSharp");
            return t == null ? null : go.GetComponent(t);
        }
    }
}
