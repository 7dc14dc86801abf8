/*
 * Shows vault data passed in through GetData and sends the upgrade request. Upgrade checks the
 * local honor balance against the cost last given to GetData before calling the server. On success
 * the reply updates BaseManager's shared BaseFinanceInfo and the honor balance, redraws the panel
 * through GetData, and sends the new level to the parent BaseUI with REFRESH_FINANCE_LEVEL.
 * Listeners are added on enable and all removed on disable, so each button holds one listener per
 * enable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using pvp;

/// <summary>
/// 基地金库面板（BaseUI 的 Panel/FinancePanel）：显示金库等级、升级花费（荣誉）与各理财项的当前收益；
/// 升级向服务器请求，成功后通知 BaseUI 刷新金库等级。
/// </summary>
public class BaseFinance : MonoBehaviour
{
    private Text m_levelText = null;
    private Text m_costText = null;
    private Text m_infoText = null;
    private Button m_upgradeButton = null;
    private Button m_closeButton = null;

    /// <summary>
    /// Set only by GetData, so GetData must run before an upgrade click is checked against the
    /// right cost.
    /// </summary>
    private int m_levelUpCost = 0;

    private void Awake()
    {
        m_levelText = transform.Find("Level").GetComponent<Text>();
        m_costText = transform.Find("UpgradeButton/Cost").GetComponent<Text>();
        m_infoText = transform.Find("Info").GetComponent<Text>();
        m_upgradeButton = transform.Find("UpgradeButton").GetComponent<Button>();
        m_closeButton = transform.Find("CloseButton").GetComponent<Button>();
    }

    private void OnEnable()
    {
        m_upgradeButton.onClick.AddListener(Upgrade);
        m_closeButton.onClick.AddListener(Close);
    }

    private void OnDisable()
    {
        m_upgradeButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
    }

    public void GetData(int _level, int _levelUpCost, List<FinancialInfo> _infos)
    {
        // 面板初始未激活时 Awake 尚未运行
        if (m_levelText == null)
            Awake();
        m_levelUpCost = _levelUpCost;
        m_levelText.text = "LV." + _level.ToString();
        m_costText.text = _levelUpCost.ToString();
        string info = string.Empty;
        for (int i = 0; i < _infos.Count; i++)
        {
            // Each entry becomes one line numbered from 1, and an empty list leaves the text
            // blank.
            info += string.Format("理财{0}：{1}\n", i + 1, _infos[i].cur_value);
        }
        m_infoText.text = info;
    }

    private void Upgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // An equal balance passes; only a strictly smaller balance is refused.
        if (CurrencyManager.Instance.Honor < m_levelUpCost)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "荣誉币不足\n\n无法升级金库", false, 0);
            return;
        }
        // Command number for this request; OnUpgrade handles the reply.
        uint _cmd = 100046u;
        UpgradeFinancialReq req = new UpgradeFinancialReq();
        req.uid = SaveManager.Instance.GetUID();
        HttpUtility.Instance.HttpRequest(UnityNetwork.ServiceType.GamePHP, false, true, _cmd, req, OnUpgrade);
    }

    private void OnUpgrade(uint _cmd, byte[] _content)
    {
        UpgradeFinancialRes res = Network.PackCodec.Deserialize<UpgradeFinancialRes>(_content);
        if (res != null && res.status == 0)
        {
            BaseManager.BaseFinance finance = BaseManager.Instance.BaseFinanceInfo;
            finance.Level = res.financial_level;
            finance.LevelUpCost = res.levelup_cost;
            // Honor is set to the server's total, not reduced locally.
            CurrencyManager.Instance.SetHonor(res.player.honor, (int)DataReportManager.EN_ITEMSOURCE.ITEM_BASE);
            // Redraws from the updated shared data, which also sets m_levelUpCost for the next
            // click.
            GetData(finance.Level, finance.LevelUpCost, finance.FinancialInfo);
            BaseUI baseUI = GetComponentInParent<BaseUI>();
            if (baseUI != null)
                vp_TargetEvent<int>.Send(baseUI.transform, EventName.REFRESH_FINANCE_LEVEL, finance.Level);
        }
        else
        {
            // A reply that fails to decode is reported as an internal error.
            PopUiManager.GetInstance().ShowNetError(res == null ? (int)Status.E_INTERNAL : res.status);
        }
    }

    private void Close()
    {
        // Closing is left to the BaseUI found up the hierarchy; without one, the button does
        // nothing.
        BaseUI baseUI = GetComponentInParent<BaseUI>();
        if (baseUI != null)
            baseUI.CloseFinancePanel();
    }
}
