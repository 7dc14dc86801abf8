/*
 * Runs a level-milestone reward activity panel. Awake builds one GrowUpCell row for each growUp
 * table entry inside a scroll content, and UpdateBtn chooses which join button to show from the
 * static join flag and IsCanBuy. Participation and reward state live in static fields, so
 * IsShowTips can be queried while no panel exists. OpenWealthActivity loads the panel and hides
 * the shared money-activity panel, and CloseWealthActivity finds the panel by name, destroys it
 * and shows the shared panel again.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
public class GrowUpActivity : MonoBehaviour
{
	//0=未参与
	//1=已参与
	public static int m_yet_join = 0;
	
	//已经领取的最高等级的下标
	public static int m_reward_id = 0;
	
	//0=未领取
	//1=已领取
	public static int[] m_isGetReward = new int[growUp.Instance().num()];
	
	public GameObject m_growUpCell;
	
	/// <summary>
	/// Stops OpenWealthActivity from creating a second panel; only CloseWealthActivity clears it.
	/// </summary>
	private static bool m_isOpen = false;
	private static int m_size = 0;
	private GameObject m_enter;
	private GameObject m_enterGray;
	private Button m_enterGrayBtn;
	private GameObject m_objGray1;
	private GameObject m_objGray2;
	private RectTransform m_rt;
	
	void Awake ()
	{
		m_rt = transform.Find ("growUpCanvas/moneyBoard/Scoll/Content").GetComponent<RectTransform>();
		m_objGray1 = transform.Find ("growUpCanvas/moneyBoard/btnImage/enter_gray/enterTextImg").gameObject;
		m_objGray2 = transform.Find ("growUpCanvas/moneyBoard/btnImage/enter_gray/enterTextImg_yes").gameObject;
		
		m_size = growUp.Instance().num();
		m_enter = transform.Find ("growUpCanvas/moneyBoard/btnImage/enter").gameObject;
		m_enterGray = transform.Find ("growUpCanvas/moneyBoard/btnImage/enter_gray").gameObject;
		
		m_enterGrayBtn = transform.Find ("growUpCanvas/moneyBoard/btnImage/enter_gray").GetComponent<Button>();
		m_enterGrayBtn.interactable = false;
		
		
		
		Transform content = transform.Find ("growUpCanvas/moneyBoard/Scoll/Content");
		
		
		// Row height in UI units, reused for the content height below.
		int dis = 79;
		
		
		for (int i = 0; i < m_size; i++)
		{
			int level = growUp.Instance().getIntById((i + 1).ToString(), "level");
			int diamond = growUp.Instance().getIntById((i + 1).ToString(), "award");
			
			// Centers the rows around y = 0 from top to bottom: with 5 rows, row 0 sits at 79*4/2
			// = 158 and row 4 at 158 - 316 = -158. Integer division truncates, so 4 rows give
			// 237/2 = 118 for the top row.
			int y = dis*(m_size-1)/2 +  -dis*(i);
			Vector3 offset = new Vector3(0,y,0);
			GameObject target = Instantiate(m_growUpCell, offset, Quaternion.identity) as GameObject;
			GrowUpCell growUpCell = target.GetComponent<GrowUpCell>();
			growUpCell.SetData(level,diamond);
			
			growUpCell.UpdateUI(i);
			
			// worldPositionStays false keeps the offset as the local position under the content.
			target.transform.SetParent(content, false);
		}
		
		// 79 per row, e.g. 395 for 5 rows, so the scroll range covers every cell.
		m_rt.sizeDelta = new Vector2(m_rt.sizeDelta.x,dis*m_size);
	}
	
	void OnDestroy() {
		
	}
	
	void Start ()
	{
		UpdateBtn();
	}
	
	public void UpdateBtn()
	{
		// Not joined shows the active button when IsCanBuy holds, otherwise the gray button with
		// its first label; once joined, the gray button always shows its second label.
		if (m_yet_join == 0)
		{
			if (IsCanBuy())
			{
				m_enter.SetActive(true);
				m_enterGray.SetActive(false);
			}
			else
			{
				m_enter.SetActive(false);
				m_enterGray.SetActive(true);
				
				m_objGray1.SetActive (true);
				m_objGray2.SetActive (false);
			}
		}
		else
		{
			m_enter.SetActive(false);
			m_enterGray.SetActive(true);
			
			m_objGray1.SetActive (false);
			m_objGray2.SetActive (true);
			
		}
	}
	public static void OpenWealthActivity()
	{
		if (!m_isOpen)
		{
			MoneyActivityChange.m_moneyActivity.SetActive (false);
			m_isOpen = true;
			GameObject money = Instantiate (Resources.Load ("MoneyActivity/growUpActivity"), Vector3.zero, Quaternion.identity) as GameObject;
			// This name must match the GameObject.Find lookup in CloseWealthActivity.
			money.name = "growUpActivity";
		}
		
	}
	
	public void	CloseWealthActivity()
	{
		m_isOpen = false;
		Destroy (GameObject.Find ("growUpActivity"));
		MoneyActivityChange.m_moneyActivity.SetActive (true);
		
	}
	
	public static bool IsCanBuy()
	{
		// Depends only on MoneyActivityChange.m_rmb being at least 1; the diamond balance is
		// checked separately in JoinBtn.
		if (MoneyActivityChange.m_rmb >= 1)
		{
			return true;
		}
		return false;
	}

	public static bool IsCanDiamonds()
	{
		if(PlayerDataManager.GetInstance().Diamonds >= MoneyActivityConst.GROWUP_JOIN_DIAMOND)
		{
			return true;
		}
		return false;
	}

	public void JoinBtn()
	{

		// With too few diamonds, it flags the shortage, records the popup source for data
		// reporting and opens the diamond popup without joining.
		if(!IsCanDiamonds())
		{
			PresentModel.m_isDeficiency = true;

			DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_WEALTHACTIVITY;
			PopUiManager.GetInstance().ShowBigDiamond();
		}
		else
		{

			PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet,  "参加活动成功",false);
			
			// The join flag is set and saved before the diamonds are deducted and the UI events
			// are sent.
			m_yet_join = 1;
			MoneyActivitySave.SaveAll();
			
			
			
			vp_GlobalEvent.Send(EventName.MONEY_ACTIVITY_UPDATE_UI);	
			PlayerDataManager.GetInstance().DiamondsChange(-MoneyActivityConst.GROWUP_JOIN_DIAMOND);	
			UpdateBtn();
			
			vp_GlobalEvent.Send(EventName.CHANGE_MONEY_ACTIVITY_TIPS);
		}

	
	}

	





	
	public static bool IsShowTips()
	{
		if(m_yet_join == 0 && IsCanBuy())
		{
			return true;
		}
		if(m_yet_join == 1)
		{
			for (int i = 0; i < growUp.Instance().num(); i++)
			{
				int level = growUp.Instance().getIntById((i + 1).ToString(), "level");
				
				// A row is claimable when its index is at most m_reward_id, the player level has
				// reached the row's level, and its m_isGetReward entry is 0; e.g. with m_reward_id
				// = 2, row 3 is never reported.
				if(i <= m_reward_id && PlayerDataManager.GetInstance().GetPlayerLevel() >= level && m_isGetReward[i] == 0)
				{
					return true;
				}
			}
		}
		return false;
	}
}
