// The battle scenes (PlayScene_…): the roots the battle code finds by name or reads through X.Instance.
using UnityEngine;

namespace Host
{
    public static class PlayScene
    {
        /// <summary>Cover stops named by level.csv player_move_point (1|2|3).</summary>
        const int COVERS = 3;

        // the adventure levels' scene: also the hostage's spawn point (level_all pm_spawn 4), beside the kidnapper's (spawn_pos 1)
        public static void BuildAdventure()
        {
            Build();
            GameObject.Find("bornPoint").transform.Find("spawnPoint_4").position = new Vector3(-6.5f, 0, 20);
        }

        // the PVE battles' scene: also the partners' spawn points (pve_level_all partner_spawn 5 and 6), behind the player's covers
        public static void BuildPve()
        {
            Build();
            GameObject.Find("bornPoint").transform.Find("spawnPoint_5").position = new Vector3(-2, 0, -6);
            GameObject.Find("bornPoint").transform.Find("spawnPoint_6").position = new Vector3(2, 0, -6);
        }

        public static void Build()
        {
            StandIn.Engine.Placeholder("UICamera", typeof(Camera));

            // the player: his body, data and damage, his cover and cannon stops, his walk and gun; the first-person
            // camera under CameraRoot
            GameObject player = StandIn.Engine.Placeholder("Player", typeof(CapsuleCollider), typeof(PlayerData), typeof(PlayerDamage),
                typeof(CoversManager), typeof(CannonsManager), typeof(PlayerMove), typeof(PlayerShooter));
            player.layer = Layers.Police;
            // the enemies aim at his head (HitPoint) or at his model's root, the body that takes their other shots
            player.GetComponent<PlayerData>().PlayerRoot = player;
            player.GetComponent<CoversManager>().m_RoleID = 1;
            GameObject cameraRoot = player.transform.Find("CameraRoot").gameObject;
            GameObject cam = cameraRoot.transform.Find("Main Camera").gameObject;
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<FPSCameraController>();
            cam.AddComponent<LastBullet>();
            // the view turns from where it starts: yaw 95 degrees left to 65 right, pitch -20 to 15
            CameraRootController root = cameraRoot.AddComponent<CameraRootController>();
            root.m_limitAnglesUp = new Vector3(15, 65, 0);
            root.m_limitAnglesDown = new Vector3(20, 95, 0);

            // spawn points (spawnPoint_N) behind the enemies' covers; stand points are made on first Find
            GameObject born = StandIn.Engine.Placeholder("bornPoint");
            for (int i = 1; i <= COVERS; i++)
            {
                born.transform.Find("spawnPoint_" + i).position = new Vector3((i - 2) * 5f, 0, 20);
            }
            // the level's set pieces (a fort battle shows pvpbase or pvpbase2 by wave)
            StandIn.Engine.Placeholder("scene");
            // the enemies' covers (level_all attack_pos 1|2|3), apart: the AI keys its cover slots by position; each faces the
            // player (its back, where SetAiAllTarget puts the slots, away from him)
            GameObject blindage = StandIn.Engine.Placeholder("blindage");
            for (int i = 1; i <= COVERS; i++)
            {
                blindage.transform.Find("blindage_" + i).position = new Vector3((i - 2) * 5f, 0, 10);
                blindage.transform.Find("blindage_" + i).rotation = Quaternion.Euler(0, 180, 0);
            }
            GameObject barrier = StandIn.Engine.Placeholder("barrier");
            for (int i = 1; i <= COVERS; i++)
            {
                GameObject cover = barrier.transform.Find("cover_" + i).gameObject;
                cover.transform.position = new Vector3((i - 2) * 4f, 0, 0);
                // faces the player's side (CoversManager stands him in front of it; the zombies' slots are behind it)
                cover.transform.rotation = Quaternion.Euler(0, 180, 0);
                cover.AddComponent<SceneCover>().m_tag = i;
            }

            // the drone skill's effect on the player (DroneSkillEffect's prefabs are blank placeholders)
            player.AddComponent<DroneSkillEffect>();
            // the effects shown on him (ROLEEFFECT; the cure bag's also SKILLADDHPEFFECT): the cure, the revive, the gun swap,
            // the victory (blank prefabs)
            player.AddComponent<CurePolice>();
            player.AddComponent<EffectOnRole>().m_curEffctType = GameDefine.E_EffectType.E_Cure;
            player.AddComponent<EffectOnRole>().m_curEffctType = GameDefine.E_EffectType.E_Resurgence;
            player.AddComponent<EffectOnRole>().m_curEffctType = GameDefine.E_EffectType.E_ChangeWeapon;
            player.AddComponent<EffectOnRole>().m_curEffctType = GameDefine.E_EffectType.E_Vectory;

            // the player's running teammate (role id 2: AI): its path over the covers above, its navigation and its tree
            GameObject role = StandIn.Engine.Placeholder("Role", typeof(NavMeshAgent), typeof(PathManager),
                typeof(BehaviorDesigner.Runtime.BehaviorTree), typeof(RoleBehave));
            role.GetComponent<RoleBehave>().m_RoleID = 2;

            // last: its Awake finds the player and the scene UI
            StandIn.Engine.Placeholder("EnemyBornManager", typeof(EnemyBornManager));
        }
    }
}
