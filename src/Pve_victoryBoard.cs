/*
 * Shows the PvE end-of-run screen: a success or failure banner first, then, after two real-time
 * seconds, the victory board with each player's result and drops. Refresh runs on every enable,
 * reading the team, drop amounts and MVP score from PveManager and granting the boss drops the run
 * earned. The END_PVE_SHOW event then calls Init to pick the banner and start the timer that
 * Update polls. The quit button tears down battle state and loads the menu through the loading
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Pve_victoryBoard : MonoBehaviour
{
	 private Button m_QuitButton;  //离开按钮
	 private Image m_difficulty;   //副本难度
	 private Image m_checkpoint;   //副本关卡
	 private GridLayoutGroup m_playerGrid;//玩家格子布局
	 private List<PveVictoryPlayerItme>m_playerItme;//玩家项

     private List<PveRoleData> PlayerTeam;

     /// <summary>
     /// Three slots, one per boss, indexed the same way as the boss_N_drop columns.
     /// </summary>
     private ObscuredString[] m_itemID = new ObscuredString[3];//掉落物品id
     private ObscuredInt[] m_itemNum = new ObscuredInt[3];//掉落物品数量

	 private GameObject m_endBoard;//结算面板
	 private GameObject m_victoryBoard;//胜利界面

	 private GameObject m_success;//成功
	 private GameObject m_fail;//失败

     private ObscuredBool m_startCount = false;//开始计时
     /// <summary>
     /// Holds the realtimeSinceStartup value at which Init started the countdown.
     /// </summary>
     private ObscuredFloat m_countTime = 0f;

	 private void Awake ()
	 {
		  m_QuitButton = transform.Find ("VictoryBoard/QuitButton").GetComponent (typeof(Button)) as Button;
		  m_difficulty = transform.Find ("VictoryBoard/difficulty").GetComponent (typeof(Image)) as Image;
		  m_checkpoint = transform.Find ("VictoryBoard/checkpoint").GetComponent (typeof(Image)) as Image;
		  m_playerGrid = transform.Find ("VictoryBoard/playerGrid").GetComponent (typeof(GridLayoutGroup)) as GridLayoutGroup;
		  m_playerItme = new List<PveVictoryPlayerItme> ();
          for (int i = 0; i < 3; i++)
          {
              PveVictoryPlayerItme item = m_playerGrid.transform.Find(string.Format("playerItme{0}", i)).GetComponent(typeof(PveVictoryPlayerItme)) as PveVictoryPlayerItme;
              m_playerItme.Add(item);
          }
		  m_endBoard = transform.Find ("EndBoard").gameObject;
		  m_victoryBoard = transform.Find ("VictoryBoard").gameObject;
		  m_success = transform.Find ("EndBoard/Success").gameObject;
		  m_fail = transform.Find ("EndBoard/Fail").gameObject;
	 }

	 private void OnEnable ()
	 {
		  m_QuitButton.onClick.AddListener (ResponseQuitButton);
          vp_GlobalEvent<ObscuredBool>.Register(EventName.END_PVE_SHOW, Init);
          Refresh();
	 }

	 private void OnDisable ()
	 {
		  m_QuitButton.onClick.RemoveAllListeners ();
          vp_GlobalEvent<ObscuredBool>.Unregister(EventName.END_PVE_SHOW, Init);
	 }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_isVictory"></param>
     private void  Init(ObscuredBool _isVictory)
    {
        // Runs the component lookups itself when the references are still unset, so m_success and
        // m_fail exist before use.
        if (m_QuitButton == null)
        {
            Awake();
        }
        m_success.SetActive(_isVictory);
        m_fail.SetActive(!_isVictory);
        m_startCount = true;
        m_countTime = Time.realtimeSinceStartup;
     }

	 private void Update ()
	 {
		  if (m_startCount)
		  {
			   // Real time is used so the delay still elapses while Time.timeScale is zero.
			   // Example: if Init runs at 30.0 s, the boards switch on the first frame at or after
			   // 32.0 s.
			   float dtTime = Time.realtimeSinceStartup;
			   if ((dtTime - 2f) >= (float)m_countTime)
			   {
				   m_startCount = false;
				   m_countTime = 0f;
				   m_endBoard.SetActive (false);
				   m_victoryBoard.SetActive (true);
			   }
          }
	 }

    private void Refresh()
    {
        PlayerTeam = PveManager.Instance.PlayerTeam;
                //获取掉落道具
        for (int i = 0; i < 3; i++)
        {
            // Every slot gets the same debris id; only the amount differs, read from the
            // boss_1_drop to boss_3_drop columns of the current mode.
            m_itemID[i] = PveManager.Instance.WpnDebrisInfo.m_debrisId;
            m_itemNum[i] = pve_level_mode.Instance().getIntById(PveManager.Instance.GetModeId(), string.Format("boss_{0}_drop", i + 1));
        }
        //-获取mvp分数
        int maxScore = 0;
        for (int i = 0; i < PveManager.Instance.PlayerTeam.Count; i++)
        {
            int score = (int)PveManager.Instance.PlayerTeam[i].m_score;
            if (score > maxScore)
            {
                maxScore = score;
            }
        }
        //-遍历环视列表
        for (int i = 0; i < 3; i++)
        {
            if (maxScore == PlayerTeam[i].m_score)
            {
                m_playerItme[i].Refresh(PlayerTeam[i],m_itemID,m_itemNum, true);
            }
            else
            {
                m_playerItme[i].Refresh(PlayerTeam[i],m_itemID,m_itemNum, false);
            }
        }
        OfferingPrizes();
        //更新副本头像
        m_checkpoint.sprite = IconManager.Instance.GetSpriteByImgName(string.Format("PVE/PVEV_model{0}", (int)PveManager.Instance.m_CurCheckpoint));
        m_difficulty.sprite = IconManager.Instance.GetSpriteByImgName(string.Format("PVE/PVEV_diff{0}", (int)PveManager.Instance.m_CurDifficulty));
    }
    /// <summary>
    /// 发放奖品
    /// </summary>
    private void OfferingPrizes()
    {
        for (int i = 0; i < 3; i++)
        {
            // Boss i+1 counts as beaten once the wave index reaches 2, 4 or 6. Example:
            // PveWaveIndex 5 grants the drops of bosses 1 and 2 only.
            if (PveManager.Instance.PveWaveIndex >= ((i + 1) * 2))//打败第几个boss，就发第几个boss的道具
            {
                PveManager.Instance.AddDebris(int.Parse(m_itemID[i]), m_itemNum[i]);
                string location = string.Format("0_{0}_{1}_{2}", (int)PveManager.Instance.m_CurDifficulty, (int)PveManager.Instance.m_CurCheckpoint, " ");
                DataReportManager.instance.PveDebrisChange(PveManager.Instance.WpnDebrisInfo.m_debrisName,((int)m_itemNum[i]).ToString(), location);
            }
        }
        // Progress is saved even when no boss was beaten.
        PveManager.Instance.SetProgress(PveManager.Instance.PveWaveIndex);
    }

     private void ResponseQuitButton ()
	 {
          // Resets statistics, sets the menu as the scene after loading, and resumes the paused
          // game before the loading scene takes over.
          GameStatistics.ResetData ();
		  GlobalLevelData.Instance.m_nextScene = "MenuScene";

		  GlobalData.m_isExitFormBattle = true;
		  Application.LoadLevel ("loading");
		  PauseGameManager.Instance ().ResumeGame ();
		  AudioMusicManager.ClearPool ();
          //玩家数据管理
          PlayerDataManager.GetInstance().BattleOver();
    }
 }
