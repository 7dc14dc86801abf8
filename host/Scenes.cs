// The host's scene table: for each scene name the code loads, the root objects and the start components the code implies
// live there (found with GameObject.Find, read through X.Instance).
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
            { "loading", () => Root("loading", typeof(Loading)) },
            { "loading_PVP", () => Root("loading_PVP", typeof(Loading_PVP)) },
            { "MenuScene", BuildMenu },
            { "PlayScene_1", PlayScene.BuildAdventure },
            { "PlayScene_Base", PlayScene.Build },
            { "PlayScene_fort", PlayScene.Build },
            // PVE battles: the scene names in pve_level_mode.playscene
            { "PlayScene_pve1", PlayScene.BuildPve },
            { "PlayScene_pve2", PlayScene.BuildPve },
        };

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
            Root("AudioPlayer", typeof(AudioSource));
            Root("GameStart", typeof(GameStart), typeof(GameSetting));
            GameObject title = Root("TitleMain", typeof(TitleMain));
            // the title is hidden until the warning has shown (TitleMain.PlayVoice)
            title.transform.Find("TitleCanvas").gameObject.SetActive(false);
            // the start button: a click on it starts the game
            title.transform.Find("TitleCanvas/MainPanel/startGame").gameObject.AddComponent<EnterGame>();
            // the SDK's login (360 or the channel's) and more-games buttons, shown when the device offers them
            TitleMain main = title.GetComponent<TitleMain>();
            title.transform.Find("TitleCanvas/MainPanel/Login").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(main.login);
            title.transform.Find("TitleCanvas/MainPanel/Login1").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(main.login);
            title.transform.Find("TitleCanvas/MainPanel/MoreGame").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(main.moreGame);
        }

        static void BuildMenu()
        {
            // the menu panels' prefabs under Resources/PreLoadUI (MainSceneControl's inspector fields)
            MainSceneControl control = Root("Code", typeof(MainSceneControl)).GetComponent<MainSceneControl>();
            control.ShopPrefab = "ShopCanvas"; control.MissionPrefab = "MissionCanvas"; control.RankPrefab = "RankCanvas";
            control.ItemPrefab = "ItemCanvas"; control.EquipPrefab = "EquipCanvas"; control.WeaponPrefab = "WeaponCanvas";
            control.RolePrefab = "RoleCanvas"; control.LevelPrefab = "LevelCanvas"; control.ActivityPrefab = "ActivityCanvas";
            control.TurnPrefab = "TurnCanvas"; control.GoldenPrefab = "GoldenCanvas"; control.HonorShopPrefab = "UIHonorShop";
            control.PVP_Prefab = "PVPCanvas"; control.PVE_Prefab = "PVECanvas"; control.BasePrefab = "BaseCanvas";
            control.DronePrefab = "DroneCanvas"; control.TurnActPrefab = "TurnActCanvas"; control.AdventurePrefab = "AdventureCanvas";
            GameObject canvas = Root("MainCanvas", typeof(AnimationPosition), typeof(MainFunc), typeof(MainUi));
            canvas.transform.Find("SelectMode").gameObject.AddComponent<SelectModeUI>();
            // the hero panel's drag area turns the hero preview (SWITCH_ROLE finds the shown hero again)
            canvas.transform.Find("UIPanel/CharacterBuy/heroModelArea").gameObject.AddComponent<DrogController>();
            Root("btn_select");
            // the weapon screen's gun model (MainFunc shows it with the screen; its drag area asks GetUIWeapon)
            Root("GunCamera", typeof(Camera)).transform.Find("gunModel").gameObject.AddComponent<UIWeaponController>();
            // the hero preview (MainFunc shows and hides it with PlayerCamera)
            Root("PlayerCamera", typeof(Camera)).transform.Find("MainPlayer").gameObject.AddComponent<MainPlayerPanel>();
            // the menu's shared back button (CHANGEBUTTONTOBACK) and the UI's event system (taps, the selected button)
            Root("BackButton", typeof(UnityEngine.UI.Button), typeof(BackButton));
            Root("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
        }

        static GameObject Root(string name, params Type[] components)
        {
            foreach (Type t in components)
            {
                Console.WriteLine("Scenes:   " + name + " runs " + t.Name);
            }
            return StandIn.Engine.Placeholder(name, components);
        }
    }
}
