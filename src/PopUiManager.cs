/*
 * Turns pop-up requests into Unity prefabs loaded from Resources, and can pause the game while a
 * board is up. A lazily created singleton offers several ShowPopUI and ShowPresentPopUI overloads
 * that switch on EN_PopType. Each case either instantiates a prefab directly or goes through
 * CreatePopUI, which hands a non-null BuyManager kind to PresentModel.ShowAndCreate. The m_isPause
 * flag is set at the start of the two-argument ShowPopUI and cleared at its end, so only boards
 * built through CreatePopUI during that call pause the game. Some gift choices alternate through
 * toggled bool fields, and the auto-triggered offers check BuyManager ownership, a saved fail
 * count and a daily counter.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using FlatBuffers;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// The constructor is private, so GetInstance is the only way to get an instance, and every caller
/// shares the state fields below.
/// </summary>
public class PopUiManager
{
    //显示Ui的类型列表
    public enum EN_PopType : int
    {
        e_LevelUp = 1,          //等级升级
        e_NewBie = 2,           //新手礼包
        e_ReBorn = 3,           //浴火重生
        e_TJGod = 4,            //强袭大师
        e_JJGod = 5,            //精锐大师
        e_BestGod = 6,          //最强火力 
        e_Vip = 7,              //vip
        e_Item = 8,             //道具
        e_Antitank = 9,         //反坦克武器
        e_AntitankProfesser = 10,//反坦克专家
        e_Rocket = 11,          //火箭筒
        e_RocketProfesser = 12, //火箭筒专家

        e_ABigGold = 13,        //大量的金币
        e_SmallDiamond = 14,    //少量钻石
        e_ABigDiamond = 15,     //大量钻石
        e_OldMan = 16,          //老兵

        
        e_SuccessBuyBoard = 17,       //购买成功
        e_FailBuyBoard = 18,          //购买失败
        e_AntitankProAndItem = 19,  //  反坦克专家与道具组合
        e_RocketProAntItem = 20,    //  火箭筒专家与道具组合
        e_BuybulletBoard = 21,          //  只要子弹弹夹界面
        e_BuyAvatarBombBoard = 22,      //  只要炸弹界面
        e_NetError = 23,            //  联网出错
        //自定义文本
        e_CustomDialog = 24,        //只有自定义文本和确认的界面
        e_CustomGet = 25,           //只有自定义文本和确认的界面和钻石显示
        //自定义购买界面
        e_CustomConfirm = 26,       //只有自定义文本和确认的界面,并且根据选取返回数据

        e_XunZhang = 27,            //勋章
        e_ZhiZunXunZhang = 28,      //至尊勋章
        e_TooBigDiamond = 29,       //巨大钻石
        e_VeryBigDiamond = 30,      //非常巨大钻石
        e_CheapGift = 31,           //廉价礼包
        e_CureBag = 32,             //治疗包
        e_FirstBuyDiamond = 33,     //首次购买钻石
			
		e_SmallXunZhang = 34,       //勋章
        e_BuyCommomBoard = 35,		//购买通用特价弹夹界面
        e_EliteGift = 36,			//精锐大师 
        e_CommitScore = 37,			//给应用打评分

        e_NikeName = 38,        	//设置昵称

        e_NewWeaponTip = 39,        //提示新扣除资源不足以获得的武器

        e_XingHang95 = 40,          //上限为95%的型号
		e_FireGift = 41,            //孤注一掷礼包
		e_EquipUpMax = 42,			//一次提升所有装备等级
		e_BuyEquipUpSuccess = 43,			//一次购买所以装备等级成功界面
		e_LeaseWeapon = 44,			//租赁得到武器提示界面

		e_LQGift = 45,				//亮眩光射手礼包
		e_FQGift = 46,				//反器材射手礼包
		e_GSGift = 47,				//怪兽射手礼包
		e_BaseMater = 48,          //补给物资礼包

        e_DivisionUpdate = 49,      //竞技段位晋升
        e_WeaponComposition = 50,   //武器合成
        /// <summary>
        /// This member has no explicit value, so it takes 51, one more than e_WeaponComposition,
        /// which keeps the numbering unbroken before e_ResubmitPvpResult = 52.
        /// </summary>
        e_CardBoard,                //卡牌合成
        e_ResubmitPvpResult = 52,   //重新提交竞技结果
        e_PVPRebon = 53,            //竞技场复活
        e_NoticeBoard = 54,			//公告弹出框
        e_ExchangeNotice = 55,			//兑换码结果
        e_CollectionActivity = 56,			//集章活动
        e_PhoneBoard = 57,			//手机绑定界面
        e_RobbedNoticeBoard = 58,	//被劫持的提示界面
        e_QQBoard = 59,				//QQ群界面

        E_Quest = 60,               //每日任务
        e_SixStarSnipe = 61,		//六星狙击手礼包
        e_DroneBoard = 62,			//小小飞
        e_CatDogBoard = 63,			//雷雷星礼包
		e_AdventureDrawBoard = 64,			//无尽冒险
		e_PveOver = 65,				//PVE结算界面
		e_XuanwuBoard = 66,			//玄武礼包
    };

    /// <summary>
    /// Stays null until the first GetInstance call and is never reset in this class.
    /// </summary>
    private static PopUiManager m_popUiManager = null;
    private PopUiManager()
    {
        
    }
    public static PopUiManager GetInstance()
    {
        // Lazy creation: the instance, and with it the field initializers that read
        // PlayerDataManager and SaveManager, is built on the first call, not at type load.
        if (m_popUiManager == null)
        {
            m_popUiManager = new PopUiManager();
        }
        return m_popUiManager;
    }
		
    /// <summary>
    /// Player level as read once, when the singleton is constructed; later level changes do not
    /// update it here.
    /// </summary>
    public int indexi = 0;
    public int m_exeLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
    /// <summary>
    /// Alternation flag for ShowOldManPresentByClick; true means the next board shows the e_TJPre
    /// kind, and each such board flips it.
    /// </summary>
    public bool m_isAssadult = true;
    /// <summary>
    /// Baseline fail count, taken at construction. IsFailTwice compares the current saved count
    /// against it and moves it forward after each trigger.
    /// </summary>
    public int m_extFailNum = (int)SaveManager.loadFailNum();
    /// <summary>
    /// True only while the two-argument ShowPopUI is running, because it is set at that method's
    /// start and cleared at its end. CreatePopUI reads it to decide whether to pause.
    /// </summary>
    public bool m_isPause = false;
    public bool m_isReborn = false;
    /// <summary>
    /// Alternation flag for ShowAntitankProAndItem. When false, the item gift is shown next; when
    /// true, the professional gift is shown next.
    /// </summary>
    public bool m_isAntitank = false;
    /// <summary>
    /// Same alternation as m_isAntitank, but for ShowRocketProAndItem.
    /// </summary>
    public bool m_isRocket = false;

    /********************************************************/
    //  显示提示框的界面
    //  参数1.type为显示框的类型
    //  参数2.回调函数
    /********************************************************/

    public GameObject ShowPopUI(EN_PopType type, Action callBack)
    {
        // Returned unchanged (null) for every type except e_NetError and e_NewWeaponTip, so
        // callers of this overload must handle null.
        GameObject board = null;
        switch (type)
        {
            // m_isPause is not set by this overload, so CreatePopUI pauses here only if the flag
            // is already true.
            case EN_PopType.e_NetError:

                board = CreatePopUI("common/NetErrorBoard");
                // The path has to match the NetErrorBoard prefab hierarchy. If Find returns null,
                // the GetComponent call throws a NullReferenceException. The callback is
                // null-checked when the button is clicked, not when it is registered.
                board.transform.Find("CurUi/PanelBg/netError/shopSure").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        if (callBack != null)
                        {
                            callBack();
                        }
                    });

                return board;
            case EN_PopType.e_NewWeaponTip:
                board = CreatePopUI("common/NewWeaponBoard");
                return board;
            default:
                return board;
        }
    }

    /********************************************************/
    //  显示提示框的界面
    //  参数1.type为显示框的类型
    //  参数2.isPause为是否暂停游戏
    /********************************************************/

    public void ShowPopUI(EN_PopType type, bool isPause = true)
    {
        // Set before the dispatch so that every CreatePopUI call made during the switch sees it.
        // Cases that call Instantiate directly bypass CreatePopUI and never pause, whatever
        // isPause is.
        m_isPause = isPause;
        switch (type)
        {
            case EN_PopType.e_ReBorn:      //121d 浴火重生
                ShowReBornPresent();
                break;

            case EN_PopType.e_SuccessBuyBoard:
                //成功购买界面
                ShowSuccessBuyBoard();
                break;
            case EN_PopType.e_FailBuyBoard:
                //购买失败页面
                ShowFailBuyBoard();
                break;
                
            //购买只剩弹夹的界面
            case EN_PopType.e_BuybulletBoard:
                ShowBulletClipBuyBoard();
                break;


            //购买只剩炸弹的界面
            case EN_PopType.e_BuyAvatarBombBoard:
                ShowAvatarBombBuyBoard();
                break;


            //购买通用特价武器的界面
            case EN_PopType.e_BuyCommomBoard:
                ShowAvatarBombBuyBoard();
                break;

            case EN_PopType.e_NetError:
                ShowNetErrorBoard();
                break;



            // Instantiated directly, so this board never triggers the pause in CreatePopUI.
            case EN_PopType.e_FirstBuyDiamond:
                UnityEngine.Object.Instantiate(Resources.Load("common/FirstBuyDiamond"));
                break;

            case EN_PopType.e_TJGod:       //热度 69 1/2       150d 强袭大师
            case EN_PopType.e_JJGod:       //热度 28 1/2       120d 精锐大师
            case EN_PopType.e_OldMan:      //热度 2794 出现的概率是一样   91d 老兵
            case EN_PopType.e_BestGod:     //热度 2794 火力大师
            case EN_PopType.e_Vip:            // 160-200 钻石弹出钻石礼包
            case EN_PopType.e_Item:        //热度 2050 50d 道具
            case EN_PopType.e_Antitank:    //热度 127 1/30   30d 反坦克
            case EN_PopType.e_AntitankProfesser://热度 127 1/30  222d 反坦克考入
            case EN_PopType.e_Rocket:      //热度 127 1/30   30d 火箭炮 
            case EN_PopType.e_RocketProfesser://热度 127 1/30  231d火箭炮专家
            case EN_PopType.e_ABigGold:    //热度 2794 出现的概率是一样   20d 大量金币 与炸弹对半分 出现在游戏途中  
            // Every label from here down to the ShowPresentPopUI call falls through into one
            // handler, which maps each type to its own gift board.
            case EN_PopType.e_ABigDiamond:  //热度 2050 60d 大量的钻石 出现在游戏途中 只能买一次

            //专用武器
            case EN_PopType.e_XunZhang:
            case EN_PopType.e_ZhiZunXunZhang:
            case EN_PopType.e_TooBigDiamond:
            case EN_PopType.e_VeryBigDiamond:
            case EN_PopType.e_CheapGift:
            case EN_PopType.e_CureBag:
            case EN_PopType.e_SmallXunZhang:
            case EN_PopType.e_EliteGift:
            case EN_PopType.e_EquipUpMax:


            case EN_PopType.e_AntitankProAndItem:
            case EN_PopType.e_RocketProAntItem:
            case EN_PopType.e_LQGift:
            case EN_PopType.e_FQGift:
            case EN_PopType.e_GSGift:
            case EN_PopType.e_BaseMater:
            case EN_PopType.e_SixStarSnipe:
                // Mapping to a specific BuyManager kind or helper happens in the private
                // ShowPresentPopUI; types with no case there create nothing.
                ShowPresentPopUI(type);
                break;
             
            // Goes through CreatePopUI, so unlike the direct Instantiate cases below, this board
            // pauses the game when isPause is true.
            case EN_PopType.e_ResubmitPvpResult:
                CreatePopUI("common/Reupload");
                break;
            case EN_PopType.e_LevelUp:      // 升级
                ShowPlayerLevelUp();
                break;
                
            case EN_PopType.e_CommitScore:   //打分界面
                UnityEngine.Object.Instantiate(Resources.Load("common/CommitScore"));
                break;

            case EN_PopType.e_NikeName:   //昵称设置界面
                UnityEngine.Object.Instantiate(Resources.Load("common/NikeNameBoard"));
                break;

            case EN_PopType.e_DivisionUpdate:   //晋升段位界面
                UnityEngine.Object.Instantiate(Resources.Load("common/DivisionUpdateBoard"));
                break;

            case EN_PopType.e_WeaponComposition:   //武器合成界面
                UnityEngine.Object.Instantiate(Resources.Load("common/WeaponCompositionBoard"));
                break;

            case EN_PopType.e_CardBoard:   //卡牌合成界面
                UnityEngine.Object.Instantiate(Resources.Load("common/CardBoard"));
                break;

            case EN_PopType.e_NoticeBoard:   //公告
                UnityEngine.Object.Instantiate(Resources.Load("common/NoticeBoard"));
                break;

            case EN_PopType.e_ExchangeNotice:   //兑换码结果
                UnityEngine.Object.Instantiate(Resources.Load("common/ExchangeNoticeBoard"));
                break;

			case EN_PopType.e_CollectionActivity:   //集章活动
				UnityEngine.Object.Instantiate(Resources.Load("common/CollectionActivity"));
				break;

            case EN_PopType.e_PhoneBoard:              //手机绑定板子
                UnityEngine.Object.Instantiate(Resources.Load("common/PhoneBoard"));
                break;
            case EN_PopType.e_RobbedNoticeBoard:        //被劫持提示板子
				UnityEngine.Object.Instantiate(Resources.Load("common/RobbedNoticeBoard"));
                break;
	        case EN_PopType.e_QQBoard:              //QQ群
				UnityEngine.Object.Instantiate(Resources.Load("common/QQBoard"));
                break;
            case EN_PopType.e_DroneBoard:       //获取无人机
                UnityEngine.Object.Instantiate(Resources.Load("common/DroneBoard"));
                break;

            case EN_PopType.e_PVPRebon:       //竞技场复活
                CreatePopUI("common/UIPVPReborn");
                break;

            // The QuestBoard behaviour is attached at runtime, after instantiation, rather than
            // being read from the prefab. The cast throws if the loaded resource is not a
            // GameObject.
            case PopUiManager.EN_PopType.E_Quest:       //任务界面
				{
					GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load ("mainUI/QuestBoard"));
					obj.AddComponent<QuestBoard>();
				}
                break;

			case EN_PopType.e_CatDogBoard:   //猫狗礼包
				UnityEngine.Object.Instantiate(Resources.Load("common/CatDogBoard"));
				break;

            case EN_PopType.e_AdventureDrawBoard:   //无尽冒险抽奖
				UnityEngine.Object.Instantiate(Resources.Load("common/AdventureDrawBoard"));
				break;
			case EN_PopType.e_PveOver:   //PVE结算界面
				UnityEngine.Object.Instantiate(Resources.Load("common/PveVictoryBoard"));
				break;
			case EN_PopType.e_XuanwuBoard:   //玄武礼包
				UnityEngine.Object.Instantiate(Resources.Load("common/XuanwuBoard"));
				break;
		
			// Types with no case here, such as e_SmallDiamond, e_FireGift, e_BuyEquipUpSuccess and
			// e_LeaseWeapon, are resolved in the private ShowPresentPopUI.
			default:
                ShowPresentPopUI(type);
                break;
        }
        // Cleared after the switch, so CreatePopUI calls made outside this method (the auto gift
        // paths and the other overloads) see false unless another call is in progress.
        m_isPause = false;
    }

    /// <summary>
    /// Maps a gift-style EN_PopType to a helper or a BuyManager kind shown through PresentModel.
    /// Types with no case fall out of the switch without creating anything.
    /// </summary>
    void ShowPresentPopUI(EN_PopType type)
    {
        switch (type)
        {
        case EN_PopType.e_TJGod:       //热度 69 1/2       150d 强袭大师
            ShowTJPresent();
            break;
        case EN_PopType.e_JJGod:       //热度 28 1/2       120d 精锐大师
            ShowJJPresent();
            break;
        case EN_PopType.e_OldMan:      //热度 2794 出现的概率是一样   91d 老兵
            ShowOldManPresentByClick();
            break;
        case EN_PopType.e_BestGod:     //热度 2794 火力大师
            ShowBestPowerPresentByClick();
            break;
        case EN_PopType.e_Vip:            // 160-200 钻石弹出钻石礼包
            ShowVIPPresentByClick();
            break;
        case EN_PopType.e_Item:        //热度 2050 50d 道具
            ShowItemPresent();
            break;
        case EN_PopType.e_Antitank:    //热度 127 1/30   30d 反坦克
            ShowAntitankPresent();
            break;
        case EN_PopType.e_AntitankProfesser://热度 127 1/30  222d 反坦克考入
            ShowAntitankProfesserPresent();
            break;
        case EN_PopType.e_Rocket:      //热度 127 1/30   30d 火箭炮 
            ShowRocketPresent();
            break;
        case EN_PopType.e_RocketProfesser://热度 127 1/30  231d火箭炮专家
            ShowRocketProfesserPresent();
            break;
        case EN_PopType.e_ABigGold:    //热度 2794 出现的概率是一样  大量金币 与炸弹对半分 出现在游戏途中  
            ShowABigGold();
            break;
        // PresentModel is given the e_SmallDiamond kind; the "common/PresentModel" string is not
        // loaded, because CreatePopUI ignores popName when a kind is passed.
        case EN_PopType.e_SmallDiamond: //产品删除
            CreatePopUI("common/PresentModel",BuyManager.EN_KindType.e_SmallDiamond);
            break;
        case EN_PopType.e_ABigDiamond:  //热度 2050  大量的钻石 出现在游戏途中 只能买一次
            ShowABigDiamond();
            break;
        case EN_PopType.e_AntitankProAndItem:
            ShowAntitankProAndItem();
            break;
        case EN_PopType.e_RocketProAntItem:
            ShowRocketProAndItem();
            break;

            //专用武器
        case EN_PopType.e_XunZhang:
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_XunZhang);
            break;
        case EN_PopType.e_ZhiZunXunZhang:
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ZhiZunXunZhang);
            break;
        // The pop type name differs from the kind: e_TooBigDiamond is shown as
        // BuyManager.EN_KindType.e_BigBigDiamond.
        case EN_PopType.e_TooBigDiamond:
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigBigDiamond);
            break;
        case EN_PopType.e_VeryBigDiamond:
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VeryBigDiamond);
            break;
        case EN_PopType.e_SmallXunZhang:
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_SmallXunZhang);
            break;
        case EN_PopType.e_CheapGift:
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_CheapGift);
            break;
        case EN_PopType.e_CureBag:
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_CureBag);
            break;
        case EN_PopType.e_EliteGift:
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ELITE);
            break;
        case EN_PopType.e_FireGift:
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_FireGift);
            break;
		case EN_PopType.e_EquipUpMax:
			CreatePopUI("common/PresentModel",BuyManager.EN_KindType.e_EQUIPALLMAX);
			break;
		// These two cases pass no kind, so CreatePopUI loads the named prefab from Resources
		// instead of going through PresentModel.
		case EN_PopType.e_BuyEquipUpSuccess:
			CreatePopUI("common/EquipMaxBoard");
			break;
		case EN_PopType.e_LeaseWeapon:
			CreatePopUI("common/LeaseWeaponBoard");
			break;

		case EN_PopType.e_LQGift:
			CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_LQGift);
            break;
		case EN_PopType.e_FQGift:
			CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_FQGift);
            break;
		case EN_PopType.e_GSGift:
			CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_GSGift);
            break;
		case EN_PopType.e_BaseMater:
			CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BaseMater);
            break;
		case EN_PopType.e_SixStarSnipe:
			CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_SixStarSnipe);
			break;
        }
    }

    /********************************************************/
    //  显示提示框的界面
    //  参数1.type为显示框的类型，自定义文本等
    //  2. 需要显示到界面上的文本
    /********************************************************/
    public void ShowPresentPopUI(EN_PopType type, string dialog, bool isShowDiamond = false, int id = 0)
    {
        GameObject obj = null;
        switch (type)
        {
            case EN_PopType.e_CustomDialog://自定义文本 点击确定   1.文本框
                obj = CreatePopUI("common/DialogBoard");
                // The text field is located by a fixed hierarchy path, and the DialogBoard prefab
                // must contain it or the assignment throws.
                obj.transform.Find("CurUi/PanelBg/shopSuccess/buySuccessText").GetComponent<Text>().text = dialog;
                break;

            //领取板子
            case EN_PopType.e_CustomGet:   //代表返回主菜单  只有自定义文本
                obj = CreatePopUI("common/GetBoard");
                obj.transform.Find("CurUi/PanelBg/shopSuccess/buySuccessText").GetComponent<Text>().text = dialog;
                // The diamond display flag is passed to a SuccessBuyBorad component that must sit
                // on the CurUi child of GetBoard.
                obj.transform.Find("CurUi").GetComponent<SuccessBuyBorad>().SetIsShowDiamond(isShowDiamond);
                break;

            //自定义确认界面
            case EN_PopType.e_CustomConfirm:
                obj = CreatePopUI("common/CustomConfirmBoard");
                // The dialog text and the caller's id are handed to CustomConfirmBoard, which
                // receives them through GetData.
                obj.GetComponent<CustomConfirmBoard>().GetData(dialog, id);
                break;

            default:
                ShowPresentPopUI(type);
                break;
        }
    }

    /********************************************************/
    //  关闭提示框的界面
    /********************************************************/
    public void RemovePopUI(GameObject popObj)
    {
        //恢复游戏
        PauseGameManager.Instance().ResumeGame();
        // The game is resumed before the object is destroyed, and this happens on every call, even
        // if the board never paused the game. DestroyImmediate removes the object at once rather
        // than at the end of the frame.
        UnityEngine.Object.DestroyImmediate(popObj);

    }

    //暂时兼容用,以后使用的时候统一加上类型
    public GameObject CreatePopUI(string popName, BuyManager.EN_KindType type = BuyManager.EN_KindType.e_Null)
    {
		// With a kind, the prefab name is ignored and PresentModel.ShowAndCreate builds the board.
		// In that path the game pauses only if a board was actually returned.
		if (type != BuyManager.EN_KindType.e_Null)
		{
			GameObject obj = PresentModel.ShowAndCreate(type);
			//暂停游戏
            if (m_isPause && obj != null)
            {
                PauseGameManager.Instance().PauseGame();
            }
			return obj;
		}

        // Without a kind the prefab is loaded by name. The as cast yields null for a
        // non-GameObject resource, yet the pause below still happens when m_isPause is true.
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load(popName)) as GameObject;
        //暂停游戏
        if (m_isPause)
        {
            PauseGameManager.Instance().PauseGame();
        }
        return go;
    }

    //提示金币礼包
    public void ShowGoldGift()
    {
        // The view is reported to DataReportManager under the e_VeryBigGold kind before the board
        // is shown; -1 is passed as its second argument.
        DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_VeryBigGold, -1);
        GetInstance().ShowPopUI(EN_PopType.e_ABigGold, true);
    }

    //提示钻石礼包
    public void ShowDiamondGift(float count)
    {
        // Picks a diamond tier by price; each bound is inclusive. A count of 500 or 660 gives
        // e_ABigDiamond, 1000 or 1875 gives e_TooBigDiamond, and 2000 gives e_VeryBigDiamond. Each
        // branch reports the matching kind before showing the board.
        if (count <= 660)
        {
            DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_BigDiamond, -1);
            ShowPopUI(EN_PopType.e_ABigDiamond);
            return;
        }

        if (count <= 1875)
        {
            DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_BigBigDiamond, -1);
            ShowPopUI(EN_PopType.e_TooBigDiamond);
            return;
        }

        DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_VeryBigDiamond, -1);
        ShowPopUI(EN_PopType.e_VeryBigDiamond);
    }

    //钻石礼包2
    public void ShowBigDiamond()
    {
        // Reports and shows the top tier directly, without the price thresholds of
        // ShowDiamondGift(float).
        DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_VeryBigDiamond, -1);
        ShowPopUI(EN_PopType.e_VeryBigDiamond);
    }

    public void ShowDiamondGift(ref BuyManager.KindsInfo goods, DataReportManager.EN_ITEMSOURCE from, Action action)
    {
        // goods is passed by ref into ReturnSuccessBuy first, so the goodPrice used to choose the
        // tier is read after that call has run.
        BuyManager.GetInstance().ReturnSuccessBuy(ref goods, from, action);
        ShowDiamondGift(goods.goodPrice);
    }



    /********************************************************/
    //  显示玩家的升级界面
    /********************************************************/
    bool IsLevelUp()
    {
        // Always true, so ShowPlayerLevelUp sends the event and creates the board on every
        // e_LevelUp request.
        return true;
    }
    void ShowPlayerLevelUp()
    {
        if (IsLevelUp())
        {
            // The level-up event is sent before the board exists, so event listeners run before
            // PlayerLvUpUi is instantiated.
            vp_GlobalEvent.Send(EventName.LEVELUPMESSAGE);
            CreatePopUI("common/PlayerLvUpUi");
        }
    }

    // 1、特种兵的专门礼包
    // 0d
    bool IsShowNewBie()
    {
        // The newbie gift qualifies only while BuyManager reports e_NewBiePre as not owned.
        return !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_NewBiePre);
    }
    void ShowNewBiePresent()
    {
        if (IsShowNewBie())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_NewBiePre);
        }
    }

    // 121d 浴火重生
    bool IsShowReBorn()
    {
        // Always true, so an e_ReBorn request always loads the ReBornPresent prefab.
        return true;
    }
    void ShowReBornPresent()
    {
        if (IsShowReBorn())
        {
            CreatePopUI("common/ReBornPresent");
        }
    }

    //      显示精通 30d
    bool IsShowAntitank()
    {
        return true;
    }

    void ShowAntitankPresent()
    {
        if (IsShowAntitank())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_AntitankPre);
        }
    }

    void ShowAntitankProfesserPresent()
    {
        CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_AntitankeProfesser);
    }
    void ShowAntitankProAndItem()
    {
        // Alternates between two gifts on successive calls. The first call, with m_isAntitank
        // starting false, shows the item gift and the second shows the antitank professional gift.
        // The flag is flipped after either branch.
        if (m_isAntitank)
        {
            ShowAntitankProfesserPresent();
        }
        else
        {
            ShowItemPresent();
        }
        m_isAntitank = !m_isAntitank;
    }


    //火箭筒

    bool IsShowRocket()
    {
        return true;
    }
    void ShowRocketPresent()
    {
        if (IsShowRocket())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_rocketPre);
        }
    }

    void ShowRocketProfesserPresent()
    {
        CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_RocketProfesser);
    }
    void ShowRocketProAndItem()
    {
        // Same alternation as ShowAntitankProAndItem: the item gift on the first call, then the
        // rocket professional gift, repeating.
        if (m_isRocket)
        {
            ShowRocketProfesserPresent();
        }
        else
        {
            ShowItemPresent();
        }
        m_isRocket = !m_isRocket;
    }

    /********************************************************
*  2.   强袭大师
*/
    bool IsShowAssault()
    {
        bool result = false;
        // True while the e_TJPre kind is not owned, so the assault gift is offered only until it
        // is bought.
        result = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_TJPre);
        return result;
    }

    /********************************************************
     *  3.   精锐射手
     */
    bool IsShowAWP()
    {
        bool result = false;
        // True while the e_JJPre kind is not owned; used for both the direct e_JJGod path and the
        // veteran alternation.
        result = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_JJPre);
        return result;
    }

    /********************************************************
*  4.   最强火力
*/
    bool IsShowBestPower()
    {
        bool result = false;
        // True while e_BestPre is not owned; gates both the click path and the auto path.
        result = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_BestPre);
        return result;
    }

    /********************************************************
     *  双上天的老兵
     */
    bool IsFailTwice()
    {
        bool result = false;
        int failnum = (int)SaveManager.loadFailNum();
        // Fires when at least two failures have been saved since the baseline. With a baseline of
        // 3 and a saved count of 5, the difference is 2, so the method returns true and the
        // baseline moves to 5. A saved count of 4 returns false and leaves the baseline unchanged.
        if (failnum - m_extFailNum >= 2)
        {
            m_extFailNum = (int)SaveManager.loadFailNum();
            result = true;
        }
        return result;
    }

    ////////////////////////Click//////////////////////////////


    /********************************************************
*  2.   强袭大师
*/
    void ShowTJPresent()
    {
        if (IsShowAssault())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
        }
    }


    /********************************************************
     *  3.   精锐射手
     */
    void ShowJJPresent()
    {
        if (IsShowAWP())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
        }
    }


    /********************************************************
     *  5.   老兵
     */
    //显示老兵的礼包

    void ShowOldManPresentByClick()
    {

        // When neither gift is owned, the two alternate, starting with e_TJPre. When only one is
        // unowned, that one is shown. When both are owned, nothing is created.
        if (IsShowAssault() && IsShowAWP())
        {
            if (m_isAssadult)
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
            else
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);

            m_isAssadult = !m_isAssadult;

        }
        else
        {
            if (IsShowAssault())
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);

            if (IsShowAWP())
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
        }
    }

    /********************************************************
     *  4.   最强火力
     */
    void ShowBestPowerPresentByClick()
    {
        if (IsShowBestPower())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BestPre);
        }
    }

    //根据失败次数自动出礼包
    public void ShowOldManAndBestPowerPresentByAuto()
    {
        // The auto offer is skipped entirely while LevelLockManager reports btnId_index11 as
        // locked.
        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_index11))
        {
            return;
        }
        // After two new failures, e_ELITE is offered if it is not owned; otherwise e_BestGod is
        // offered if e_BestPre is not owned; otherwise nothing. Both go through ShowPopUI with
        // pause set to true.
        if (IsFailTwice())
        {
            if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_ELITE))
            {
                ShowPopUI(EN_PopType.e_EliteGift, true);
                return;
            }
            else
                if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_BestPre))
                {
                    ShowPopUI(EN_PopType.e_BestGod, true);
                }
        }
    }

    bool IsNewDay()
    {
        // Treated as a new day while the e_showVip daily counter is 0.
        // ShowVIPPresentOrDiamondByAuto raises it after showing, which blocks repeats until the
        // counter is back at zero.
        bool result = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_showVip) == 0 ? true : false;
        return result;
    }
    public bool IsShowVIP()
    {
        bool result = false;
        result = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_VIPPre);
        return result;
    }
    void ShowVIPPresentByClick()
    {
        if (IsShowVIP())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VIPPre);
        }
    }
    public void ShowVIPPresentOrDiamondByAuto()
    {

        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_index11))
        {
            return;
        }
        if (IsNewDay())
        {
            // Offers the VIP gift while e_VIPPre is not owned, and the e_BigDiamond gift after it
            // is owned. CreatePopUI is called directly, so the pause depends on whatever m_isPause
            // holds, normally false.
            if (IsShowVIP())
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VIPPre);
            }
            else
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigDiamond);
            }

            // The counter is raised only when a board was attempted, so calls on a day whose
            // counter is already nonzero change nothing.
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_showVip, 1);
        }
    }

    /********************************************************
     *  7.   道具
     */
    bool IsShowItem()
    {
        // Always true, so every ShowItemPresent call creates the e_ItemPre gift board.
        return true;
    }
    void ShowItemPresent()
    {
        if (IsShowItem())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ItemPre);
        }
    }

    /********************************************************
     *  13.  大量的金币（价格只有 20 d）*/
    bool IsShowABigGold()
    {
        // Always true, so an e_ABigGold request always builds the e_VeryBigGold kind.
        return true;
    }

    void ShowABigGold()
    {
        if (IsShowABigGold())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VeryBigGold);
        }
    }

    /********************************************************
     *  15.  大量钻石（价格只有 30 d）*/
    bool IsShowABigDiamond()
    {
        // Always true, so an e_ABigDiamond request always builds the e_BigDiamond kind.
        return true;
    }

    void ShowABigDiamond()
    {
        if (IsShowABigDiamond())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigDiamond);
        }
    }


    //购买只剩炸弹的界面
    void ShowAvatarBombBuyBoard()
    {
        // Reached for both e_BuyAvatarBombBoard and e_BuyCommomBoard in the two-argument
        // ShowPopUI.
        CreatePopUI("common/AvatarBombBuyBoard");
    }


    //购买只剩弹夹的界面
    void ShowBulletClipBuyBoard()
    {
        CreatePopUI("common/BulletclipBuyBoard");
    }

    //成功购买界面
    void ShowSuccessBuyBoard()
    {
        CreatePopUI("common/SuccessBuyBoard");
    }

    //购买失败界面
    void ShowFailBuyBoard()
    {
        CreatePopUI("common/FailBuyBoard");
    }

    /// <summary>
    /// 购买时网络异常
    /// </summary>
    void ShowNetErrorBoard()
    {
        // This path ignores callbacks; the ShowPopUI overload that takes an Action loads the same
        // prefab and wires its confirm button.
        CreatePopUI("common/NetErrorBoard");
    }

    public void ShowNetError(int status)
    {
        // The status code is appended to the message. A status of 404 puts 404 right after the
        // error-code text, followed by two line breaks and the contact line, all shown through the
        // e_CustomDialog board.
        GetInstance().ShowPresentPopUI(EN_PopType.e_CustomDialog, "网络异常 错误码"+status + "\n\n" + "请联系客服");
    }

}
