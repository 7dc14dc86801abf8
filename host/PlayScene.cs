// The battle scenes (PlayScene_…): the roots the battle code finds by name or reads through X.Instance.
using UnityEngine;

namespace Host
{
    public static class PlayScene
    {
        /// <summary>Cover stops named by level.csv player_move_point (1|2|3).</summary>
        const int COVERS = 3;

        public static void Build()
        {
            StandIn.Engine.Placeholder("UICamera", typeof(Camera));

            // the player: data and damage, his cover and cannon stops, his body (area damage finds him); the first-person camera under CameraRoot
            GameObject player = StandIn.Engine.Placeholder("Player", typeof(PlayerData), typeof(PlayerDamage),
                typeof(CoversManager), typeof(CannonsManager), typeof(CapsuleCollider));
            player.layer = Layers.Police;
            GameObject cameraRoot = player.transform.Find("CameraRoot").gameObject;
            GameObject cam = cameraRoot.transform.Find("Main Camera").gameObject;
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<FPSCameraController>();
            cameraRoot.AddComponent<CameraRootController>();

            // spawn points (spawnPoint_N) and stand points are made on first Find
            StandIn.Engine.Placeholder("bornPoint");
            // the enemies' covers (level_all attack_pos 1|2|3), apart: the AI keys its cover slots by position
            GameObject blindage = StandIn.Engine.Placeholder("blindage");
            for (int i = 1; i <= COVERS; i++)
            {
                blindage.transform.Find("blindage_" + i).position = new Vector3((i - 2) * 5f, 0, 10);
            }
            GameObject barrier = StandIn.Engine.Placeholder("barrier");
            for (int i = 1; i <= COVERS; i++)
            {
                GameObject cover = barrier.transform.Find("cover_" + i).gameObject;
                cover.transform.position = new Vector3((i - 2) * 4f, 0, 0);
                cover.AddComponent<SceneCover>().m_tag = i;
            }

            // the player's running teammate (role id 2: AI): its path over the covers above, its navigation and its tree
            GameObject role = StandIn.Engine.Placeholder("Role", typeof(NavMeshAgent), typeof(PathManager),
                typeof(BehaviorDesigner.Runtime.BehaviorTree), typeof(RoleBehave));
            role.GetComponent<RoleBehave>().m_RoleID = 2;

            // last: its Awake finds the player and the scene UI
            StandIn.Engine.Placeholder("EnemyBornManager", typeof(EnemyBornManager));
        }
    }
}
