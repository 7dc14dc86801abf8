/*
 * Shows the boss name and health bar under the KingBlood child. That transform is wrapped in a
 * BloodBar, which is created on first access and then reused.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss 战界面：Boss 名字与血条（KingBlood）。
/// </summary>
public class BossUIMgr : MonoBehaviour
{
    /// <summary>
    /// Boss 血条：Init 设置名字与满血。
    /// </summary>
    public class BloodBar
    {
        private readonly Transform m_root;

        public BloodBar(Transform root)
        {
            m_root = root;
        }

        public void Init(ObscuredFloat maxHp, string name)
        {
            // Expects children named name (Text) and blood (Image) under the root, and Init always
            // starts the fill at full.
            m_root.Find("name").GetComponent<Text>().text = name;
            m_root.Find("blood").GetComponent<Image>().fillAmount = 1f;
        }
    }

    private BloodBar m_kingBlood;
    public BloodBar KingBlood
    {
        get
        {
            if (m_kingBlood == null)
            {
                m_kingBlood = new BloodBar(transform.Find("KingBlood"));
            }
            return m_kingBlood;
        }
    }
}
