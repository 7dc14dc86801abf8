/*
 * Shows and upgrades one of the two energy stones held in BaseManager. RefreshEnergyStone selects
 * a stone, fills its level, current bonus, next bonus and cost from PVP_energy_promote, and
 * disables the button at max level. Upgrade repeats the max-level and stone-count checks before
 * sending the request. On success OnUpgrade takes the cost from the local stone count, replaces
 * BaseInfo, reloads both stones from the reply, redraws, and asks the parent BaseUI to refresh.
 * m_type links these steps, so the stone last shown is the one upgraded.
 */
using UnityEngine;
using UnityEngine.UI;
using pvp;

/// <summary>
/// 基地能量石升级面板（BaseUI 的 Panel/UpgradePanel）：显示所选能量石的等级、本级与下一级加成、
/// 升级所需基石与已有基石；基石不足时拒绝升级，足够时向服务器请求升级并扣除基石。
/// </summary>
public class BaseUpgrade : MonoBehaviour
{
    // Awake 运行后才有值（BaseUI 据此判断是否需要手动调用 Awake）
    public GameObject m_root { get; private set; }

    private Text m_titleText = null;
    private Text m_levelText = null;
    private Text m_curBonusText = null;
    private Text m_nextBonusText = null;
    private Text m_costText = null;
    private Button m_upgradeButton = null;
    private Button m_closeButton = null;

    private BaseManager.EnergyType m_type = BaseManager.EnergyType.AttackEnergy;

    // 面板初始未激活，BaseUI 可能在引擎调用前手动调用
    public void Awake()
    {
        // Repeat calls return early, so if BaseUI calls this and Unity calls it again later, the
        // lookups happen only once.
        if (m_root != null)
            return;
        m_root = transform.Find("Root").gameObject;
        m_titleText = transform.Find("Root/Title").GetComponent<Text>();
        m_levelText = transform.Find("Root/Level").GetComponent<Text>();
        m_curBonusText = transform.Find("Root/CurBonus").GetComponent<Text>();
        m_nextBonusText = transform.Find("Root/NextBonus").GetComponent<Text>();
        m_costText = transform.Find("Root/Cost").GetComponent<Text>();
        m_upgradeButton = transform.Find("Root/UpgradeButton").GetComponent<Button>();
        m_closeButton = transform.Find("Root/CloseButton").GetComponent<Button>();
    }

    private void OnEnable()
    {
        // Added on every enable and all removed in OnDisable, so each button keeps a single
        // listener.
        m_upgradeButton.onClick.AddListener(Upgrade);
        m_closeButton.onClick.AddListener(Close);
    }

    private void OnDisable()
    {
        m_upgradeButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
    }

    private BaseEnergyData GetEnergy(BaseManager.EnergyType _type)
    {
        return _type == BaseManager.EnergyType.AttackEnergy ? BaseManager.Instance.AttackEnergy : BaseManager.Instance.DefenseEnergy;
    }

    /// <summary>满级：本级 cost_id 为 -1，或表中没有下一级</summary>
    private bool IsMaxLevel(BaseEnergyData _energy)
    {
        // Example: an attack stone at level 5 is at max level if row "5" has cost_id -1 or there
        // is no row "6".
        return PVP_energy_promote.Instance().getIntById(_energy.EnergyID, "cost_id") == -1
            || !PVP_energy_promote.Instance().Datadic.ContainsKey(BaseEnergyData.GetEnergyID(_energy.Type, _energy.Level + 1));
    }

    public void RefreshEnergyStone(BaseManager.EnergyType _type)
    {
        m_type = _type;
        BaseEnergyData energy = GetEnergy(_type);
        m_titleText.text = _type == BaseManager.EnergyType.AttackEnergy ? "进攻能量石" : "防守能量石";
        m_levelText.text = string.Format("等级.{0}", energy.Level);
        // promote_number is multiplied by 100 for display, so 0.5 shows as +50%.
        m_curBonusText.text = string.Format("+{0}%", PVP_energy_promote.Instance().getFloatById(energy.EnergyID, "promote_number") * 100);
        if (IsMaxLevel(energy))
        {
            m_nextBonusText.text = "已满级";
            m_costText.text = string.Empty;
            m_upgradeButton.interactable = false;
            return;
        }
        string nextID = BaseEnergyData.GetEnergyID(energy.Type, energy.Level + 1);
        m_nextBonusText.text = string.Format("+{0}%", PVP_energy_promote.Instance().getFloatById(nextID, "promote_number") * 100);
        // Shows owned over needed, for example "30/50", in red when the player has too few stones.
        m_costText.text = string.Format("{0}/{1}", energy.MaterialNum, energy.CostNum);
        m_costText.color = energy.MaterialNum < energy.CostNum ? Color.red : Color.white;
        m_upgradeButton.interactable = true;
    }

    private void Upgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        BaseEnergyData energy = GetEnergy(m_type);
        if (IsMaxLevel(energy))
            return;
        if (energy.MaterialNum < energy.CostNum)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "基石不足\n\n无法升级能量石", false, 0);
            return;
        }
        uint _cmd = 100024u;
        UpgradeStoneReq req = new UpgradeStoneReq();
        req.uid = SaveManager.Instance.GetUID();
        // Index 0 is the attack stone and 1 the defense stone, the same order OnUpgrade reads from
        // stone_list.
        req.stone_index = m_type == BaseManager.EnergyType.AttackEnergy ? 0 : 1;
        // The request carries the whole owned count, not the cost.
        req.stone_num = (int)energy.MaterialNum;
        HttpUtility.Instance.HttpRequest(UnityNetwork.ServiceType.GamePHP, false, true, _cmd, req, OnUpgrade);
    }

    private void OnUpgrade(uint _cmd, byte[] _content)
    {
        UpgradeStoneRes res = Network.PackCodec.Deserialize<UpgradeStoneRes>(_content);
        if (res != null && res.status == 0)
        {
            BaseEnergyData energy = GetEnergy(m_type);
            // 扣除本次升级的基石
            ItemManager.instance.SetItemNum(energy.MaterialID, (int)(energy.MaterialNum - energy.CostNum));
            BaseManager.Instance.BaseInfo = res.base_info;
            // This runs after the stone count is set, so SetData reads the reduced amount into
            // MaterialNum.
            BaseManager.Instance.AttackEnergy.SetData(res.base_info.stone_list[0], res.base_info.stone_cost_list);
            BaseManager.Instance.DefenseEnergy.SetData(res.base_info.stone_list[1], res.base_info.stone_cost_list);
            // Redraws the stone that was selected when the request was sent.
            RefreshEnergyStone(m_type);
            BaseUI baseUI = GetComponentInParent<BaseUI>();
            if (baseUI != null)
                baseUI.UpgradeRefresh();
        }
        else
        {
            // A reply that fails to decode is reported as an internal error.
            PopUiManager.GetInstance().ShowNetError(res == null ? (int)Status.E_INTERNAL : res.status);
        }
    }

    private void Close()
    {
        BaseUI baseUI = GetComponentInParent<BaseUI>();
        // Closing is left to the BaseUI found up the hierarchy; without one, the button does
        // nothing.
        if (baseUI != null)
            baseUI.CloseUpgradePanel();
    }
}
