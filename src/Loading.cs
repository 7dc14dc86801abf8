/*
 * Drives the general loading screen. Start frees memory and starts StartLoading, which prepares
 * data according to the next scene and then loads that scene asynchronously with activation held
 * back. A play scene gets its enemy resources loaded; the first load reads the CSV tables and
 * preloads effects; any other scene goes straight to the scene load. Every waiting loop calls
 * SetTimeAndWords, which changes the tip text at most every 2.5 seconds and shares the time and
 * m_first fields across all phases.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System.Collections;

public class Loading : MonoBehaviour
{
	/// <summary>
	/// Time.time of the last tip change; 0 means no tip has been shown yet, which forces the next
	/// SetTimeAndWords call to update.
	/// </summary>
	float time;
	int nowFram;

	AsyncOperation async = null;
	
	AudioSource m_Audio;
	
	
	Text _tips;
	
	/// <summary>
	/// Index of the next sequential tip, advanced on each tip change.
	/// </summary>
	int m_first;

    bool m_isFocus;
	
	void Start()
	{
        PauseGameManager.Instance().ResumeGame();
		time = 0;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		_tips = this.transform.Find("Panel/TextTip").GetComponent<Text>();
		m_first = 0;

		if (GlobalLevelData.Instance.m_curScene == "TitleScene")
		{
			// Shows tip 0 right away; because m_first stays 0, the first timed update shows it
			// again and only then advances.
			SetEnterWords(m_first);
		}
		
		SdkManager.GetInstance().openGameLoading();
		
		StartCoroutine(StartLoading());
		
	}

	
	
	void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();		
	}
	
	
	IEnumerator StartLoading()
	{
		bool showProgress = false;
		
		if(GlobalLevelData.Instance.m_nextScene.IndexOf("PlayScene_") >= 0)
		{
			SdkManager.GetInstance().sdkData();

			vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterLevel", string.Empty+GlobalLevelData.Instance.levelNum);
			GuideStateManager.Instance().LevelStartClearState();
			GuideSystem.Instance().ClearLevelData();


			int idx = GlobalLevelData.Instance.GetLoadIdx();
			// Drops the previously preloaded enemy set only when the index changes, so re-entering
			// the same level keeps it.
			if(idx != ResoucesLoading.Instance.PreLoadIdx)
			{
				ResoucesLoading.Instance.RemoveEnemy(ResoucesLoading.Instance.PreLoadIdx);
			}
			ResoucesLoading.Instance.PreLoadIdx = idx;
			ResoucesLoading.Instance.LoadEnemy(idx);
			showProgress = true;
			
			SetTimeAndWords(showProgress);
			
			
			// Exact float comparison: the loop ends only once Loaded equals 1.0.
			while(ResoucesLoading.Instance.Loaded != 1.0f)
			{
				time = SetTimeAndWords(showProgress);
				
		   		yield return new WaitForEndOfFrame();
			}
		}

		else if(GlobalData.m_firtloading)
		{
			// On the first load, the tables load one per frame and then the effects, in this fixed
			// order, before the scene load starts.
			showProgress = true;
			yield return StartCoroutine(LoadCsv1());

			yield return StartCoroutine(LoadCsv2());

			yield return StartCoroutine(LoadPre());


			SetTimeAndWords(showProgress);
			
		}
		else
		{
			SetTimeAndWords(showProgress);
		}

		async = Application.LoadLevelAsync(GlobalLevelData.Instance.m_nextScene);
		
		async.allowSceneActivation = false;

		// While activation is held back, Unity reports progress only up to 0.9 and the load does
		// not finish, so this loop waits for the loading itself.
		while(async.isDone == false && async.progress < 0.9f)
		{
			time = SetTimeAndWords(showProgress);
			
			yield return new WaitForEndOfFrame();
		}

		// Adds a short hold: progress rises by frame time from 0.9 to 0.99, about 0.09 s at any
		// frame rate, before activation.
		float progress = 0.9f;
		while(async.isDone == false && progress < 0.99f)
		{
			progress += Time.deltaTime;
			time = SetTimeAndWords(showProgress);
			
			yield return new WaitForEndOfFrame();
		}
		// Cleared just before activation, so later loads take the non-first branches.
		GlobalData.m_firtloading = false;
		async.allowSceneActivation = true;
		yield return async;

		

		
		
	}
	
	
	
	
	IEnumerator LoadPre()
	{

		
		ResoucesLoading.Instance.LoadPre();
		
		
		// Waits until the loaded effect count equals EffectCount.
		while(ResoucesLoading.Instance.LoadedEffect != ResoucesLoading.Instance.EffectCount)
		{
   			SetTimeAndWords(true);
			
			yield return new WaitForEndOfFrame();
		}
		
		
		yield return new WaitForEndOfFrame();
	}

	
	IEnumerator LoadCsv1()
	{
		string[] csv1 = {"tips", "initial_info", "tips_first", "item_shop", "cost", "items", "level", "level_all", "endless_level", "endless_level_all", "level_module"};

		int i = 0;
		while(i < csv1.Length)
		{
			SetTimeAndWords(true);
			
			ConfigManager.GetCsvData(csv1[i]);
			yield return new WaitForEndOfFrame();
			i++;
		}
		
	}

	IEnumerator LoadCsv2()
	{
		string[] csv1 = {"drop", "enemy", "enemyAI", "wpn_up", "wpnConfig", "equip_up", "guide", "reward", "cost", "PREFEB_ENEMY1_CONFIG", "PREFEB_ENEMY2_CONFIG", "StateTranslate"};

		int i = 0;
		while(i < csv1.Length)
		{
			SetTimeAndWords(true);
			
			ConfigManager.GetCsvData(csv1[i]);
			yield return new WaitForEndOfFrame();
			i++;
		}
	}
	
	



	float SetTimeAndWords(bool showProgress)
	{
		// Example: after a change at 10.0 s, a call at 12.4 s keeps the tip and a call at 12.6 s
		// replaces it. On screens that show progress, the first load steps through tips_enter and
		// later loads step through tips_first; other screens pick a random tips row.
		if (time == 0 || Time.time - time > 2.5f)
		{
			if(showProgress)
			{
				if(GlobalData.m_firtloading)
				{
					SetEnterWords(m_first);
					m_first++;
				}
				else
				{
					SetFirstWords(m_first);
					m_first++;
				}
			}
			else
			{
				SetOtherWords(m_first);
				m_first++;
			}
			time = Time.time;
		}
		return time;
	}
	
	void SetOtherWords(int i)
	{

		int tipIndex = 0;
		tipIndex = Random.Range(0, tips.Instance().num());
		_tips.text = tips.Instance().get(tipIndex, "tips_word");

	}
	
	void SetFirstWords(int i)
	{
		// Clamps the index to the table range: with 3 entries and i = 5 it becomes 2, so the last
		// tip stays once the sequence runs out; an empty table gives index 0.
		i = Mathf.Min(tips_first.Instance().num()-1,i);
		i = Mathf.Max(i,0);
		_tips.text = tips_first.Instance().get(i, "tips_word");
	}
	
	void SetEnterWords(int i)
	{
		i = Mathf.Min(tips_enter.Instance().num()-1,i);
		i = Mathf.Max(i,0);
		_tips.text = tips_enter.Instance().get(i, "tips_word");

	}
	
    private void OnApplicationFocus(bool isFocus)
    {
        // m_isFocus is set back to false at the end of every call, so each focus gain reopens the
        // SDK loading screen.
        if (isFocus && !m_isFocus)
        {
            m_isFocus = isFocus;
            SdkManager.GetInstance().openGameLoading();
        }
        m_isFocus = false;
    }
    private void OnApplicationPause()
    {
        // Pausing closes the SDK loading screen, and the next focus gain opens it again.
        m_isFocus = false;
        SdkManager.GetInstance().closeGameLoading();
    }
}
