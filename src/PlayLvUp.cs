/*
 * Level-up popup that shows the player's previous and new level together with hero HP, defense and
 * speed at each, and plays a sound and a particle effect. The previous level comes from
 * PopUiManager.m_exeLv, which Start overwrites with the current level so the next popup compares
 * from there. RemoveSelf closes the popup's parent object and sends the EnterUI/levelEnd guide
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayLvUp : MonoBehaviour
{

    private Text m_bmAftLv; 
    private Text m_bmBefLv; 
    private Text m_hpBef;
    private Text m_hpAft;
    private Text m_defenseBef;
    private Text m_defenseAft;
    private Text m_moveBef;
    private Text m_moveAft;
    private Text m_EnergyBef;
    private Text m_EnergyAft; 
    [SerializeField]
    private GameObject m_effect;
    private GameObject m_lvupEffect; 

    void Awake()
    {
        m_bmAftLv = transform.Find("lvUpBg/lvUpMatel/bmAfterLvup").GetComponent<Text>();
        m_bmBefLv = transform.Find("lvUpBg/lvUpMatel/bmBeforeLvup").GetComponent<Text>();
        m_hpBef = transform.Find("lvUpBg/lvUpInfoBg/hpbeforfText").GetComponent<Text >();
        m_hpAft = transform.Find("lvUpBg/lvUpInfoBg/hpafterText").GetComponent<Text>();
        m_defenseBef = transform.Find("lvUpBg/lvUpInfoBg/defensebeforfText").GetComponent<Text>();
        m_defenseAft = transform.Find("lvUpBg/lvUpInfoBg/defenseafterText").GetComponent<Text>();
        m_moveBef = transform.Find("lvUpBg/lvUpInfoBg/movebeforfText").GetComponent<Text>();
        m_moveAft = transform.Find("lvUpBg/lvUpInfoBg/moveafterText").GetComponent<Text>(); 
        m_EnergyBef = transform.Find("lvUpBg/lvUpInfoBg/itemUp/energybeforfText").GetComponent<Text>();
        m_EnergyAft = transform.Find("lvUpBg/lvUpInfoBg/itemUp/energyafterText").GetComponent<Text>();
        // The effect prefab is instantiated and positioned while it has no parent, then parented
        // with worldPositionStays false, so (17, -323, 0) becomes its local position under this
        // panel.
        m_lvupEffect = Instantiate(m_effect) as GameObject ;
        m_lvupEffect.transform.position = new Vector3(17, -323, 0 );
        m_lvupEffect.transform.SetParent(transform,false );
		
    }

    void Start()
    {
		
        AudioMusicManager.PlayEffectByID("UI_levelup_hero");
        int afterLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
        int beforeLv = PopUiManager.GetInstance().m_exeLv;
        // For example, m_exeLv 4 and level 6 show 4 and 6, then m_exeLv becomes 6.
        PopUiManager.GetInstance().m_exeLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level; 
        m_bmBefLv.text = beforeLv.ToString();  
        m_bmAftLv.text = afterLv.ToString();  

        HeroData aftData = PlayerDataManager.GetInstance().GetHeroDataByLevel(afterLv);
        // Stats for each level come from GetHeroDataByLevel; HP and defense are shown as whole
        // numbers, speed as a float.
        m_hpAft.text = ((int)aftData.hero_total_HP).ToString();
        m_defenseAft.text = ((int)aftData.hero_total_def).ToString();
        m_moveAft.text = ((float)aftData.hero_total_speed).ToString();

        HeroData befData = PlayerDataManager.GetInstance().GetHeroDataByLevel(beforeLv); 
        m_hpBef.text = ((int)befData.hero_total_HP).ToString();
        m_defenseBef.text = ((int)befData.hero_total_def).ToString();
        m_moveBef.text = ((float)befData.hero_total_speed).ToString(); 
        m_lvupEffect.GetComponent<ParticleSystem>().Play();
    }

    void Update()
    {

    }
    public void RemoveSelf()
    {


        // Removes the parent object through PopUiManager, not this object alone.
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "levelEnd");
    }
}
