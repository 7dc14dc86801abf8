/*
 * Switches the right-hand weapon between the PVP gun and the RPG according to m_changeRPG: PvpGun
 * is set to the opposite of the flag. While the shared m_reviving flag is true, the RPG is removed
 * through RPGDestoryByCustom instead of being toggled.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class AcPvpChangeRPG : Action
    {
		private EnemyModel m_enemyModel;
		public bool m_changeRPG;

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}
		
		public override TaskStatus OnUpdate()
		{
			GameObject rhand = m_enemyModel.transform.GetComponentInChildren<RightHand>().gameObject;

			// Every child is reactivated first because GetComponentInChildren, called without
			// includeInactive, skips inactive objects.
			for(int i=0;i<rhand.transform.childCount;i++)
			{
				if(!rhand.transform.GetChild(i).gameObject.activeSelf)
				{
					rhand.transform.GetChild(i).gameObject.SetActive(true);
				}
			} 

			GameObject pvpGun = rhand.transform.GetComponentInChildren<PvpGun>().gameObject;
			pvpGun.SetActive(!m_changeRPG);

			RPGGun rpgGun = rhand.transform.GetComponentInChildren<RPGGun>();
			SharedBool m_reviving = Owner.GetVariable("m_reviving") as SharedBool;
			if(m_reviving.Value)
			{
				if(rpgGun != null)
				{
					rpgGun.RPGDestoryByCustom();
				}
			}else{
				rpgGun.gameObject.SetActive(m_changeRPG);
			}

			return TaskStatus.Success;
		}
    }
}
