/*
 * Shows the loading screen for PVP matches. Awake finds the name, combat power and division image
 * fields of both sides, and Start fills them from PVPData before starting StartLoading.
 * StartLoading shows a random PVP tip, waits three seconds, loads enemy set 1 when the next scene
 * is a play scene, and then loads the scene asynchronously with activation held back until a short
 * pause ends. Tips change at most every 2.5 seconds through SetTimeAndWords.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System.Collections;

public class Loading_PVP : MonoBehaviour
{
	float time;
	int nowFram;
	
	AsyncOperation async = null;
	
	AudioSource m_Audio;
	
	
	Text _tips;
	
	int m_first;

    private Text m_attackerName;
    private Text m_attackerCombatPower;
    private Image m_attackerDivision;
    private Text m_defenderName;
    private Text m_defenderCombatPower;
    private Image m_defenderDivision;
    private int m_defenderUID;

    bool m_isFocus;
	
	void Awake()
	{
        // The lookups run in Awake so that GetInfo can use them when Start runs.
        m_attackerName = transform.Find("Panel/AttackerImage/AttackerPanel/Name").GetComponent<Text>();
        m_attackerCombatPower = transform.Find("Panel/AttackerImage/AttackerPanel/CombatPower").GetComponent<Text>();
        m_attackerDivision = transform.Find("Panel/AttackerImage/AttackerPanel/DivisionImage").GetComponent<Image>();
        m_defenderName = transform.Find("Panel/DefenderImage/DefenderPanel/Name").GetComponent<Text>();
        m_defenderCombatPower = transform.Find("Panel/DefenderImage/DefenderPanel/CombatPower").GetComponent<Text>();
        m_defenderDivision = transform.Find("Panel/DefenderImage/DefenderPanel/DivisionImage").GetComponent<Image>();

    }
	
	void Start()
	{
        GetInfo();

		PauseGameManager.Instance().ResumeGame();
		time = 0;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		_tips = this.transform.Find("Panel/TextTip").GetComponent<Text>();
		m_first = 0;

		
		SdkManager.GetInstance().openGameLoading();
		
		StartCoroutine(StartLoading());
		
	}

    private void GetInfo()
    {
        // Each side's division is derived from its score, and the division number selects its
        // logo.
        int myDivision = PVP_PublicMethod.GetDivision(PVPData.Instance.AttackerInfo.m_score);
        int enemyDivision = PVP_PublicMethod.GetDivision(PVPData.Instance.DefenderInfo.m_score);
        
        m_attackerName.text = PVPData.Instance.AttackerInfo.m_name;
        m_attackerCombatPower.text = PVPData.Instance.AttackerInfo.m_combatPower.ToString();
        m_attackerDivision.sprite = PVP_PublicMethod.GetDivisionLogo(myDivision);

        m_defenderName.text = PVPData.Instance.DefenderInfo.m_name;
        m_defenderCombatPower.text = PVPData.Instance.DefenderInfo.m_combatPower.ToString();
        m_defenderDivision.sprite = PVP_PublicMethod.GetDivisionLogo(enemyDivision);
    }
	
	void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();		
	}
	
	
	IEnumerator StartLoading()
	{
        SetTimeAndWords();
        // This wait applies to every next scene, so the match card stays up for at least three
        // seconds of game time.
        yield return new WaitForSeconds(3);
		if(GlobalLevelData.Instance.m_nextScene.IndexOf("PlayScene_") >= 0)
		{

            // Enemy set 1 is used regardless of level, and PreLoadIdx is left unchanged.
            int idx = 1;
			ResoucesLoading.Instance.LoadEnemy(idx);
			
			
			while(ResoucesLoading.Instance.Loaded != 1.0f)
			{
                time = SetTimeAndWords();
				
		   		yield return new WaitForEndOfFrame();
			}
		}
		else 
		{
            SetTimeAndWords();
			
		}
		
		async = Application.LoadLevelAsync(GlobalLevelData.Instance.m_nextScene);
		
		async.allowSceneActivation = false;

		// Progress stops at 0.9 while activation is held back, so this loop waits for the loading
		// itself.
		while(async.isDone == false && async.progress < 0.9f)
		{
            time = SetTimeAndWords();
			
			yield return new WaitForEndOfFrame();
		}

		// About 0.09 s of frame time then passes, as progress climbs from 0.9 to 0.99, before
		// activation.
		float progress = 0.9f;
		while(async.isDone == false && progress < 0.99f)
		{
			progress += Time.deltaTime;
            time = SetTimeAndWords();
			
			yield return new WaitForEndOfFrame();
		}
		// Clears the first-load flag, as the general loading screen does.
		GlobalData.m_firtloading = false;
		async.allowSceneActivation = true;
		yield return async;

		

		
		
	}
	
	
	float SetTimeAndWords()
	{
		// Replaces the tip on the first call (time 0), or once more than 2.5 s have passed since
		// the last change.
		if (time == 0 || Time.time - time > 2.5f)
		{
            SetWords();
			time = Time.time;
		}
		return time;
	}
	
	void SetWords()
	{
        // The integer Random.Range excludes its upper bound, so any row of tips_pvp can be picked.
        int ran = Random.Range(0, tips_pvp.Instance().num());
        _tips.text = tips_pvp.Instance().get(ran, "tips_word");
	}
	
	void OnApplicationFocus(bool isFocus)
	{
		// m_isFocus ends every call as false, so each focus gain reopens the SDK loading screen,
		// and pausing closes it.
		if (isFocus && !m_isFocus)
		{
            m_isFocus = isFocus;
			SdkManager.GetInstance().openGameLoading();
		}
        m_isFocus = false;
	}
	void OnApplicationPause()
	{
        m_isFocus = false;
        SdkManager.GetInstance().closeGameLoading();
	}
}
