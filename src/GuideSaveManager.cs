/*
 * Persists guide progress in Unity PlayerPrefs: three int flags that are read from and written
 * back to GuideStateManager, plus the current step of GuideSystem. Loading writes straight into
 * those other singletons, so until it runs their flags hold the default 0.
 */
using UnityEngine;

public class GuideSaveManager
{
	protected static GuideSaveManager m_Instance;

    public GuideSaveManager()
	{
	}

	public static GuideSaveManager Instance()
	{
		if(m_Instance==null)
		{
			m_Instance=new GuideSaveManager();
		}
		
		return m_Instance;
	}
        /// <summary>
        /// These are the PlayerPrefs key names. Renaming one leaves the values saved under the old
        /// key unread.
        /// </summary>
        private string m_isLevelUpWpn = "weaponUpgrade";
	private string m_yetSendDiamond1 = "yetSendDiamond1";
	private string m_step="step";
        private string m_levelUpEquip = "equipUpgrade";

        public void saveStateData(){
			PlayerPrefs.SetInt (m_isLevelUpWpn,GuideStateManager.Instance().isLevelUpWpn);
			PlayerPrefs.SetInt (m_yetSendDiamond1,GuideStateManager.Instance().isYetSendDiamond1);
            PlayerPrefs.SetInt(m_levelUpEquip, GuideStateManager.Instance().isLevelUpEquip);
		}

		public void loadStateData(){
			GuideStateManager.Instance().isLevelUpWpn=PlayerPrefs.GetInt (m_isLevelUpWpn);
			GuideStateManager.Instance().isYetSendDiamond1=PlayerPrefs.GetInt (m_yetSendDiamond1);
            GuideStateManager.Instance().isLevelUpEquip = PlayerPrefs.GetInt(m_levelUpEquip);
		}
		
		public void saveStep(){
			PlayerPrefs.SetInt (m_step,GuideSystem.Instance().getStep());
		}
		
		public void loadSetp(){
			// A missing key reads as 0. So on a first run, or whenever the stored value is below
			// 1, the step starts at 1.
			int setp=PlayerPrefs.GetInt(m_step);
			if(setp<1){
				setp=1;
			}
			GuideSystem.Instance().setStep(setp);
		}
}
