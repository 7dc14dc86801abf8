/*
 * Holds game-wide state as static fields, most of them anti-cheat obscured types that keep their
 * values encoded in memory. Activity timing is kept per phone channel: InitializeActTime creates
 * one ActTimeControl per channel, then RequestActTime asks the server for each channel's state. As
 * replies arrive, OnGetActTime fills the matching entry and raises m_ActiveSwitch when an activity
 * is open. The lazily built Instance carries the Android activity handle. On Android, its first
 * access also copies identifier and version strings from that activity into FunctionSwitch.
 * GetDropCount and GetExpCount scale amounts by the static ratios and floor them.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using static GameDefine;

public class GlobalData
{

    public static ObscuredBool m_firtloading = true;
    public static ObscuredString PayPlatform = string.Empty;
    public static ObscuredBool m_isAttenderShow = false;

    public static ObscuredString m_lastversion = string.Empty;

    public static ObscuredBool m_isExitFormBattle;

    public static ObscuredInt m_ExitToFrom;

    public static ObscuredBool m_exitToEquip;
    public static ObscuredBool m_exitToWeapon;
    public static ObscuredBool m_exitToShop;

	/// <summary>
	/// Read from persisted prefs when the class's static fields are initialised, so it starts with
	/// the value saved in an earlier session.
	/// </summary>
	public static ObscuredBool m_haveNewFrag= ObscuredPrefs.GetBool("have_new_frag");

    public static ObscuredBool m_isNewPlayer;

	//保存玩家累积输
	public static ObscuredInt m_totalBattleFaile = 0;
	//是否第一次登录天马
	public static ObscuredBool m_firstLogin = true;

    public static ObscuredBool isKingRun;

	
	public static ObscuredBool m_inGame = true;
    public static ObscuredBool m_weaponExchangePop = true;

    public static ObscuredBool m_collectionActivityIsOpen = false;		//收藏活动是否开启

	public static ObscuredBool m_turnActivityIsOpen = false;			//一元酬宾活动是否开启

    public static ObscuredBool m_qqActivityIsOpen = false;              //输入QQ号抽奖活动是否开启
    public static ObscuredBool m_showDroneBoard = false;                //显示战机小广告

    /// <summary>
    /// Keyed by channel; RequestActTime queries only the channels present here, and each reply
    /// updates the ActTimeControl object stored for its channel.
    /// </summary>
    public static Dictionary<GameDefine.PHONE_CHANNEL, ActTimeControl> m_actTime = new Dictionary<GameDefine.PHONE_CHANNEL, ActTimeControl>();
    public static ObscuredBool m_ActiveSwitch = false;             //活动开关

    /// <summary>
    /// Must run once, before RequestActTime: Dictionary.Add throws on a key that is already
    /// present.
    /// </summary>
    public static void InitializeActTime()
    {
		  m_actTime.Add(GameDefine.PHONE_CHANNEL.P_CatDog,new ActTimeControl());
          m_actTime.Add(GameDefine.PHONE_CHANNEL.P_AdDraw, new ActTimeControl());
          m_actTime.Add(GameDefine.PHONE_CHANNEL.P_XuanWu, new ActTimeControl());
    }

    /// <summary>
    /// 按渠道向服务器要各活动的状态（同收集、转盘活动），填入它的时间窗口；有活动开启时打开活动开关
    /// </summary>
    public static void RequestActTime()
    {
        // Starts from the two locally known activity flags; the replies handled in OnGetActTime
        // only ever set it to true, so it ends true if any source reports an open activity.
        m_ActiveSwitch = m_collectionActivityIsOpen || m_turnActivityIsOpen;
        foreach (KeyValuePair<GameDefine.PHONE_CHANNEL, ActTimeControl> pair in m_actTime)
        {
            // The foreach variable is fresh per iteration in C# 5 and later, so each callback
            // updates its own channel's entry even though replies arrive after the loop has ended.
            NetUtil.Instance.GetActivityState((cmd, content) => OnGetActTime(pair.Value, content), (int)pair.Key, (int)UnityNetwork.ServiceType.GamePHP, false);
        }
    }

    static void OnGetActTime(ActTimeControl act, byte[] content)
    {
        pvp.GetActiveInfoRes res = Network.PackCodec.Deserialize<pvp.GetActiveInfoRes>(content);
        // A null result or a non-zero status leaves the entry untouched, keeping whatever open
        // flag and times it already had.
        if (res != null && res.status == 0)
        {
            // Every channel's window is read from turntable_info; a state of 1 counts as open.
            act.m_isOpen = res.turntable_info.state == 1;
            act.m_startTime = HttpUtility.StrToDateTime(res.turntable_info.start_time_stamp.ToString());
            act.m_endTime = HttpUtility.StrToDateTime(res.turntable_info.end_time_stamp.ToString());
            act.m_rule = res.turntable_info.rule;
            if (act.m_isOpen)
            {
                m_ActiveSwitch = true;
            }
        }
    }
    
   
    public static ObscuredString m_playername = string.Empty;
    public static ObscuredInt m_playerLevel = 1;//玩家战机的等级
    public static ObscuredInt m_playerHp = 100;
    public static ObscuredInt m_goldNum = 100;

	public static ObscuredFloat m_dropRatio = 1.0f;
	public static ObscuredFloat m_expRatio = 1.0f;

    public static ObscuredBool isCloseEffect
    {
        get { return m_isCloseEffect; }
        set { m_isCloseEffect = value; }
    }

    public static ObscuredBool isCloseMusic
    {
        get { return m_isCloseMusic; }
        set { m_isCloseMusic = value; }
    }

    static GlobalData m_instance;
    public AndroidJavaObject jaro;

    public static ObscuredBool m_isCloseEffect;
    public static ObscuredBool m_isCloseMusic;

    public static GlobalData Instance
    {
        get 
        {
            if (m_instance == null)
            {
                // Built on first access only; on other platforms jaro stays null and
                // FunctionSwitch is not filled here.
                m_instance = new GlobalData();
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    // Each value below comes from the activity's request method called with a
                    // different key string.
                    m_instance.jaro = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    FunctionSwitch.UID = m_instance.jaro.Call<string>("request", "getuid");
                    FunctionSwitch.CHANNEL = m_instance.jaro.Call<string>("request", "getchannelid");
                    FunctionSwitch.MAC_ADDRESS = m_instance.jaro.Call<string>("request", "getmacaddress");
                    FunctionSwitch.BUGLYID = m_instance.jaro.Call<string>("request", "getbuglyappid");
                    FunctionSwitch.DATAEYEID = m_instance.jaro.Call<string>("request", "getdataeyeappid");
                    FunctionSwitch.TALKINGGAMEID = m_instance.jaro.Call<string>("request", "gettgaappid");
                    FunctionSwitch.VERSION = m_instance.jaro.Call<string>("request", "getgameversion");
                    FunctionSwitch.CHANNEL_NAME = m_instance.jaro.Call<string>("request", "getchannelname");
                }
            }
            return m_instance;
        }
    }

    public void Init()
    {
        m_firtloading = true;
    }

	/// <summary>
	/// 获取掉落物品的掉落值  
	/// </summary>
	/// <returns>The drop count.</returns>
	public static ObscuredInt GetDropCount(int count)
	{
		// Example: count 7 with m_dropRatio 1.5 gives 10.5, floored to 10; count 1 with a ratio of
		// 0.5 floors to 0.
		return (int)Mathf.Floor(count * GlobalData.m_dropRatio);
	}
	/// <summary>
	/// 获取经验  
	/// </summary>
	/// <returns>The exp count.</returns>
	public static ObscuredFloat GetExpCount(ObscuredFloat exp)
	{
		// Example: exp 10 with m_expRatio 1.5 gives 15; the result stays a float but never carries
		// a fraction.
		return Mathf.Floor((float)exp * GlobalData.m_expRatio);
	}
}
