/*
 * Shows what a successful raid took, credits gold and diamonds locally through AddObjectManager,
 * and on close runs the optional callback before destroying itself. SetData writes to the texts
 * found in Awake, so it must run after Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using pvp;

/// <summary>
/// 掠夺基地成功后的奖励面板：显示抢到的金币、钻石与荣誉，关闭时先回调再销毁自身。
/// </summary>
public class BaseRobSuccessBoard : MonoBehaviour
{
    private Text m_goldText;
    private Text m_diamondText;
    private Text m_honorText;
    private Button m_closeButton;

    private Action m_call;

    private void Awake()
    {
        m_goldText = transform.Find("RobSuccess/GoldText").GetComponent<Text>();
        m_diamondText = transform.Find("RobSuccess/DiamondText").GetComponent<Text>();
        m_honorText = transform.Find("RobSuccess/HonorText").GetComponent<Text>();
        m_closeButton = transform.Find("RobSuccess/CloseButton").GetComponent<Button>();
        m_closeButton.onClick.AddListener(Close);
    }

    public void SetData(RobBaseInfo _info, Action _callBack = null)
    {
        // Replaces any earlier callback, so only the last one set runs on close.
        m_call = _callBack;
        m_goldText.text = _info.gold.ToString();
        m_diamondText.text = _info.diamond.ToString();
        m_honorText.text = _info.honor.ToString();
        // 荣誉由结算应答的玩家信息同步，金币与钻石在本地发放
        AddCurrency(GameDefine.EN_ObjectType.ObjectGold, _info.gold);
        AddCurrency(GameDefine.EN_ObjectType.ObjectDiamond, _info.diamond);
    }

    private void AddCurrency(GameDefine.EN_ObjectType _type, int _num)
    {
        // Zero or negative amounts are skipped, so nothing is added or reported for them.
        if (_num <= 0)
            return;
        GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
        info.objectType = _type;
        info.objectNum = _num;
        AddObjectManager.Instance.AddObjectByObjectInfo(info, (int)DataReportManager.EN_ITEMSOURCE.ITEM_BASEROB);
    }

    private void Close()
    {
        // The callback runs while this board still exists.
        if (m_call != null)
            m_call();
        // DestroyImmediate removes the object at once instead of at the end of the frame.
        DestroyImmediate(gameObject);
    }
}
