/*
 * Looks up the player_pt integer in the current level config row and uses it as a key into the
 * game controller's m_playerinfoDIC. The position of that entry is written to the shared
 * m_nextTarget.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class AcPvpSceneRunTarget : Action
    {
		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}
		
		public override void OnStart()
		{	
			GetSceneRunTarget ();
		}
		
		private void GetSceneRunTarget ()
		{
			CSVReader levelCSV = GlobalLevelData.Instance.GetLevelConfigData ();
			string levelConfigId = EnemyBornManager.Instance.GetLevelConfigId();

			// When the level data or the config id is null, the task logs an error and leaves
			// m_nextTarget unchanged.
			if (levelCSV == null || levelConfigId == null)
			{
				LogSystem.Logger.LogError ( "Data is null !" );
				return;
			}
			
			int pt = levelCSV.getIntById (levelConfigId, "player_pt");
			
			var c = vp_GlobalEventReturn<GameController>.Send (EventName.GET_GAME_CONTROLLER);
			var targetInfo = c.m_playerinfoDIC [pt];

			Vector3 nextPos = targetInfo.transform.position;
			Owner.SetVariableValue ( "m_nextTarget", nextPos );
		}
    }
}
