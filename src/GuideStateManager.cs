/*
 * Tracks guide-related game state: three persisted int flags, one select-mode flag that is not
 * saved, per-level lists of object names that met a condition, and read-only checks that query the
 * purchase, weapon, gun and skill systems. GameStartInit fills the persisted flags through
 * GuideSaveManager. Each set method writes 1 to its flag and then saves all three flags together.
 * LevelStartClearState empties the lists when a level starts.
 */
using System.Collections.Generic;

public class GuideStateManager
{
	protected static GuideStateManager m_Instance;
	/// <summary>
	/// Add allows duplicates, and each is-check scans its list for an exact string match. Once
	/// added, a name keeps matching until the next LevelStartClearState.
	/// </summary>
	private List<string> JerricanBomb=new List<string>();//油桶-高爆
	private List<string> BillboardCanDrop=new List<string>();//广告牌
	private List<string> EnemyDie=new List<string>();//敌人死亡

	public GuideStateManager()
	{
	}

	public static GuideStateManager Instance()
	{
		if(m_Instance==null)
		{
			m_Instance=new GuideStateManager();
		}
		
		return m_Instance;
	}
        public int isLevelUpWpn
        {
            get;
            set;
        }
		public int isYetSendDiamond1{//是否发放了钻石和狙击步枪
			get;
			set;
		}
        public int isLevelUpEquip
        {
            get;
            set;
        }
        /// <summary>
        /// This flag is not among the values GuideSaveManager saves, so it lasts only for the
        /// running session.
        /// </summary>
        public bool isSelectModeOver
        {
            get;
            set;
        }
	public void GameStartInit()
	{
		GuideSaveManager.Instance().loadStateData();
	}

        public void setLevelUpWpnTrue()
        {
            this.isLevelUpWpn = GuideConst.state_true;
            GuideSaveManager.Instance().saveStateData();
        }

		public void setYetSendDiamond1(){
			this.isYetSendDiamond1=GuideConst.state_true;
			GuideSaveManager.Instance().saveStateData();
		}
        public void setLevelUpEquip()
		{
            this.isLevelUpEquip = GuideConst.state_true;
            GuideSaveManager.Instance().saveStateData();
        }

        public bool isHaveYellowAK()
        {
            if (BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_YellowAK47))
            {
                return true;
            }
            return false;
        }
        public bool isHaveYellowM82A1()
        {
            if (BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_YellowM82A1))
            {
                return true;
            }
            return false;
        }
        public bool isHaveFQGift()
        {
            if (BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_FQGift))
            {
                return true;
            }
            return false;
        }
        public bool isHaveDRAGON()
        {
            if(BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_DRAGON))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The result is inverted: this returns true only when IsFirstStarAdvance reports false.
        /// </summary>
        public bool getIsWpnStar()
        {
            if (!WeaponDataManager.instance.IsFirstStarAdvance())
            {
                return true;
            }
            return false;
        }

		public bool getIsHaveSnipe(){
            if(GunDataManager.Instance.IsHaveGunByType(GuideConst.wpn_snipe_type))
            {
                return true;
            }
			return false;
		}
	
	
	
	public void LevelStartClearState(){
		JerricanBomb.Clear();
		BillboardCanDrop.Clear();
		EnemyDie.Clear();
		// This also resets GuideSystem's static m_isNoFight to false at the start of each level.
		GuideSystem.m_isNoFight=false;
	}
	
	public void AddJerricanBomb(string name){
		JerricanBomb.Add(name);
	}
	
	public bool isJerricanBomb(string name){
		for(int i=0;i<JerricanBomb.Count;i++){
			if(JerricanBomb[i]==name){
				return true;
			}
		}
		return false;
	}
	
	public void AddBillboardCanDrop(string name){
		BillboardCanDrop.Add(name);
	}
	
	public bool isBillboardCanDrop(string name){
		for(int i=0;i<BillboardCanDrop.Count;i++){
			if(BillboardCanDrop[i]==name){
				return true;
			}
		}
		return false;
	}
	
	public void AddEnemyDie(string name){
		EnemyDie.Add(name);
	}
	
	public bool isEnemyDie(string name){
		for(int i=0;i<EnemyDie.Count;i++){
			if(EnemyDie[i]==name){
				return true;
			}
		}
		return false;
	}
    public bool isSkillCD(){
       // Returns true only when the value sent back for SKILL_CD is 0 or below. For example, 2.5
       // gives false and 0 gives true.
       float skillCD= vp_GlobalEventReturn<float>.Send(EventName.SKILL_CD);
       if (  skillCD> 0)
       {
           return false;
       }
       return true;
    }
}
