/*
 * Main menu controller that owns the help, about, update, settings, new-player gift, info and
 * character shop panels, finds them all in Awake and starts them hidden. Button listeners and the
 * CHECK_VERSION_UPDATE and SHOW_UPDATE handlers are attached in OnEnable and removed in OnDisable.
 * On the first Start for a returning player it pops one notice board per notice, then sets
 * GlobalData.m_inGame so later Starts skip this. Opening the character shop primes
 * CharacterBuyPanel's index and hero ID; closing it restores the saved role if another hero was
 * being browsed.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainUIPanel : MonoBehaviour
{
    private Transform m_HelpPanel;              //帮助面板
    private Transform m_AboutPanel;             //关于游戏面板
    private Transform m_UpdateInfoPanel;        //更新面板
    private Transform m_SettingPanel;               //设置界面面板
    private Transform m_NewPlayerGiftPanel;     //新手礼包界面
    private Transform m_PanelInfo;              //说明栏界面
    private Transform m_CharacterBuy;           //角色购买界面

    private CharacterBuyPanel m_characterBuyPanel;

    private Button m_CdKeyB;
    private Button m_HelpB;
    private Button m_AboutGameB;

    private Button m_HelpCloseB;
    private Button m_AboutGameCloseB;
    private Button m_SettingCloseB;

    private Text m_updateInfoT;     //更新信息显示



    void Awake()
    {
        m_HelpPanel = transform.Find("HelpPanel").GetComponent<Transform>();        //获取帮助面板
        m_AboutPanel = transform.Find("AboutPanel").GetComponent<Transform>();      //获取关于游戏面板
        m_UpdateInfoPanel = transform.Find("UpdateInfoPanel").GetComponent<Transform>();        //获取更新面板
        m_SettingPanel = transform.Find("SettingPanel").GetComponent<Transform>();                  //获取设置面板
        m_NewPlayerGiftPanel = transform.Find("NewPlayerGiftPanel").GetComponent<Transform>();      //获取新手礼包面板
        m_PanelInfo = transform.Find("PanelInfo").GetComponent<Transform>();                        //获取说明栏面板
        m_CharacterBuy = transform.Find("CharacterBuy").GetComponent<Transform>();                  //获取角色购买面板

        // The settings panel hosts the CD key, help and about buttons plus its own back button;
        // the help and about panels each have a back button of their own.
        m_CdKeyB = m_SettingPanel.Find("bg/CdKey").GetComponent<Button>();
        m_HelpB = m_SettingPanel.Find("bg/Help").GetComponent<Button>();
        m_AboutGameB = m_SettingPanel.Find("bg/AboutGame").GetComponent<Button>();

        m_HelpCloseB = m_HelpPanel.Find("bg/back").GetComponent<Button>();
        m_AboutGameCloseB = m_AboutPanel.Find("bg/back").GetComponent<Button>();
        m_SettingCloseB = m_SettingPanel.Find("bg/back").GetComponent<Button>();
        m_updateInfoT = transform.Find("UpdateInfoPanel/bg/scrollrect/updateInfo").GetComponent<Text>();
        m_characterBuyPanel = m_CharacterBuy.GetComponent<CharacterBuyPanel>();
        m_HelpPanel.gameObject.SetActive(false);
        m_AboutPanel.gameObject.SetActive(false);
        m_UpdateInfoPanel.gameObject.SetActive(false);
        m_SettingPanel.gameObject.SetActive(false);
        m_NewPlayerGiftPanel.gameObject.SetActive(false);
        m_PanelInfo.gameObject.SetActive(false);
        m_CharacterBuy.gameObject.SetActive(false);
    }

    void Start()
    {
        // Notice boards pop only when the player is not new, m_inGame is still false and there is
        // at least one notice.
        if (GlobalData.m_isNewPlayer == false && GlobalData.m_inGame == false)
        {
            if (NoticeBoardData.Instance.NoticeList.Count > 0)
            {
                PopUpdateBoard();
            }
        }
    }

    void OnEnable()
    {
        m_CdKeyB.onClick.AddListener(ResponseCdKey);
        m_HelpB.onClick.AddListener(ResponseHelp);      //帮助界面按钮响应
        m_AboutGameB.onClick.AddListener(ResponseAboutGame);    //关于游戏界面按钮响应

        m_HelpCloseB.onClick.AddListener(backSettingPanel);
        m_AboutGameCloseB.onClick.AddListener(backSettingPanel); //关闭关于游戏
        m_SettingCloseB.onClick.AddListener(CloseSettingPanel);     //关闭游戏设置

        vp_GlobalEvent.Register(EventName.CHECK_VERSION_UPDATE, OpenUpdateInfoPanel);   //监听-    检查更新
        vp_GlobalEvent<int>.Register(EventName.SHOW_UPDATE, ShowUpdateBoard);
    }

    void OnDisable()
    {
        // RemoveAllListeners also drops any listeners added to these buttons elsewhere at runtime,
        // not only the ones OnEnable added.
        m_CdKeyB.onClick.RemoveAllListeners();
        m_HelpB.onClick.RemoveAllListeners();       //取消监听
        m_AboutGameB.onClick.RemoveAllListeners();  //取消监听
        m_HelpCloseB.onClick.RemoveAllListeners();
        m_AboutGameCloseB.onClick.RemoveAllListeners();
        m_SettingCloseB.onClick.RemoveAllListeners();
        vp_GlobalEvent.Unregister(EventName.CHECK_VERSION_UPDATE, OpenUpdateInfoPanel); //取消监听-    检查更新
        vp_GlobalEvent<int>.Unregister(EventName.SHOW_UPDATE, ShowUpdateBoard);
    }

    //----------------------------------------------------------------------------------------------------------------
    //打开升级界面，有新版本才会打开
    public void OpenUpdateInfoPanel()
    {
        // Shown at most once per version: the version is recorded before the text lookup, so a
        // version whose Description is -1 is also marked as seen and never opens the panel.
        if (GlobalData.m_lastversion != FunctionSwitch.VERSION && !GlobalData.m_isNewPlayer)
        {
            GlobalData.m_lastversion = FunctionSwitch.VERSION;
            if (announcement.Instance().getById(FunctionSwitch.VERSION, "Description") != "-1")
            {
                m_UpdateInfoPanel.gameObject.SetActive(true);
                m_updateInfoT.text = announcement.Instance().getById(FunctionSwitch.VERSION, "Description").Replace("&" , "\n"); //打开后更新信息显示
            }
        }
    }
    private void PopUpdateBoard()
    {
        // Each ShowPopUI call must add an entry to NoticeBoardList, because the list is indexed
        // with i right after the call.
        NoticeBoardData.Instance.NoticeBoardList.Clear();
        if (NoticeBoardData.Instance.NoticeList.Count > 0)
        {
            for (int i = 0; i < NoticeBoardData.Instance.NoticeList.Count; i++)
            {
                   PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NoticeBoard, true);
                // Only the first board stays visible; the others stay hidden until ShowUpdateBoard
                // reveals them.
                if (i != 0)
                    NoticeBoardData.Instance.NoticeBoardList[i].parent.gameObject.SetActive(false);
                // Each board gets its notice and its 1-based number i + 1; no receiver is
                // required.
                vp_TargetEvent<NoticeBoardData.NoticeData, int>.Send(NoticeBoardData.Instance.NoticeBoardList[i], EventName.UPDATE_NOTICE, NoticeBoardData.Instance.NoticeList[i], i + 1, vp_TargetEventOptions.DontRequireReceiver);

            }
        }
        // Marks the notices as shown so Start does not pop them again.
        GlobalData.m_inGame = true;
    }

    private void ShowUpdateBoard(int _num)
    {
        // _num is a 0-based list index while boards receive 1-based numbers, so passing the number
        // of the board at index i reveals the board at index i + 1; for example, 1 shows the
        // second board.
        NoticeBoardData.Instance.NoticeBoardList[_num].parent.gameObject.SetActive(true);
    }

    //---------------------------------------------------------------------------------------------------------------
    //打开设置面板
    public void OpenSettingPanel()
    {
        m_SettingPanel.gameObject.SetActive(true);
    }

    //---------------------------------------------------------------------------------------------------------------
    //返回设置面板
    public void backSettingPanel()
    {
        // Shared by the help and about back buttons, so it hides both panels regardless of which
        // one was open.
        m_SettingPanel.gameObject.SetActive(true);
        m_HelpPanel.gameObject.SetActive(false);
        m_AboutPanel.gameObject.SetActive(false);
    }


    //---------------------------------------------------------------------------------------------------------------
    //关闭设置面板
    public void CloseSettingPanel()
    {
        m_SettingPanel.gameObject.SetActive(false);
        vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL, 1);
    }

    //点击设置面板->兑换码菜单响应
    private void ResponseCdKey()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_SettingPanel.gameObject.SetActive(false);

        // The CD key board is loaded from Resources and instantiated without a parent, as a new
        // root object.
        Instantiate(Resources.Load("common/CdKeyBoard"));
    }
    private void ResponseHelp()
    {
        // When FunctionSwitch.m_isDebug is set, pressing Help first wipes all saved data, then
        // opens the help panel.
        if (FunctionSwitch.m_isDebug)
        {
            // 清除存档
            SaveManager.Instance.ClearAllData();
        }

        AudioMusicManager.PlayEffectByID("UI_button");
        m_SettingPanel.gameObject.SetActive(false);
        m_HelpPanel.gameObject.SetActive(true);
    }

    //点击设置面板->关于游戏菜单响应
    private void ResponseAboutGame()
    {

        AudioMusicManager.PlayEffectByID("UI_button");
        m_SettingPanel.gameObject.SetActive(false);
        m_AboutPanel.gameObject.SetActive(true);
    }


    public void OpenNewPlayerGiftPanel()
    {
    }


    //----------------------------------------------------------------------------------------------------------------
    //打开说明栏界面
    public void OpenPanelInfo()
    {
        m_PanelInfo.gameObject.SetActive(true);
    }

    //关闭说明栏界面
    public void ClosePanelInfo()
    {
        m_PanelInfo.gameObject.SetActive(false);
    }

    //-------------------------------------------------------------------------------------------------------------
    //打开角色购买界面
    public void OpenCharacterBuy()
    {
        // Activation comes first because CharacterBuyPanel's Awake, which finds the Text and
        // Button fields RefreshCharacterInfo writes, runs on the first activation.
        m_CharacterBuy.gameObject.SetActive(true);
        // Starts on the last hero in the possession list and previews it with CHANG_CHARACTER
        // (false) before filling the texts.
        m_characterBuyPanel.m_curIndex = HeroData.GetHeroPossessionList().Count - 1;
        m_characterBuyPanel.m_curShowID = HeroData.GetHeroPossessionList()[m_characterBuyPanel.m_curIndex].Id;
        vp_GlobalEvent<int, bool>.Send(EventName.CHANG_CHARACTER, (int)m_characterBuyPanel.m_curShowID, false);
        m_characterBuyPanel.RefreshCharacterInfo();
    }

    //关闭角色购买界面
    public void CloseCharacterBuy()
    {
        m_CharacterBuy.gameObject.SetActive(false);
        // If the player browsed to a hero other than the saved role, CHANG_CHARACTER is sent with
        // the saved role and true to switch back; for example, saved 2 while browsing 5 sends 2.
        if (SaveManager.Instance.LoadRole() != (int)m_characterBuyPanel.m_curShowID)
            vp_GlobalEvent<int,bool>.Send(EventName.CHANG_CHARACTER,(int)SaveManager.Instance.LoadRole(),true);
    }





}
