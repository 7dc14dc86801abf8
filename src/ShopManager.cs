/*
 * Declares GoodInfor, the record that describes one shop good. While this component is enabled, it
 * answers the MAINMENUBACK event aimed at its transform by calling MainFunc.back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {

	#region Members

	/// <summary>
	/// Value type: assigning or passing a GoodInfor copies every field, so changes made to a copy
	/// do not reach the original.
	/// </summary>
	public struct GoodInfor
    {
        public int      goodId;
        public GameDefine.EN_GoodType goodType;
        public string   goodName;
        public string   goodDescribe;
        public string   goodIcon;
        public int      goodDiscount;
        public bool     goodHaveNum;
        public int      goodLv;           // 武器等级
        public int      starLv;           // 星级
        public BuyManager.EN_KindType   kindsId;
        // 客户端购买功能
        public string typeName;
        public string maxFire;
        public string price;

        // -- tag = 1;不显示 0:显示 -1:closed
        public int goodTag;
        // 数据表Id名
        public string dataID;
        // 是否屏蔽出售
        public bool nosell;
        // 背景图
        public string goodBgName;

        public string Description;
    }

    private GoodInfor m_goodInfo;

	#endregion


	#region System 
	// Use this for initialization
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
        
	}

    void OnEnable()
    {
        // Registered on enable and removed on disable, so the back handler only answers while the
        // shop is active.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromShop);
    }

    void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFromShop);
    }

	private void backFromShop()
	{
		MainFunc.back();
	}
	#endregion


	#region Methods

	
	#endregion

	void OnDestroy()
	{
	}
}
