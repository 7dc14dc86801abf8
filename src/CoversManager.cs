/*
 * Tracks cover stops for two sides: the player's path, taken in level-config order, and the AI's
 * covers, taken from every cover under the scene's AI object. Each stop has three sub-point slots
 * that callers claim and release under an owner id, so AI units and the player, under
 * PlayerIDForCover, do not share a spot. AddSceneCovers rebuilds both lists on each NEWLEVEL
 * event. getNextItem moves the player along its list, freeing the old slot and claiming a new one,
 * while the team-keyed methods let AI code pick, claim, free and query covers. Entries are
 * structs, so every change is written back into its list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LogSystem;
using Random = System.Random;

public class CoversManager : MonoBehaviour
{

    public const string PlayerIDForCover = "Player";
	/// <summary>
	/// A stop plus its three slots; the slots are copied from the SceneCover when the entry is
	/// built.
	/// </summary>
	public struct CoverPointEntry
	{
		public int index;
        public Vector3 targetPosition;
        public Transform targetTransform;
        public bool ShouldStop;
        public CoverSubPoint leftPoint;
        public CoverSubPoint centerPoint;
        public CoverSubPoint rightPoint;

        /// <summary>
        /// Claims the first free slot in the order center, left, right, and returns its position.
        /// When all three are taken, it logs an error and returns the center position without
        /// claiming anything. The list indexer returns a copy of this struct, so callers store the
        /// entry back to keep the claim.
        /// </summary>
        public Vector3 UseSubPoint(string ownerID)
        {
            Vector3 pos = centerPoint.pos;
            if (centerPoint.isAvailable)
            {
                pos = centerPoint.pos;
                centerPoint.isAvailable = false;
                centerPoint.ownerId = ownerID;
            }
            else if (leftPoint.isAvailable)
            {
                pos = leftPoint.pos;
                leftPoint.isAvailable = false;
                leftPoint.ownerId = ownerID;
            }
            else if (rightPoint.isAvailable)
            {
                pos = rightPoint.pos;
                rightPoint.isAvailable = false;
                rightPoint.ownerId = ownerID;
            }
            else
            {
                Debug.LogError("Not has available pos for cover " + this.index);
            }

            return pos;
        }

        /// <summary>
        /// Frees only the first slot held by this owner, checked center, left, right; an id that
        /// holds no slot changes nothing.
        /// </summary>
        public void ReleaseSubPoint(string ownerID)
        {
            if (centerPoint.ownerId == ownerID)
            {
                centerPoint.isAvailable = true;
                centerPoint.ownerId = string.Empty;
            }
            else if (leftPoint.ownerId == ownerID)
            {
                leftPoint.isAvailable = true;
                leftPoint.ownerId = string.Empty;
            }
            else if (rightPoint.ownerId == ownerID)
            {
                rightPoint.isAvailable = true;
                rightPoint.ownerId = string.Empty;
            }
        }

        /// <summary>
        /// Returns the position of the slot this owner holds, and falls back to the center position
        /// with an error log when it holds none.
        /// </summary>
        public Vector3 GetPos(string ownerID)
        {
            Vector3 pos = centerPoint.pos;
            if (centerPoint.ownerId == ownerID)
            {
                pos = centerPoint.pos;
            }
            else if (leftPoint.ownerId == ownerID)
            {
                pos = leftPoint.pos;
            }
            else if (rightPoint.ownerId == ownerID)
            {
                pos = rightPoint.pos;
            }
            else
            {
                Debug.LogError("Cover " + this.index + " not has owner " + ownerID);
            }

            return pos;
        }

        /// <summary>
        /// True only when all three slots are free.
        /// </summary>
        public bool IsEmpty()
        {
            if (!centerPoint.isAvailable)
                return false;
            if (!leftPoint.isAvailable)
                return false;
            if (!rightPoint.isAvailable)
                return false;

            return true;
        }

        public bool HasOwner(string ownerID)
        {
            // Released slots carry string.Empty as their owner, so without this check an empty id
            // would match them.
            if (string.IsNullOrEmpty(ownerID))
                return false;

            if (centerPoint.ownerId == ownerID)
                return true;

            if (leftPoint.ownerId == ownerID)
                return true;

            if (rightPoint.ownerId == ownerID)
                return true;

            return false;
        } 

        /// <summary>
        /// Owner ids of the taken slots, in center, left, right order; the list is empty when the
        /// cover is free.
        /// </summary>
        public List<string> GetOwners()
        {
            List<string> owners = new List<string>();
            if (!centerPoint.isAvailable)
                owners.Add(centerPoint.ownerId);
            if (!leftPoint.isAvailable)
                owners.Add(leftPoint.ownerId);
            if (!rightPoint.isAvailable)
                owners.Add(rightPoint.ownerId);

            return owners;
        }
	}
	
	/// <summary>
	/// Set in Awake, so this is null before then and refers to the last CoversManager to wake.
	/// </summary>
	private static CoversManager m_instance;
	public static CoversManager Instance {
		get {
			return m_instance;
		}
	}

	public int m_RoleID;           //1为玩家  2为AI
	protected Animator m_animator; //角色对应的动画
    public int curIndex;           //绑定Cover区域的编号
    /// <summary>
    /// Player-side covers keyed by their tag string, with the same covers kept in scene order in
    /// _selfBarries; both are filled only once.
    /// </summary>
    private readonly Hashtable m_barriers = new Hashtable();
    private readonly List<SceneCover> _selfBarries = new List<SceneCover>(); 
    private readonly List<SceneCover> _enemybarriers = new List<SceneCover>();
	List<CoverPointEntry> m_endPosList = new List<CoverPointEntry>();
    private readonly List<CoverPointEntry> _endPosList_enemy = new List<CoverPointEntry>(); 
	public int runDir = 1;                          //角色当前的移动方向
	public int RunDir {
		get {
			return runDir;
		}
		// Broadcasts ROLEACTIONDIR with the direction and role id; getNextItem writes runDir
		// directly and sends nothing.
		set {
			runDir = value;
			vp_GlobalEvent<float,int>.Send(EventName.ROLEACTIONDIR,(float)runDir, m_RoleID);
		}
	}
	
	void Awake()
	{
		m_instance = this;
		m_animator = GetComponent<Animator>();
		// each level's start (EnemyBornManager.Init) lays that level's cover stops
		vp_GlobalEvent.Register(EventName.NEWLEVEL, AddSceneCovers);
	}

	void OnDestroy()
	{
		vp_GlobalEvent.Unregister(EventName.NEWLEVEL, AddSceneCovers);
	}
    /// <summary>
    /// Distance from an entry's stand point to its cover transform. With z scale 4, a unit forward
    /// and equal heights this is 3, but the stand point takes the role's height, so any height gap
    /// adds to it.
    /// </summary>
    public float GetCurrentDis(int idx)
    {
        var coverPointEntry = getItemByIndex(idx);
        var dis = Mathf.Abs(Vector3.Distance(coverPointEntry.targetPosition,coverPointEntry.targetTransform.position));
         return dis;
    }
	public void AddSceneCovers()
    {
        // As in the cannon list, the lookup is built once; the AI list below is cleared and
        // rebuilt on every call.
        if (m_barriers.Count == 0)
        {
            GameObject barriers = GameObject.Find("barrier");
            if (barriers == null)
            {
                Logger.LogError("barrier is null !");
                return;
            }
            //获取场景中的重要标记物
            SceneCover[] points = barriers.transform.GetComponentsInChildren<SceneCover>(true);
            // Hashtable.Add throws on a repeated key, so player cover tags must be unique.
            for (int i = 0; i < points.Length; i++)
            {
                m_barriers.Add(points[i].m_tag + "", points[i]);
                _selfBarries.Add(points[i]);
            }
        }
        // This clears the AI covers and entries each call, so they are rebuilt from the scene.
        _endPosList_enemy.Clear();
        _enemybarriers.Clear();
        if (_enemybarriers.Count == 0)
        {
            GameObject barriers = GameObject.Find("barrierAI");
            if (barriers != null)
            {
                SceneCover[] points = barriers.transform.GetComponentsInChildren<SceneCover>(true);
                // Orders the AI covers by SceneCover's own comparison; each entry's index is its
                // place in that sorted order.
                Array.Sort(points);
                for (int i = 0; i < points.Length; i++)
                {
                    var cover = points[i];
                    _enemybarriers.Add(cover);
                    var tmpCoverPointEntry = new CoverPointEntry();
                    var trans = cover.transform;
                    tmpCoverPointEntry.index = i;
                    tmpCoverPointEntry.targetPosition = trans.position + trans.forward * 1f * trans.localScale.z / 4 * 3;
                    tmpCoverPointEntry.targetPosition.y = m_animator.transform.position.y;

                    tmpCoverPointEntry.ShouldStop = true;
                    tmpCoverPointEntry.targetTransform = trans;
                    tmpCoverPointEntry.leftPoint = cover.LeftSubPoint;
                    tmpCoverPointEntry.centerPoint = cover.CenterSubPoint;
                    tmpCoverPointEntry.rightPoint = cover.RightSubPoint;

                    _endPosList_enemy.Add(tmpCoverPointEntry);
                }
            } 

        }

        m_endPosList.Clear();


        CSVReader LevelConfigData = GlobalLevelData.Instance.GetLevelConfigData();
        string levelConfigId = EnemyBornManager.Instance.GetLevelConfigId();
        // The player path follows the config's tag list in order, so entry i is the i-th listed
        // cover.
        string[] keyTags = LevelConfigData.getArrayById(levelConfigId, "player_move_point");
        for (int i = 0; i < keyTags.Length; i++)
        {
            string _tag = keyTags[i];
            SceneCover scenceCover = (SceneCover)m_barriers[_tag];
            AddSceneCover(i, scenceCover);
        }
    }
	
	/// <summary>
	/// Builds one player stop three quarters of the cover's z scale ahead of it, 1.5 units for
	/// scale z 2, at the role's height taken from the Animator found in Awake.
	/// </summary>
	public virtual void AddSceneCover(int _value,SceneCover cover){
	     
		CoverPointEntry tmpCoverPointEntry = new CoverPointEntry ();
        Transform trans = cover.transform;
		tmpCoverPointEntry.index = _value;
        tmpCoverPointEntry.targetPosition = trans.position + trans.forward * 1f * trans.localScale.z / 4 * 3;
		tmpCoverPointEntry.targetPosition.y = m_animator.transform.position.y;
		
		tmpCoverPointEntry.ShouldStop = true;
		tmpCoverPointEntry.targetTransform = trans;

        tmpCoverPointEntry.leftPoint = cover.LeftSubPoint;
        tmpCoverPointEntry.centerPoint = cover.CenterSubPoint;
        tmpCoverPointEntry.rightPoint = cover.RightSubPoint;
		
		AddByTag(tmpCoverPointEntry);
	}
	
	/// <summary>
	/// Inserts in ascending index order and drops an entry whose index is already present;
	/// AddSceneCovers passes 0, 1, 2 and so on, so each one is appended.
	/// </summary>
	public void AddByTag(CoverPointEntry _value){
		if (m_endPosList.Count > 0) {
			for(int i = 0 ; i < m_endPosList.Count ; i++)
			{
				CoverPointEntry tmpEntry = m_endPosList[i];
				if(tmpEntry.index > _value.index)
				{
					m_endPosList.Insert(i,_value);
					return;
				}else if(m_endPosList[i].index == _value.index){
					return;
				}
			}
			
			m_endPosList.Add (_value);
		} else {
			m_endPosList.Add (_value);
		}
	}
	
	/// <summary>
	/// Adds the same entry at the front and the back, so the list is no longer in index order
	/// afterwards.
	/// </summary>
	public void AddEndItem(CoverPointEntry _value){
		m_endPosList.Insert(0,_value);
		m_endPosList.Add (_value);
	}
	public void DeleteEndItem(int _index){
		m_endPosList.RemoveAt (_index);
	}
	
	public void RemoveAllEndItem(){		
		m_endPosList.RemoveRange (0,m_endPosList.Count);
	}
	
	public CoverPointEntry getCurItem(){		
		return m_endPosList[curIndex];
	}

	public int GetPosListCount(){
		return m_endPosList.Count;
	}
	
	public CoverPointEntry getItemByIndex(int _index){
	    return m_endPosList[_index];
	}
	
	/// <summary>
	/// Steps the player one stop and bounces at the ends: with four stops, direction -1 and index
	/// 0, the direction flips to 1 and stop 1 is chosen. The Player slot on the stop being left is
	/// freed first, but only when the old index is in range. A slot on the new stop is then
	/// claimed, and both entries are written back.
	/// </summary>
	public CoverPointEntry getNextItem(int _dir, int _index){
		runDir = _dir;
        curIndex = _index;

	    CoverPointEntry curEntry = new CoverPointEntry();
        if (0 <= curIndex && curIndex < m_endPosList.Count)
        {
            curEntry = m_endPosList[curIndex];
            curEntry.ReleaseSubPoint(PlayerIDForCover); // 离开的时候，要解除掉占坑位
            m_endPosList[curIndex] = curEntry;
        }
		
		if (runDir == 1)
        {
			if(curIndex + 1 > m_endPosList.Count - 1 )
			{
			    runDir *= -1;
                curIndex--;
                curEntry = m_endPosList[curIndex];
			}else{
			    curIndex++;
                curEntry = m_endPosList[curIndex];
			}
		}
        else
        {
            if (curIndex - 1 < 0)
			{
				runDir *= -1;
                curIndex++;
                curEntry = m_endPosList[curIndex];
			}else{
			    curIndex--;
                curEntry = m_endPosList[curIndex];
			}
		}

        
        curEntry.UseSubPoint(PlayerIDForCover);// 要切换到这个cover的时候调用，用于占坑位。
        m_endPosList[curIndex] = curEntry;
        return curEntry;
	}

    /// <summary>
    /// An index past the end yields a default entry, whose targetTransform is null and whose index
    /// is 0.
    /// </summary>
    public CoverPointEntry GetEnemyCover(int index)
    {
        return index < _endPosList_enemy.Count ? _endPosList_enemy[index] : new CoverPointEntry();
    }

    public CoverPointEntry GetSelfCover(int index)
    {
        return index < m_endPosList.Count ? m_endPosList[index] : new CoverPointEntry();
    }

    /// <summary>
    /// Enemy selects the AI covers and any other team selects the player covers, indexed in scene
    /// order rather than config order. Vector3.one is returned when the index is past the end.
    /// </summary>
    public Vector3 GetCoverCenterPointByIndex(int coverIndex, EnemyModel.E_PVP_TEAM team)
    {
        List<SceneCover> covers = team == EnemyModel.E_PVP_TEAM.Enemy ? _enemybarriers : _selfBarries;
        Vector3 pos = Vector3.one;
        if (coverIndex < covers.Count)
        {
            pos = covers[coverIndex].CenterSubPoint.pos;
        }
        return pos;
    }

    /// <summary>
    /// Returns a value from 0 to count minus 1, or 0 when the list is empty.
    /// </summary>
    public int GetRandomCoverIndex(EnemyModel.E_PVP_TEAM team)
    {
        List<CoverPointEntry> coverEntries = GetCoverList(team);
        Random r = new Random();
        return r.Next(0, coverEntries.Count);
    }

    public int GetCoverCount(EnemyModel.E_PVP_TEAM team)
    {
        List<CoverPointEntry> coverEntries = GetCoverList(team);
        return coverEntries.Count;
    }

    /// <summary>
    /// Claims a slot for ownerId and returns its position; an index past the end returns
    /// Vector3.one and claims nothing.
    /// </summary>
    public Vector3 UseCoverSubPos(int coverIndex, EnemyModel.E_PVP_TEAM team, string ownerId)
    {
        Vector3 pos = Vector3.one;
        List<CoverPointEntry> coverEntries = GetCoverList(team);
        if (coverIndex < coverEntries.Count)
        {
            var entry = coverEntries[coverIndex];
            pos = entry.UseSubPoint(ownerId);
            coverEntries[coverIndex] = entry;
        }


        return pos;
    }

    public void ReleaseCoverSubPos(int coverIndex, EnemyModel.E_PVP_TEAM team, string ownerId)
    {
        List<CoverPointEntry> coverEntries = GetCoverList(team);
        if (coverIndex < coverEntries.Count)
        {
            var entry = coverEntries[coverIndex];
            entry.ReleaseSubPoint(ownerId );
            coverEntries[coverIndex] = entry;
        }
    }

    /// <summary>
    /// Returns the stored index of a random cover whose three slots are all free; when none is
    /// free, it logs a warning and returns 0.
    /// </summary>
    public int GetRandomEmptyCoverIndex(EnemyModel.E_PVP_TEAM team)
    {
        int index = 0;
        List<CoverPointEntry> coverEntries = GetCoverList(team);
        List<CoverPointEntry> empties = coverEntries.FindAll(x => x.IsEmpty());
        if (empties.Count > 0)
        {
            Random r = new Random();
            int empty = r.Next(0, empties.Count);
            index = empties[empty].index;
        }
        else
        {
            Debug.LogWarning("Not have empty cover " + team);
        }

        return index;
    }

    /// <summary>
    /// Finds the first cover on which ownerID holds a slot; with no match, List.Find returns a
    /// default entry.
    /// </summary>
    public CoverPointEntry GetCoverPointEntry(EnemyModel.E_PVP_TEAM team, string ownerID)
    {
        List<CoverPointEntry> coverEntries = GetCoverList(team);
        CoverPointEntry entry = coverEntries.Find(x => x.HasOwner(ownerID));

        return entry;
    }


    /// <summary>
    /// This is the live list, so changes made through it change this manager's AI covers.
    /// </summary>
    public List<CoversManager.CoverPointEntry> GetEnemyCoverList()
    {
        return _endPosList_enemy;
    }

    private List<CoverPointEntry> GetCoverList(EnemyModel.E_PVP_TEAM team)
    {
        return team == EnemyModel.E_PVP_TEAM.Enemy ? _endPosList_enemy : m_endPosList;
    }

    /// <summary>
    /// 获取离某点最近的Cover点(敌我的都获取到)
    /// </summary>
    /// <param name="center"></param>
    /// <param name="dis">根据coverpoint来的</param>
    /// <returns></returns>
    public List<CoverPointEntry> GetNearbyCover(Vector3 center, float dis)
    {
        // Player covers are listed before AI covers. Distance is measured from each cover's
        // transform, not its stand point, and a cover exactly dis away counts.
        List<CoverPointEntry> entries = new List<CoverPointEntry>();

        for (int i = 0; i < m_endPosList.Count; i++)
        {
            var coverPointEntry = m_endPosList[i];
            var target = coverPointEntry.targetTransform;
            if (Vector3.Distance(target.position, center) <= dis)
            {
                entries.Add(m_endPosList[i]);
            }
        }

        for (int i = 0; i < _endPosList_enemy.Count; i++)
        {
            Transform target = _endPosList_enemy[i].targetTransform;
            if (Vector3.Distance(target.position, center) <= dis)
            {
                entries.Add(_endPosList_enemy[i]);
            }
        }

        return entries;
    }

    /// <summary>
    /// Every robot holding a slot on a cover within radius of center has HandleCoverInDanger called
    /// on its AIWarningHandler.
    /// </summary>
    public void WarnningPartners(Vector3 center, float radius)
    {
        List<CoverPointEntry> entries = GetNearbyCover(center, radius);
        for(int i = 0; i < entries.Count; i++)
        {
            List<EnemyModel> enemies = EnemyBornManager.Instance.GetPveRobots(entries[i].GetOwners());
            for(int j = 0; j < enemies.Count; j++)
            {
                AIWarningHandler handler = enemies[j].gameObject.GetComponent<AIWarningHandler>();
                handler.HandleCoverInDanger();
            }
        }
    }
}
