/*
 * Shows one progress marker on the PVE canvas and lets the player claim its chest. init sets the
 * icon, chest sprite and button from the player's progress, and shows a chest only where
 * _cutProgress is even. Receive is wired to the button while the marker is enabled. It grants the
 * reward once the marker is reached and otherwise only previews it. References are looked up once
 * by zAwake, from whichever of init or OnEnable runs first.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class Progressitem : MonoBehaviour
{
    private Image m_box;    //宝箱
    private Image m_ico;    //感叹号
    private Text m_name;
    private Button m_button;
    private Transform m_eff;
    public int _cutProgress;
    private ObscuredInt m_progress = 0;
    private ObscuredBool m_isAwake = false;
    private PVECanvas m_PVECanvas;

    private void zAwake()
    {
        m_isAwake = true;
        m_box = transform.Find("box").GetComponent<Image>();
        m_ico = transform.Find("ico").GetComponent<Image>();
        m_name = transform.Find("name").GetComponent<Text>();
        m_name.gameObject.SetActive(false);
        m_button = transform.GetComponent<Button>();
        m_eff = transform.Find("box/ef_baoxiang_texiao").GetComponent<Transform>();
        m_PVECanvas = transform.root.GetComponent<PVECanvas>();
    }

    public void init(int _progress)
    {
        if (!m_isAwake) zAwake();
        m_progress = _progress;

        //隐藏感叹号
        if (_cutProgress <= _progress)
        {
            // Reached markers, with _cutProgress at or below _progress, hide the exclamation icon;
            // unreached ones show it.
            m_ico.gameObject.SetActive(false);
        }
        else
        {
            m_box.sprite = IconManager.Instance.GetSpriteByImgName("att_add_unGet_light");
            m_ico.gameObject.SetActive(true);
        }
        //关闭特效
        m_eff.gameObject.SetActive(false);
        //只有boss关打开boss宝箱
        if (_cutProgress % 2 == 0)
        {
            m_box.gameObject.SetActive(true);
            m_name.text = "BOSS";
            if (_cutProgress <= _progress)
            {
                //关卡宝箱是否领取
                if (PveManager.Instance.IsProgressReward(_cutProgress))
                {
                    // Already claimed: the button is disabled and the finished sprite is shown;
                    // for example, _cutProgress 4 with progress 5 lands here once marker 4 has
                    // been claimed.
                    m_button.enabled = false;
                    m_box.sprite = IconManager.Instance.GetSpriteByImgName("att_add_GetFinish_light");
                }
                else
                {
                    m_box.sprite = IconManager.Instance.GetSpriteByImgName("att_add_unGet_light");
                    m_button.enabled = true;
                    m_eff.gameObject.SetActive(true);
                }
            }
            else
            {
                // Unreached boss chests stay clickable so Receive can preview their reward.
                m_button.enabled = true;
            }

        }
        else
        {
            m_name.gameObject.SetActive(false);
            m_box.gameObject.SetActive(false);
            m_button.enabled = false;
        }
    }

    private void OnEnable()
    {
        if (!m_isAwake) zAwake();
        // OnDisable clears all listeners, so each enable leaves Receive attached exactly once.
        m_button.onClick.AddListener(Receive);
    }

    private void OnDisable()
    {
        m_button.onClick.RemoveAllListeners();
    }

    private void Receive()
    {
        string _debris = pve_level_mode.Instance().getById(PveManager.Instance.GetModeId(), "reward");
        // The coin amount comes from a column keyed by boss index: _cutProgress 4 reads
        // "boss_2_first".
        int _coin = pve_level_mode.Instance().getIntById(PveManager.Instance.GetModeId(), "boss_" + _cutProgress / 2 + "_first");

        if (_cutProgress <= m_progress)
        {
            PveManager.Instance.SetProgressReward(_cutProgress);
            vp_GlobalEvent.Send(EventName.PVEREFRESH);

            // int.Parse throws if the reward cell is not an integer.
            PveManager.Instance.AddDebris(int.Parse(_debris), _coin);
            m_PVECanvas.AwardBorder(1, _debris, _coin);

            //埋点
            string _str = string.Format("0_{0}_{1}_{2}", (int)PveManager.Instance.m_CurDifficulty, (int)PveManager.Instance.m_CurCheckpoint, "通关宝箱");
            DataReportManager.instance.PveDebrisChange((string)PveManager.Instance.WpnDebrisInfo.m_debrisName, _coin.ToString(), _str);
        }
        else
        {
            m_PVECanvas.AwardBorder(1, _debris, _coin);
        }
    }
}
