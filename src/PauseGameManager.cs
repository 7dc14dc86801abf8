/*
 * Counts nested pause requests. Each pause stops time and effect audio, and time resumes only once
 * the resumes balance the pauses.
 */
using UnityEngine;

public class PauseGameManager {
	protected static PauseGameManager m_Instance;
	// 暂停游戏的次数
	private int m_PauseCount;

	 public static PauseGameManager Instance()
    {
        if(m_Instance == null)
        {
            m_Instance = new PauseGameManager();
        }
        return m_Instance;
    }

	public void PauseGame() {
		m_PauseCount++;
		if (m_PauseCount > 0)
		{
			AudioMusicManager.PauseAllEffect();
			Time.timeScale = 0;
		}
	}
	
	public void ResumeGame() {
		if(m_PauseCount > 0)
		{
			m_PauseCount--;
		}
		
		// This branch also runs when the count is already 0, so an extra resume still sets the
		// time scale back to 1.
		if(m_PauseCount <= 0)
		{
			Time.timeScale = 1;
			AudioMusicManager.isPause = false;
			AudioMusicManager.RecoverAllEffect();
			if (m_PauseCount < 0)
			{
				m_PauseCount = 0;
			}
		}
	}
}
