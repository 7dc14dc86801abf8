/*
 * Builds the endless-mode result panel and records the run. Start looks up the panel's child
 * widgets by path and fills in the score, head-shot, combo, coin, diamond and VIP bonus texts. It
 * then lists every dropped item in a scroll area and schedules the title animation, the level-end
 * call and the button enabling on timers. After the panel is filled, it adds this run's kill and
 * head-shot counts to the player's totals and daily summaries and saves them. It also stops the
 * music, plays the success effect, commits the endless ranking score and reports the level as won.
 */
using System.Collections.Generic;
using Global;
using UnityEngine;
using UnityEngine.UI;

public class SucessBoardManager2 : MonoBehaviour
{
    private Text m_coinValue;
    private Text m_diamondValue;

    private Transform m_coinValuePercent;
    private Transform m_diamondValuePercent;

    private Text m_coinVipValue;
    private Text m_diamondVipValue;

    private Button m_returnChoose;
    private Button m_repeatGame;

    private Transform m_success_ScrollZ;

    Text m_allCountT;
    Text m_headCountT;
    Text m_comboMaxT;
    Text m_vipPercent;

    // Use this for initialization
    void Start()
    {
        //初始化面板项

        m_allCountT = transform.Find("endCounts/allCount").GetComponent<Text>();
        m_headCountT = transform.Find("endCounts/headCount").GetComponent<Text>();
        m_comboMaxT = transform.Find("endCounts/comboMax").GetComponent<Text>();
        m_vipPercent = transform.Find("endCounts/vipPercent").GetComponent<Text>();

        m_coinValue = transform.Find("passImg/goldImg/coin_value").GetComponent<Text>();
        m_diamondValue = transform.Find("passImg/diamondImg/diamond_value").GetComponent<Text>();

        m_coinValuePercent = transform.Find("passImg/goldImg/goldPercent");
        m_diamondValuePercent = transform.Find("passImg/diamondImg/dimondPercent");

        // The two VIP value texts sit under the percent transforms, so when showMoney hides those
        // transforms for a non-VIP player, the VIP texts are hidden with them.
        m_coinVipValue = m_coinValuePercent.Find("vipValue").GetComponent<Text>();
        m_diamondVipValue = m_diamondValuePercent.Find("vipValue").GetComponent<Text>();

        m_returnChoose = transform.Find("ok").GetComponent<Button>();
        m_repeatGame = transform.Find("repeat").GetComponent<Button>();

        m_success_ScrollZ = transform.Find("sucess_ScrollP/sucess_ScrollZ");

        // Both calls read the Text and Transform fields found above, so they must stay after the
        // lookups.
        showMoney();
        showSucessBoard();
        //为了不造成null 先计算面板刷新数据 再更新数据库
        PlayerDataManager.GetInstance().P_gameData.m_KillNum += GameStatistics.GetKillEnemyCount();
        // GameStatistics supplies these per-run counts, while the head count shown on the panel
        // comes from EndlessCalculation instead.
        PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += GameStatistics.GetHitHeadCount();

        //加入汇总数据
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, GameStatistics.GetKillEnemyCount());
        // The same per-run counts are added to the daily summary, and SaveGameData then persists
        // the player data only after both increments have been applied.
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, GameStatistics.GetHitHeadCount());
        SaveManager.Instance.SaveGameData(PlayerDataManager.GetInstance().P_gameData);

        // The music-stop event goes out first, so the success effect plays on this component's
        // audio without the background music.
        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);
        AudioMusicManager.PlayEffectByID("BG_sucess", audio);

        //提交无尽排行榜成绩
        RankManager.Instance.CommitScore();

        // The win is reported under the level name currently selected in GlobalLevelData.
        DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), (int)DataReportManager.EN_LEVELSTATE.LEVEL_WIN);
    }

    /// <summary>
    /// 显示部分货币奖励
    /// </summary>
    void showMoney()
    {
        // Shows the endless score itself, with no label.
        m_allCountT.text = string.Format("{0}", GlobalLevelData.Instance.GetEndLessScore());

        //无尽击杀集成到完整记录中
        SaveManager.Instance.SaveMaxScrollLevelScore("maxInfinite", false);

        m_headCountT.text = string.Format("要害消灭 : {0}", EndlessCalculation.Instance.HeadCount);
        m_comboMaxT.text = string.Format("最大连续消灭 : {0}", EndlessCalculation.Instance.ComboMax);

        m_coinValue.text = GlobalLevelData.Instance.GetEndlessCoin().ToString();//无尽获取金币
        // The diamond figure is the number of diamond-type drops held by DropItemDataManger, not a
        // value from GlobalLevelData.
        m_diamondValue.text = DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond).ToString();

        // 会员效果显示
        if (VipManage.GetInstance().GetIsBuyVip())
        {
            // The bonus getters are multiplied by 100 for display, so a score bonus of 0.2 is
            // shown as "20%".
            m_vipPercent.text = string.Format("会 员 分 数 加 成 : {0}%", VipManage.GetInstance().GetScoreAdd() * 100.0f);
            m_coinVipValue.text = "+" + VipManage.GetInstance().GetGoldAdd() * 100.0f + "%";
            m_diamondVipValue.text = "+" + VipManage.GetInstance().GetDiamondAdd() * 100.0f + "%";
        }
        else
        {
            // A non-VIP player gets no bonus lines at all: both percent groups and the VIP score
            // text are switched off.
            m_coinValuePercent.gameObject.SetActive(false);
            m_diamondValuePercent.gameObject.SetActive(false);
            m_vipPercent.gameObject.SetActive(false);
        }
    }

    //过关界面展示的过场动画
    private void showSucessBoard()
    {
        // Drop rows appear at once. The title effect follows at 0.5 s and InfiniteLevelEnd at 1.5
        // s, and the buttons are enabled at 1.6 s, after the level-end call.
        ShowDropItem();
        TimerUtil.In(0.5f, showTitleEffect);
        TimerUtil.In(1.5f, LevelEnd);
        TimerUtil.In(1.6f, EnableButton);
    }

    void LevelEnd()
    {
        GlobalLevelData.Instance.InfiniteLevelEnd();
    }

    //展示通关动画
    private void showTitleEffect()
    {
        // Activates the child named "Amin" to play the pass animation.
        GameObject SucessEffect = transform.gameObject.transform.Find("Amin").gameObject;
        SucessEffect.SetActive(true);
    }

    //开启按钮
    void EnableButton()
    {
        m_returnChoose.interactable = true;
        m_repeatGame.interactable = true;
    }

    void ShowDropItem()
    {
        // One row is created for each item id in the dropped-item dictionary; an empty dictionary
        // creates no rows.
        Dictionary<int,DropItem> tempitem = DropItemDataManger.Instance.GetItems();
        foreach (int id in tempitem.Keys)
        {
            GameObject obj = Instantiate(Resources.Load("common/SucDropItem")) as GameObject;
            // The scale is reset after reparenting because SetParent keeps the world scale by
            // default, which can leave the row with a local scale other than one under a scaled UI
            // parent.
            obj.transform.SetParent(m_success_ScrollZ);
            obj.transform.localScale = Vector3.one;

            Sprite icon = IconManager.Instance.GetSpriteOfItemByItemId(id);
            Image iconImg = obj.transform.Find("icon").GetComponent<Image>();
            iconImg.sprite = icon;

            Sprite iconBG = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, id);
            Image iconBGImg = obj.transform.Find("iconbg").GetComponent<Image>();
            iconBGImg.sprite = iconBG;

            // The display name is read from the items table, keyed by the id converted to a
            // string.
            string itemname = items.Instance().getById(id.ToString(), "items_name");
            Text itemText = obj.transform.Find("name").GetComponent<Text>();
            itemText.text = itemname;

            // The stored count is cast to int, so any fractional part is dropped.
            int itemCount = (int)tempitem[id].itemCount;
            Text itemcountText = obj.transform.Find("num").GetComponent<Text>();
            itemcountText.text = itemCount.ToString();
        }
        // The content is sized to 100 units per item by 120 high: 4 items give 400 x 120, and no
        // items give a width of 0.
        m_success_ScrollZ.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tempitem.Count * 100f, 120f);
    }
    //退出按钮
    public void ExitButton()
    {

    }
    //点击继续游戏
    public void repeatButton()
    {
      
    }
}
