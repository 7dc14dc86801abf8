/*
 * Drives the PVE lobby screen. The player picks a map and difficulty there, sees progress and
 * weapon-debris status, crafts a weapon from debris, and waits through a timed matching phase
 * before the level loads. Awake caches every widget by hierarchy path, and OnEnable wires the
 * buttons and picks a default selection. Refresh and MapRefresh redraw from PveManager, whose
 * current checkpoint and difficulty fields hold the shared selection. Enter starts a timer that
 * Update advances until EnterPVE spends a challenge and loads the loading scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PVECanvas :MonoBehaviour
{
    private Button m_ordinaryButton;
    private Button m_easyButton;
    private Button m_InstruButton;
    private Button m_ordinarylock;
    private Button m_CancelMatch;
    private Button m_Enter;
    private Button m_difficultButton;
    private Button m_City;
    private Button m_difficultLock;
    private Button m_Enterlock;
    private Button m_synthetic;

    private Image m_Select;
    private Image m_difficultyTex;
    private Image m_tagTex;
    private Image m_easyselectedBg;
    private Image m_difficultSelectedBg;
    private Image m_ordinarySelectedBg;
    private Image m_weaponsIco;
    private Image m_AwardBorder;
    private Image m_AwardTitle;
    private Image m_AwardIco;
    private Image m_have;

    private Text m_ExpectTime;
    private Text m_WaitingTime;
    private Text m_Num;
    private Text m_DebrisNum;
    private Text m_AwardNum;
    private Text m_weaponsName;

    private GridLayoutGroup m_container;
    private GridLayoutGroup m_Grid;

    private Transform m_Panel;
    private Transform m_RuleInfoPanel;
    private Transform m_Difficulty;
    private Transform m_Progress;
    private Transform m_Map;
    private Transform m_Matching;
    private Transform m_Model;
    private Transform m_ModelScroll;
    private Transform m_weapons;

    /// <summary>
    /// m_matchingTime is only the figure shown as the expected wait. m_finalityTime is the
    /// threshold Update compares against, and m_curTime counts the elapsed seconds.
    /// </summary>
    private ObscuredFloat m_matchingTime = 0f;
    private ObscuredFloat m_curTime = 0;
    private ObscuredFloat m_finalityTime = 0;
    private ObscuredBool m_IsBegin = false;

    /// <summary>
    /// Collected once in Awake from the Progress node; MapRefresh re-initializes each item.
    /// </summary>
    private Progressitem[] m_progressItem;

    private PveManager m_pveManager;

    /// <summary>
    /// Last whole second written to m_ExpectTime, so the label is set only when the second changes.
    /// </summary>
    int m_lastTimeInt;

    /// <summary>
    /// Filled by DebrisRefresh from PveManager and read by the crafting and award code.
    /// </summary>
    PveManager.PevWeaponsDebrisInfo m_WpnDebrisInfo;

    void Awake()
    {
        // Every lookup depends on the prefab hierarchy; a renamed or missing child makes Find
        // return null and the following GetComponent call throw.
        m_Panel                 = transform.Find("Panel").GetComponent<Transform>();
        m_RuleInfoPanel         = transform.Find("RuleInfoPanel").GetComponent<Transform>();
        m_Difficulty            = transform.Find("Panel/Difficulty").GetComponent<Transform>();
        m_Progress              = transform.Find("Panel/Map/Progress").GetComponent<Transform>();
        m_Map                   = transform.Find("Panel/Map").GetComponent<Transform>();
        m_Matching              = transform.Find("Matching").GetComponent<Transform>();
        m_Model                 = transform.Find("Panel/Model").GetComponent<Transform>();
        m_ModelScroll           = transform.Find("Panel/Model/ModelScroll").GetComponent<Transform>();
        m_weapons               = transform.Find("Panel/Map/weapons").GetComponent<Transform>();

        m_ordinaryButton        = transform.Find("Panel/Difficulty/container/ordinaryButton").GetComponent<Button>();
        m_easyButton            = transform.Find("Panel/Difficulty/container/easyButton").GetComponent<Button>();
        m_InstruButton          = transform.Find("Panel/Map/InstruButton").GetComponent<Button>();
        m_ordinarylock          = transform.Find("Panel/Difficulty/container/ordinaryButton/lock").GetComponent<Button>();
        m_CancelMatch           = transform.Find("Matching/CancelMatch").GetComponent<Button>();
        m_Enter                 = transform.Find("Panel/Enter").GetComponent<Button>();
        m_difficultButton       = transform.Find("Panel/Difficulty/container/difficultButton").GetComponent<Button>();
        m_City                  = transform.Find("Panel/Model/ModelScroll/Grid/City").GetComponent<Button>();
        m_difficultLock         = transform.Find("Panel/Difficulty/container/difficultButton/lock").GetComponent<Button>();
        m_Enterlock             = transform.Find("Panel/Enter/lock").GetComponent<Button>();
        m_synthetic             = m_weapons.Find("synthetic").GetComponent<Button>();

        m_Select                = transform.Find("Panel/Model/ModelScroll/Grid/City/Select").GetComponent<Image>();
        m_easyselectedBg        = transform.Find("Panel/Difficulty/container/easyButton/selectedBg").GetComponent<Image>();
        m_difficultyTex         = transform.Find("Matching/difficultyTex").GetComponent<Image>();
        m_tagTex                = transform.Find("Matching/tagTex").GetComponent<Image>();
        m_difficultSelectedBg   = transform.Find("Panel/Difficulty/container/difficultButton/selectedBg").GetComponent<Image>();
        m_ordinarySelectedBg    = transform.Find("Panel/Difficulty/container/ordinaryButton/selectedBg").GetComponent<Image>();
        m_weaponsIco            = m_weapons.Find("ico").GetComponent<Image>();
        
        m_AwardBorder           =transform.Find("AwardBorder").GetComponent<Image>();
        m_AwardTitle            =transform.Find("AwardBorder/title").GetComponent<Image>();
        m_AwardIco              =transform.Find("AwardBorder/Diamond/ico").GetComponent<Image>();

        m_have                  = transform.Find("Panel/Map/weapons/have").GetComponent<Image>();
        
        m_ExpectTime            =transform.Find("Matching/ExpectTime").GetComponent<Text>();
        m_WaitingTime           =transform.Find("Matching/WaitingTime").GetComponent<Text>();
        m_Num                   =transform.Find("Panel/Enter/Num").GetComponent<Text>();
        m_DebrisNum             =m_weapons.Find("DebrisNum").GetComponent<Text>();
        m_AwardNum              =transform.Find("AwardBorder/Diamond/num").GetComponent<Text>();
        m_weaponsName           =transform.Find("Panel/Map/weapons/name").GetComponent<Text>();

        m_container             =transform.Find("Panel/Difficulty/container").GetComponent<GridLayoutGroup>();
        m_Grid                  =transform.Find("Panel/Model/ModelScroll/Grid").GetComponent<GridLayoutGroup>();

        m_pveManager            = PveManager.Instance;
        m_progressItem          = m_Progress.GetComponentsInChildren<Progressitem>();

        // Panels meant to appear on demand start hidden. The ordinary and difficult lock overlays
        // keep their prefab state, and only Refresh ever hides them.
        m_RuleInfoPanel         .gameObject.SetActive(false);
        m_Matching              .gameObject.SetActive(false);
        m_easyselectedBg        .gameObject.SetActive(false);
        m_difficultSelectedBg   .gameObject.SetActive(false);
        m_ordinarySelectedBg    .gameObject.SetActive(false);
        m_Enterlock             .gameObject.SetActive(false);
        m_AwardBorder           .gameObject.SetActive(false);
        m_have                  .gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // OnDisable clears these with RemoveAllListeners, so enabling the panel again does not
        // stack duplicate handlers.
        m_synthetic.onClick.AddListener(ResponseSynthetic);
        m_InstruButton.onClick.AddListener(ResponseInstruButton);
        m_difficultButton.onClick.AddListener(ResponseDifficultButton);
        m_ordinaryButton.onClick.AddListener(ResponseOrdinaryButton);
        m_easyButton.onClick.AddListener(ResponseEasyButton);
        m_Enter.onClick.AddListener(ResponseEnter);
        m_CancelMatch.onClick.AddListener(ResponseCancelMatch);
        m_City.onClick.AddListener(ResponseCity);

        // Selects the city map whenever the panel opens; it redraws only if another map was
        // selected.
        ResponseCity();

        // Preselects the hardest difficulty that is open. Ordinary progress of 6 or more picks
        // difficult, otherwise simple progress of 6 or more picks ordinary, otherwise easy.
        if (m_pveManager.GetProgress(m_pveManager.m_CurCheckpoint, PveManager.Difficulty.ordinary) >= 6)
            ResponseDifficultButton();
        else if (m_pveManager.GetProgress(m_pveManager.m_CurCheckpoint, PveManager.Difficulty.simple) >= 6)
            ResponseOrdinaryButton();
        else
            ResponseEasyButton();
        
        // Refresh runs MapRefresh itself, so the map is redrawn even when the selection calls
        // above changed nothing.
        Refresh();

        // MAINMENUBACK is aimed at this transform, while PVEREFRESH is global, so other code can
        // ask the panel to redraw.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, back);
        vp_GlobalEvent.Register(EventName.PVEREFRESH, Refresh);
    }

    void OnDisable()
    {
        m_InstruButton.onClick.RemoveAllListeners();
        m_difficultButton.onClick.RemoveAllListeners();
        m_ordinaryButton.onClick.RemoveAllListeners();
        m_easyButton.onClick.RemoveAllListeners();
        m_Enter.onClick.RemoveAllListeners();
        m_CancelMatch.onClick.RemoveAllListeners();
        m_City.onClick.RemoveAllListeners();
        m_synthetic.onClick.RemoveAllListeners();

        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, back);
        vp_GlobalEvent.Unregister(EventName.PVEREFRESH, Refresh);
    }

    public void Refresh()
    {
        MapRefresh();


        // Unlocks cascade. The difficult lock is hidden only when simple and ordinary progress
        // both reach 6, and this method never shows a lock again.
        if (m_pveManager.GetProgress(m_pveManager.m_CurCheckpoint, PveManager.Difficulty.simple) >= 6)
        {
            m_ordinarylock.gameObject.SetActive(false);
            if (m_pveManager.GetProgress(m_pveManager.m_CurCheckpoint, PveManager.Difficulty.ordinary) >= 6)
            {
                m_difficultLock.gameObject.SetActive(false);
            }
        }

        m_Num.text = PveManager.Instance.GetCurNumberChallenges().ToString();
        // With zero or fewer challenges left, the lock overlay covers Enter.
        if (PveManager.Instance.GetCurNumberChallenges() <= 0)

        {
            m_Enterlock.gameObject.SetActive(true);
        }
        else
        {
            m_Enterlock.gameObject.SetActive(false);
        }

    }

    void MapRefresh()
    {
        for (int i = 0; i < m_progressItem.Length; ++i)
        {
            // Every item gets the same value: GetProgress() for the current selection, cast to
            // int.
            m_progressItem[i].init((int)m_pveManager.GetProgress());
        }

        DebrisRefresh();
    }

    void DebrisRefresh()
    {
        // InitCurInfo runs before any field is read, so the sprite, names and counts below are
        // current.
        PveManager.Instance.WpnDebrisInfo.InitCurInfo();
        m_WpnDebrisInfo = PveManager.Instance.WpnDebrisInfo;
        m_weaponsIco.sprite = m_WpnDebrisInfo.m_WeaponsSprite;
        m_weaponsName.text = string.Format("{0} {1}", m_WpnDebrisInfo.m_WeaponsName, m_WpnDebrisInfo.m_WeaponsTypeName);

        // A GetSameGun result of 0 counts as not owning the weapon. The counter then shows
        // current/needed debris, such as 8/10, and crafting appears only once the count reaches
        // the requirement.
        if (GunDataManager.Instance.GetSameGun((int)m_WpnDebrisInfo.m_WeaponsIdInt) == 0)
        {
            m_have.gameObject.SetActive(false);
            m_DebrisNum.text = string.Format("{0}/{1}", m_WpnDebrisInfo.m_CurDebrisNum, m_WpnDebrisInfo.m_debrisNeedNum);
            if (m_WpnDebrisInfo.m_CurDebrisNum >= m_WpnDebrisInfo.m_debrisNeedNum)
            {
                m_synthetic.gameObject.SetActive(true);
            }
            else
            {
                m_synthetic.gameObject.SetActive(false);
            }
        }
        else
        {
            // When the weapon is owned, the have marker shows and the crafting button ends up
            // hidden.
            m_synthetic.gameObject.SetActive(true);
            m_have.gameObject.SetActive(true);
            m_synthetic.gameObject.SetActive(false);
        }
            
    }

    void back()
    {
        MainFunc.back();
    }

    void ResponseCity()
    {
        // Changing the map redraws progress and debris; selecting the current map again does
        // nothing.
        if (m_pveManager.m_CurCheckpoint != PveManager.Checkpoint.city)
        {
            m_pveManager.m_CurCheckpoint = PveManager.Checkpoint.city;
            MapRefresh();
        }
    }

    /// <summary>
    /// Same as ResponseCity for the jungle map, but public and not wired to any button in OnEnable.
    /// </summary>
    public void ResponseJungle()
    {
        if (m_pveManager.m_CurCheckpoint != PveManager.Checkpoint.jungle)
        {
            m_pveManager.m_CurCheckpoint = PveManager.Checkpoint.jungle;
            MapRefresh();
        }
    }

    void ResponseInstruButton()
    {
        m_RuleInfoPanel.gameObject.SetActive(true);
    }

    void ResponseDifficultButton()
    {
        // Redraws only when the difficulty changes but always moves the selection highlight, which
        // is why OnEnable can call it just to sync the highlight.
        if (m_pveManager.m_CurDifficulty != PveManager.Difficulty.difficult)
        {
            m_pveManager.m_CurDifficulty = PveManager.Difficulty.difficult;
            MapRefresh();
        }

        m_easyselectedBg.gameObject.SetActive(false);
        m_difficultSelectedBg.gameObject.SetActive(true);
        m_ordinarySelectedBg .gameObject.SetActive(false);
    }

    void ResponseOrdinaryButton()
    {
        if (m_pveManager.m_CurDifficulty != PveManager.Difficulty.ordinary)
        {
            m_pveManager.m_CurDifficulty = PveManager.Difficulty.ordinary;
            MapRefresh();
        }
       
        m_easyselectedBg.gameObject.SetActive(false);
        m_difficultSelectedBg.gameObject.SetActive(false);
        m_ordinarySelectedBg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike the other difficulty handlers, this one redraws the map on every call.
    /// </summary>
    void ResponseEasyButton()
    {
        if (m_pveManager.m_CurDifficulty != PveManager.Difficulty.simple)
        {
            m_pveManager.m_CurDifficulty = PveManager.Difficulty.simple;
        }              

        m_easyselectedBg.gameObject.SetActive(true);
        m_difficultSelectedBg.gameObject.SetActive(false);
        m_ordinarySelectedBg.gameObject.SetActive(false);
        MapRefresh();
    }

    void ResponseSynthetic()
    {
        // Checks ownership and debris count again at press time instead of relying on the button's
        // visibility. It then spends the required debris, grants one weapon, shows the award popup
        // and broadcasts PLAYERDATACHANGE.
        if (GunDataManager.Instance.GetSameGun((int)m_WpnDebrisInfo.m_WeaponsIdInt) == 0)
        {
            if (m_WpnDebrisInfo.m_CurDebrisNum >= m_WpnDebrisInfo.m_debrisNeedNum)
            {

                // AddDebris receives a negative amount to spend debris; m_debrisId is a string,
                // and int.Parse throws if it is not numeric.
                PveManager.Instance.AddDebris(int.Parse(m_WpnDebrisInfo.m_debrisId), -m_WpnDebrisInfo.m_debrisNeedNum);
                GameDefine.ObjectInfo t_Object = new GameDefine
                    .ObjectInfo();
                t_Object.objectId       = (int)m_WpnDebrisInfo.m_WeaponsIdInt;
                t_Object.objectNum      = 1;
                t_Object.objectType     = GameDefine.EN_ObjectType.ObjectWeapen;
                AddObjectManager.Instance.AddObjectByObjectInfo(t_Object, 59);

                // AwardBorder ends with DebrisRefresh, so the debris counter and buttons are
                // redrawn after crafting.
                AwardBorder(0, m_WpnDebrisInfo.m_WeaponsIdS);
                vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
                DataReportManager.instance.PveDebrisChange(PveManager.Instance.WpnDebrisInfo.m_debrisName, m_WpnDebrisInfo.m_debrisNeedNum.ToString(), "1_0");
            }
        }
    }

    /// <summary>
    /// id 0 shows the crafted weapon, and id 1 shows debris as 'name xNum'. Any other id opens the
    /// popup with whatever sprites and text it last had. Both cases read m_WpnDebrisInfo, so an
    /// earlier DebrisRefresh must have set it.
    /// </summary>
    public void AwardBorder(int id, string weapon ,int Num = 0)
    {
        m_AwardBorder.gameObject.SetActive(true);
        m_AwardNum.gameObject.SetActive(true);

        switch (id)
        {
           case 0:
           {
               m_AwardIco.sprite = m_WpnDebrisInfo.m_WeaponsSprite;
               m_AwardIco.SetNativeSize();
               m_AwardTitle.sprite = IconManager.Instance.GetSpriteByImgName("PVE/star_synthetic");
               m_AwardTitle.SetNativeSize();
               m_AwardNum.text = string.Format("{0}", m_WpnDebrisInfo.m_WeaponsName);
           }
           break;
           case 1:
           {
               m_AwardIco.sprite = m_WpnDebrisInfo.m_debrisSprite;
               m_AwardIco.SetNativeSize();
               m_AwardTitle.sprite = IconManager.Instance.GetSpriteByImgName("PVE/star_first");
               m_AwardTitle.SetNativeSize();
               m_AwardNum.text = string.Format("{0} x{1}", m_WpnDebrisInfo.m_debrisName, Num);
           }
           break;
        }

        DebrisRefresh();
    }

   void ResponseEnter()
   {
      m_Matching.gameObject.SetActive(true);
      MatchingTime();
   }

   void MatchingTime()
   {
       // The int overload of Random.Range excludes its upper bound, so each value is a whole
       // number from 5 to 14. They are drawn separately, so the shown wait and the real one can
       // differ.
       m_matchingTime    = UnityEngine.Random.Range(5, 15);
       m_finalityTime     = UnityEngine.Random.Range(5, 15);

       // Sprite names are built from the enum values of the current checkpoint and difficulty, so
       // an icon must exist for each value.
       m_tagTex        .sprite = IconManager.Instance.GetSpriteByImgName(string.Format("PVE/PVE_Matching_text{0}",(int)PveManager.Instance.m_CurCheckpoint));
       m_difficultyTex .sprite = IconManager.Instance.GetSpriteByImgName(string.Format("PVE/PVEV_diff{0}", (int)PveManager.Instance.m_CurDifficulty));

       // In the editor and in debug builds the real wait is 0, so the first Update after Enter
       // goes straight to EnterPVE.
       if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Debug.isDebugBuild)
           m_finalityTime = 0;

       m_WaitingTime   .text = string.Format("0:{0}", m_matchingTime);
       m_curTime             = 0;
       m_IsBegin             = true;
   }

   void Update()
   {
       if (m_IsBegin)
       {
           m_curTime    += Time.deltaTime;
           // Updates the label only when the whole second changes: 2.97 becoming 3.01 sets 0:3.
           // The '0:' prefix is fixed and does not roll over into minutes.
           if ((int)m_curTime != m_lastTimeInt)
           {
               m_lastTimeInt = (int)m_curTime;
               m_ExpectTime.text = string.Format("0:{0}", m_lastTimeInt);
           }

           // m_IsBegin is cleared before EnterPVE, so each match calls it at most once.
           if (m_curTime >= m_finalityTime)
           {
               m_IsBegin = false;
               m_curTime = 0;
               EnterPVE();
           }
       }
   }

   void EnterPVE()
   {
        // Proceeds only when SetCurNumberChallenges returns true; on false nothing loads, and the
        // matching panel stays open with the timer stopped.
        if (PveManager.Instance.SetCurNumberChallenges())
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Pve);
            // Mode and level state are set on GlobalLevelData and PveManager before
            // Application.LoadLevel switches to the loading scene.
            GlobalLevelData.Instance.SetScrollLevelCount(0);
            PveManager.Instance.InitializeData();
            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 6);

            Application.LoadLevel("loading");
        }

   }

   /// <summary>
   /// Hides the matching panel and stops the timer in Update; the challenge count is untouched
   /// because EnterPVE never ran.
   /// </summary>
   void ResponseCancelMatch()
   {
       m_Matching.gameObject.SetActive(false);
       m_curTime    = 0;
       m_IsBegin = false;
   }
}
