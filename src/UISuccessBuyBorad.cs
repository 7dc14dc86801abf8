/*
 * Shows the purchase-success popup. In the play scene it pauses the game and turns its animation
 * off; elsewhere it lets the animation play. Closing it advances the guide and can open the big
 * diamond offer. UGoodData pairs a sort key with a GoodInfor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SuccessBuyBorad : MonoBehaviour
{
    private bool m_isShowDiamond;           // 是否显示客户端大礼包弹窗

    private Animation m_anim;

    void Awake()
	{
	    m_anim = transform.Find("PanelBg").GetComponent<Animation>();
	}
	void OnEnable()
	{
	    // Exact match on the scene name, so any other name, including longer ones, takes the
	    // animation branch.
	    if (GlobalLevelData.Instance.m_curScene.Equals("PlayScene_"))
	    {
            PauseGameManager.Instance().PauseGame();

	        if(m_anim != null)
	        {
                m_anim.enabled = false;
            }
	    }
        else
        {
            if (m_anim != null)
            {
                m_anim.enabled = true;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
		vp_GlobalEvent<int>.Send ("GUIDE_START", 40);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetIsShowDiamond(bool isShow)
    {
        m_isShowDiamond = isShow;
    }

    public void RemoveSelf()
    {
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
        vp_GlobalEvent<int>.Send ("GUIDE_FINISH",(int)UIGuid.FINISH_TYPE.RECHARGE_TRAIN);

        vp_GlobalEvent<int>.Send ("GUIDE_START", 41);

        AudioMusicManager.PlayEffectByID("UI_button");


        // Set beforehand through SetIsShowDiamond; it is false by default, so the offer opens only
        // when a caller asks for it.
        if (m_isShowDiamond)
        {
            vp_GlobalEvent.Send(EventName.OPEN_BIG_DIAMOND);
        }
    }
}

public class UGoodData
{
    public int sortID;
    public ShopManager.GoodInfor data;
}
