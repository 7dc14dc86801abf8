/*
 * Places the level's cannons and keeps an ordered list of stand points in front of them.
 * AddSceneCannons gathers every SceneCannon under the scene's "cannons" object into a tag-keyed
 * table once, hides and unloads all of them, then shows and arms only those the level config
 * names, adding one stop for each. getNextItem then walks the stops back and forth, keeping the
 * position in curIndex and runDir between calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CannonsManager : MonoBehaviour {

	public struct CoverPointEntry
	{
		public int index;
		public Vector3 targetPosition;
		public Transform targetTransform;
		public bool ShouldStop;
	}

	public int m_RoleID;   //1为玩家  2为AI
	protected Animator m_animator;
	public int curIndex;
    
    System.Collections.Hashtable m_barriers = new System.Collections.Hashtable();
	List<CoverPointEntry> m_endPosList = new List<CoverPointEntry>();
	public int runDir = 1; 
	
	/// <summary>
	/// Setting this broadcasts ROLEACTIONDIR with the direction as a float and this role's id;
	/// getNextItem writes runDir directly and sends nothing.
	/// </summary>
	public int RunDir {
		get {
			return runDir;
		}
		set {
			runDir = value;
			vp_GlobalEvent<float,int>.Send(EventName.ROLEACTIONDIR,(float)runDir, m_RoleID);
		}
	}

	void Awake()
	{
		m_animator = GetComponent<Animator>();
	}

	public void AddSceneCannons(){

		GameObject barriers = GameObject.Find ("cannons");
		if (!barriers) {
			return;
		}
		// The table is filled only while empty, so later calls reuse it; Hashtable.Add throws on a
		// repeated tag.
		if(m_barriers.Count == 0)
		{
			//获取场景中的重要标记物
			SceneCannon[] points = barriers.transform.GetComponentsInChildren<SceneCannon> (true);
			for(int i = 0 ; i < points.Length ; i++)
			{
				m_barriers.Add(points[i].m_tag + "", points[i]);
			}
		}
		
		m_endPosList.Clear ();
		
		
		foreach(System.Collections.DictionaryEntry item in m_barriers)
		{
			SceneCannon scenceCover = (SceneCannon)item.Value;
			scenceCover.gameObject.SetActive(false);
			scenceCover.gameObject.GetComponent<Cannon>().Loaded = false;
		}
		
		CSVReader LevelConfigData = GlobalLevelData.Instance.GetLevelConfigData();
		string levelConfigId =  EnemyBornManager.Instance.GetLevelConfigId();
		string[] keyTags = LevelConfigData.getArrayById(levelConfigId, "cannon_points");
		// A first entry of "-1" means the level lists no cannons.
		if (keyTags[0] != "-1") {
			for(int i = 0 ; i < keyTags.Length ; i++)
			{
				string _tag = keyTags[i];
				SceneCannon scenceCover = (SceneCannon)m_barriers[_tag];
                AddSceneCannon(i, scenceCover.transform);
				scenceCover.gameObject.SetActive(true);
				// Every listed cannon gets the same weapon, read from the single cannon_ID field.
				string weapon = LevelConfigData.getById(levelConfigId,"cannon_ID");
				scenceCover.gameObject.GetComponent<Cannon>().SetNewWeapon(weapon);
			}
		}
	}
	
	public virtual void AddSceneCannon(int _value,Transform _transform){
		
		CoverPointEntry tmpCoverPointEntry = new CoverPointEntry ();
		tmpCoverPointEntry.index = _value;
		// The stop lies three quarters of the z scale along forward: scale z 4 with a unit forward
		// puts it 3 units ahead. Its height is the role's, which needs m_animator from Awake.
		tmpCoverPointEntry.targetPosition = _transform.position + _transform.forward * 1f * _transform.localScale.z / 4 * 3;
		tmpCoverPointEntry.targetPosition.y = m_animator.transform.position.y;
		tmpCoverPointEntry.ShouldStop = true;
		tmpCoverPointEntry.targetTransform = _transform;
		AddByTag(tmpCoverPointEntry);
	}

    /// <summary>
    /// Keeps ascending index order and drops repeats: with indices 0 and 2, adding 1 goes between
    /// them, and adding 2 again does nothing.
    /// </summary>
    public void AddByTag(CoverPointEntry _value)
    {
        if (m_endPosList.Count > 0)
        {
            for (int i = 0; i < m_endPosList.Count; i++)
            {
                CoverPointEntry tmpEntry = m_endPosList[i];
                if (tmpEntry.index > _value.index)
                {
                    m_endPosList.Insert(i, _value);
                    return;
                }
                else if (m_endPosList[i].index == _value.index)
                {
                    return;
                }
            }

            m_endPosList.Add(_value);
        }
        else
        {
            m_endPosList.Add(_value);
        }
    }

    /// <summary>
    /// The same entry goes at both ends, so index order no longer holds afterwards.
    /// </summary>
    public void AddEndItem(CoverPointEntry _value)
    {
        m_endPosList.Insert(0, _value);
        m_endPosList.Add(_value);
    }
    public void DeleteEndItem(int _index)
    {
        m_endPosList.RemoveAt(_index);
    }

    public void RemoveAllEndItem()
    {
        m_endPosList.RemoveRange(0, m_endPosList.Count);
    }

    public CoverPointEntry getCurItem()
    {
        return m_endPosList[curIndex];
    }

    public int GetPosListCount()
    {
        return m_endPosList.Count;
    }

    public CoverPointEntry getItemByIndex(int _index)
    {
        return m_endPosList[_index];
    }

    /// <summary>
    /// Steps once and bounces at the ends: with three stops, direction 1 and index 2, the direction
    /// flips to -1 and stop 1 is returned.
    /// </summary>
    public CoverPointEntry getNextItem(int _dir, int _index)
    {
        runDir = _dir;
        curIndex = _index;
        if (runDir == 1)
        {
            if (curIndex + 1 > m_endPosList.Count - 1)
            {
                runDir *= -1;
                curIndex--;
                return m_endPosList[curIndex];
            }
            else
            {
                curIndex++;
                return m_endPosList[curIndex];
            }
        }
        else
        {
            if (curIndex - 1 < 0)
            {
                runDir *= -1;
                curIndex++;
                return m_endPosList[curIndex];
            }
            else
            {
                curIndex--;
                return m_endPosList[curIndex];
            }
        }
    }
}
