/*
 * Tracks which game mode and level the player is in, and turns that into scene names, table names,
 * display labels and end-of-run rewards. SetModeType stores the mode and picks m_nextScene, and
 * the other lookups branch on that stored mode. Init must run first so each mode has a wave
 * counter in m_ScrollLevelCount. Adventure levels are split into three equal difficulty bands of
 * SaveManager's m_maxLevelCount, shown in pages of five. GetEnemyCsv builds and caches a per-level
 * table of enemy models for adventure, while other modes use a prebuilt table chosen through
 * GetLoadIdx.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

using T1NetWork;
using static GameDefine;
using DropItemEnum;

public class GlobalLevelData
{
    /// <summary>
    /// LEVEL_TYPE is a per-mode key string, LEVEL_PRE_NAME a label prefix, and the other two are
    /// table names passed to ConfigManager.GetCsvData.
    /// </summary>
    public struct LEVEL_DATA
    {
        public string LEVEL_TYPE;
        public string LEVEL_CONFIG_NAME;
        public string LEVEL_DATA_NAME;
        public string LEVEL_PRE_NAME;
    }


    public ObscuredInt START_LEVEL = 0;
    /// <summary>
    /// Wave count reached in each mode; only the entry for m_curModeType is read or written.
    /// </summary>
    Dictionary<EN_MODETYPE, ObscuredInt> m_ScrollLevelCount = new Dictionary<EN_MODETYPE, ObscuredInt>();


    ObscuredInt m_levelNum = 0;

    public bool m_isSimple = true;

    public bool m_isfinishLevel;

	private  int m_FortSceneNum = 1;
	
	
	/// <summary>
	/// 场景名
	/// </summary>
	public string m_curScene;
	/// <summary>
	/// 下一个场景名
	/// </summary>
	public string m_nextScene;



    EN_MODETYPE m_curModeType;

	ObscuredFloat m_pvpScore = 1000.0f;

	public EN_MODETYPE CurModeType
	{
		get { return m_curModeType; }
	}

    static GlobalLevelData m_instance;
	
	public static GlobalLevelData Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GlobalLevelData();
            }
            return m_instance;
        }
    }



    public void Init()
    {
		
		
        m_curScene = "TitleScene";
		
        // Add throws if Init runs twice; registering every mode up front gives each one a starting
        // count of 0.
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Adventure,0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Infinite,0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Golden1,0);
		m_ScrollLevelCount.Add(EN_MODETYPE.E_Golden2,0);
		m_ScrollLevelCount.Add(EN_MODETYPE.E_Golden3,0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Golden4,0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Golden5,0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_PvpAsyn,0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Pve, 0);

    }

    public void SetScrollLevelCount(ObscuredInt value)
    {
        // The indexer adds the key when missing, so this also works for a mode Init did not
        // register.
        m_ScrollLevelCount[m_curModeType] = value;
    }

    public ObscuredInt GetScrollLevelCount()
    {
        ObscuredInt levelCount = 0;
        // A mode with no entry leaves the default value rather than throwing.
        m_ScrollLevelCount.TryGetValue(m_curModeType, out levelCount);
        return levelCount;
    }

    public ObscuredInt levelNum
    {
        set
        {
            this.m_levelNum = value;
        }
        get
        {
            return this.m_levelNum;
        }
    }

    /// <summary>
    /// 章节号
    /// </summary>
    public ObscuredInt ChapterNum
    {
        get
        {
			// Rounds up to blocks of five: level 10 is chapter 2, level 11 chapter 3, and level 0
			// gives 0.
			if (levelNum % 5 == 0)
			{
				return (int)levelNum / 5;
			}
			else
			{
				return (int)levelNum / 5 + 1;
			}
        }
    }

    /// <summary>
    /// 静默解锁关卡数
    /// </summary>
    public ObscuredInt nextLevelNum
    {
        get
        {
            // Reads unlock_1_param from the row of the current level's first stage, e.g. row 12_1
            // for level 12.
            return level.Instance().getIntById(GetAdventrureLevelId((int)m_levelNum), "unlock_1_param");
        }
    }

    public void setNextLevelScene(ObscuredInt id)
    {
        m_nextScene = "PlayScene_" + id;
    }

    /// <summary>
    /// 获取当前最大关卡名称
    /// </summary>
    /// <returns></returns>
    public string GetMaxLevelName()
    {
        int maxlevel = SaveManager.Instance.GetMaxLevel();

        string strtemp = "关卡_" + maxlevel;
        return strtemp;
    }

    /// <summary>
    /// 获取当前选择关卡的名称
    /// </summary>
    /// <returns></returns>
    public string GetCurrentSelectLevelName()
    {
        string _Name=string.Empty;
        // Adventure appends levelNum to the prefix; PvP uses a fixed scene name; Pve joins
        // difficulty, checkpoint and wave index, e.g. 2_5_3; other modes append the wave count
        // plus one, so a count of 4 names wave 5.
        if (CurModeType == EN_MODETYPE.E_Adventure)
        {
            GlobalLevelData.LEVEL_DATA data = Instance.GetCurrentLevelData();
            
            _Name = data.LEVEL_PRE_NAME + levelNum;
        }
        else if (CurModeType == EN_MODETYPE.E_PvpAsyn)
            _Name = "PlayScene_fort";
        else if (CurModeType == EN_MODETYPE.E_Pve)
            _Name = string.Format("{0}_{1}_{2}", (int)PveManager.Instance.m_CurDifficulty, (int)PveManager.Instance.m_CurCheckpoint, (int)PveManager.Instance.PveWaveIndex);
        else
            _Name = Instance.GetCurrentLevelData().LEVEL_PRE_NAME + ((int)GetScrollLevelCount() + 1);


        return _Name;
    }

    /// <summary>
    /// 是否是有赏金模式
    /// </summary>
    /// <returns></returns>
    public bool IsGolden()
    {
        bool bGolden = (CurModeType == EN_MODETYPE.E_Golden1 || CurModeType == EN_MODETYPE.E_Golden2 || CurModeType == EN_MODETYPE.E_Golden3 ||
            CurModeType == EN_MODETYPE.E_Golden4 || CurModeType == EN_MODETYPE.E_Golden5);

        return bGolden;
    }

    /// <summary>
    /// 没有下一波
    /// </summary>
    /// <returns></returns>
    public bool NoNextWave()
    {
        // Unlike IsGolden this leaves out E_Golden1, so that is the one golden mode for which it
        // returns false.
        bool bNoWave = CurModeType == EN_MODETYPE.E_Golden2 || CurModeType == EN_MODETYPE.E_Golden3 || CurModeType == EN_MODETYPE.E_Golden4 || CurModeType == EN_MODETYPE.E_Golden5;
        return bNoWave;
    }

    /// <summary>
    /// 获取当前关卡数据
    /// </summary>
    /// <returns></returns>
    public LEVEL_DATA GetCurrentLevelData()
    {
        LEVEL_DATA data;

        // Branch order matters: any mode not matched here, including E_Adventure, falls through to
        // the adventure names.
        if (CurModeType == EN_MODETYPE.E_Infinite)//无尽
        {
            data.LEVEL_TYPE = "maxInfinite";
            data.LEVEL_PRE_NAME = "无尽模式_波次";
            data.LEVEL_CONFIG_NAME = "endless_level";
            data.LEVEL_DATA_NAME = "endless_level_all";
        }
        else if (IsGolden())
        {

            // The mode's enum value is the row id in golden_mode, which supplies both table names.
            string strType = ((int)CurModeType).ToString();
            data.LEVEL_TYPE = "maxGolden" + strType;
            data.LEVEL_PRE_NAME = "赏金模式_" + strType + "_波次";
            data.LEVEL_CONFIG_NAME = golden_mode.Instance().getById(strType, "level");
            data.LEVEL_DATA_NAME = golden_mode.Instance().getById(strType, "level_enemy");
        }
        else if (CurModeType == EN_MODETYPE.E_PvpAsyn)//Pvp
        {
            string strType = ((int)CurModeType).ToString();
            data.LEVEL_TYPE = "maxPvp1" + strType;
            data.LEVEL_PRE_NAME = "对战模式_" + strType;
			 // The config table follows m_FortSceneNum, while the data table name always ends in
			 // 1.
			 data.LEVEL_CONFIG_NAME = "fort_level_" + m_FortSceneNum;
			data.LEVEL_DATA_NAME = "fort_level_all_" + 1;
        }
        else if (CurModeType == EN_MODETYPE.E_Pve)//Pve
        {
            data.LEVEL_TYPE = "maxPve";
            data.LEVEL_PRE_NAME = "合作模式";
            data.LEVEL_CONFIG_NAME = "pve_level";
            // Pve picks its data table per mode id from pve_level_mode; its config table name is
            // fixed.
            data.LEVEL_DATA_NAME = pve_level_mode.Instance().getById(PveManager.Instance.GetModeId(), "data");
        }
        else//剧情关卡
        {
            data.LEVEL_TYPE = "maxAdventure";
            data.LEVEL_PRE_NAME = "闯关关卡_";
            data.LEVEL_CONFIG_NAME = "level";
            data.LEVEL_DATA_NAME = "level_all";
        }


        return data;
    }

	/// <summary>
	/// 获取当前数据Csv
	/// </summary>
	public CSVReader GetLevelConfigData()
    {
		CSVReader cvs;
        // PvP tables are held by PVPData; every other mode loads by the config name from
        // GetCurrentLevelData.
        if (CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            cvs = PVPData.Instance.LevelConfigData;
        }
        else
        {
            cvs = ConfigManager.GetCsvData(GetCurrentLevelData().LEVEL_CONFIG_NAME);
        }
		return cvs;

	}


    public string GetLevelConfigId(int level_count)
    {
        string strValue;
        // Adventure ids pair level and stage, e.g. level 12 stage 3 gives 12_3; other modes use
        // the stage number alone.
        if (Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            strValue = Instance.levelNum + "_" + level_count;
        }
        else
        {
            strValue = level_count + string.Empty;
        }
        return strValue;
    }

    public static string GetAdventrureLevelId(int level)
    {
        // Always the first stage of the given level, e.g. 7 gives 7_1.
        string strValue = level + "_" + 1;
        return strValue;
    }

    /// <summary>
    /// 获取当前数据Csv
    /// </summary>
	public CSVReader GetLevelDataData()
    {
		CSVReader cvs ;
        // Same split as GetLevelConfigData, using the data table name instead of the config name.
        if (CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            cvs = PVPData.Instance.LevelData;
        }
        else
        {
            cvs = ConfigManager.GetCsvData(GetCurrentLevelData().LEVEL_DATA_NAME);
        }
		return cvs;
	}

    /// <summary>
    /// 获取木难度剧情
    /// </summary>
    public string GetLevel(int level)
    {
        int levelInPage;
        string modes;
        // Example with m_maxLevelCount 90, so 30 per band: level 37 is band 1, position 37 - 30 =
        // 7, page 2, and 7 % 5 = 2, giving the hard label followed by 2-2. A position that is a
        // multiple of five shows as 5, not 0.
        int page = GetLevelPage(level);

        // Each GetLevelMode call also saves the mode through SaveManager, so building this label
        // writes the mode as a side effect.
        if (this.GetLevelMode(level) == 0)
        {
            modes = "简单";
            levelInPage = level;
        }
        else if (this.GetLevelMode(level) == 1)
        {
            modes = "困难";
            levelInPage = (level - (int)SaveManager.Instance.m_maxLevelCount / 3);
        }
        else
        {
            modes = "炼狱";
            levelInPage = (level - (int)SaveManager.Instance.m_maxLevelCount / 3 * 2);
        }
        int b = levelInPage % 5;
        if (b == 0)
        {
            b = 5;
        }
        return modes + page.ToString() + "-" + b;

    }

    /// <summary>
    /// 获取木难度剧情的模式
    /// </summary>
    public int GetLevelMode(int _level)
    {
        int mode = 0;

        // Bands are thirds of m_maxLevelCount by integer division, e.g. 90 gives 1-30, 31-60 and
        // 61 upward; any remainder from a count not divisible by three lands in the last band, and
        // levels of 0 or below count as band 0.
        if (_level <= (int)SaveManager.Instance.m_maxLevelCount / 3)
        {
            mode = 0;

        }
        else if (_level > (int)SaveManager.Instance.m_maxLevelCount / 3 && _level <= (int)SaveManager.Instance.m_maxLevelCount / 3 * 2)
        {
            mode = 1;

        }
        else if (_level > (int)SaveManager.Instance.m_maxLevelCount / 3 * 2)
        {

            mode = 2;
        }

        // Saving here means every caller, GetLevel included, records the band of the level it
        // asked about.
        SaveManager.Instance.SaveLevelMode(mode);

        return mode;
    }

    /// <summary>
    /// 获取木难度剧情的页
    /// </summary>
    public int GetLevelPage(int level)
    {
        // A level that ends a difficulty, e.g. 30 of 90, gives remainder 0. It is treated as the
        // last position of its difficulty, so it falls on the last page.
        int levelInPage = level % ((int)SaveManager.Instance.m_maxLevelCount / 3);
        if (levelInPage == 0 && level > 0)
        {
            levelInPage = (int)SaveManager.Instance.m_maxLevelCount / 3;
        }

        // Five positions per page: 1-5 give page 1 and 6-10 give page 2; level 0 gives (0 - 1) / 5
        // + 1 = 1. With m_maxLevelCount below 3 the divisor above is 0 and the modulo throws.
        int page = (levelInPage - 1) / 5 + 1;

        return page;
    }

    //获取正常页数
    public int GetLevelPageEx(int levelNum)
    {
        // Rounds up like ChapterNum: 10 gives page 2 and 11 gives page 3.
        if (levelNum % 5 == 0)
        {
            return levelNum / 5;
        }
        else
        {
            return levelNum / 5 + 1;
        }
    }

    public void SetModeType(EN_MODETYPE modeType)
    {
        // The mode must be stored before SetCurModeData, which branches on it.
        m_curModeType = modeType;

        SetCurModeData();
    }

    public ObscuredFloat PvpScore
    {
        get { return m_pvpScore; }
        set { m_pvpScore = value; }
    }

    /// <summary>
    /// 获取当前模式数据
    /// </summary>
    void SetCurModeData()
    {

        /**************  冒险  *****************/
        if (m_curModeType == EN_MODETYPE.E_Adventure) 
        {
            levelNum = this.m_levelNum;

            // The scene number comes from the playscene column of the current level's first stage,
            // so levelNum must be set before switching to adventure; the wave count is then reset
            // to 0 for this mode.
            m_nextScene = "PlayScene_" + level.Instance().getById(Instance.GetLevelConfigId(1), "playscene");
			
			//重置关卡波次
			Instance.SetScrollLevelCount(0);
        }
        /**************  无尽  *****************/
        else if (m_curModeType == EN_MODETYPE.E_Infinite)
        {
            m_nextScene = "PlayScene_Base";
        }
        /**************  赏金  *****************/
        else if (IsGolden())
        {
            // The golden_mode row for the mode's enum value names the scene directly, with no
            // prefix added.
            m_nextScene = golden_mode.Instance().getById(((int)m_curModeType).ToString(), "scence");
        }
        /**************  对战  *****************/
        else if (CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            // Reads row Fortnum - 1 of Fortmode, so Fortnum is expected to be at least 1.
            m_nextScene = PVPData.Instance.Fortmode.@get(PVPData.Instance.Fortnum - 1, "scence");
            SaveManager.Instance.GetPlayCounts("maxPvp1");
        }
		else if( CurModeType == EN_MODETYPE.E_Pve)
        /**************  合作  *****************/
		{
			m_nextScene = pve_level_mode.Instance().getById(PveManager.Instance.GetModeId(), "playscene");	
		}
		
    }


    public int GetEndLessScore()
    {
        // Example: TotalScore 1000 with a VIP score bonus of 0.2 gives 1200; the product is
        // truncated to int.
        int score = (int)((int)EndlessCalculation.Instance.TotalScore * (1 + VipManage.GetInstance().GetScoreAdd()));

        return score;
    }

    /// <summary>
    /// 获取无尽模式的金币
    /// </summary>
    /// <returns></returns>
    public float GetEndlessCoin()
    {
        int st = START_LEVEL;
        float gold = 0;
        // Sums reward_coin over waves START_LEVEL + 1 through the wave count, each row id capped
        // at EnemyBornManager's current config id. With START_LEVEL 0, 4 waves and cap 3, the rows
        // read are 1, 2, 3, 3. When no wave lies past the start, the result is 0.
        if (st < GetScrollLevelCount())
        {
            for (int j = st; j < GetScrollLevelCount(); j++)
            {
                int currentLevel = Mathf.Min(j + 1, int.Parse(EnemyBornManager.Instance.GetLevelConfigId()));
                gold += endless_level.Instance().getFloatById(currentLevel.ToString(), "reward_coin");
            }

        }
        return gold;
    }

    /// <summary>  
    /// 无尽模式结束
    /// </summary>
    public  void InfiniteLevelEnd()
    {
        // Gold and diamonds are each scaled by their own VIP bonus and truncated, e.g. 250 gold
        // with a bonus of 0.1 gives 275.
        float gold = GetEndlessCoin() * (1 + VipManage.GetInstance().GetGoldAdd());
        ObscuredInt diamond =(int)( DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond) 
			* (ObscuredFloat)(1+VipManage.GetInstance().GetDiamondAdd()));

        ObjectInfo info = new ObjectInfo();
        info.objectType = EN_ObjectType.ObjectGold;
        info.objectNum = (int)gold;
        // Gold, diamonds and each collected drop item are all granted with the same second
        // argument, 9.
        AddObjectManager.Instance.AddObjectByObjectInfo(info, 9);

        info.objectType = EN_ObjectType.ObjectDiamond;
        info.objectNum = diamond;
        AddObjectManager.Instance.AddObjectByObjectInfo(info, 9);

        Dictionary<int, DropItem> preItems = DropItemDataManger.Instance.GetItems();
        // Each key is the item id and its itemCount the amount granted.
        foreach (int i in preItems.Keys)
        {
            DropItem drop = preItems[i];

            info = new ObjectInfo();
            info.objectType = EN_ObjectType.ObjectItem;
            info.objectNum = drop.itemCount;
            info.objectId = i;

            AddObjectManager.Instance.AddObjectByObjectInfo(info, 9);
        }
    }

    /// <summary>
    /// 金币双倍结束
    /// </summary>
    public void GoldenLevelEnd()
    {
        // Runs first, whichever golden mode ended.
        SaveManager.Instance.SaveGoldenTimes(Instance.CurModeType, -1);
       
        ObjectInfo info = new ObjectInfo();

		// Switches on GoldenStatic.m_curModeType rather than CurModeType. Only E_Golden1 grants
		// gold and only E_Golden2 grants diamonds. For the other modes info keeps its constructed
		// values, and that objectNum is what SetTotalScore receives below.
		switch (GoldenStatic.m_curModeType)
        {
            case EN_MODETYPE.E_Golden1:
				//金币双倍
				info.objectType = EN_ObjectType.ObjectGold;
				info.objectNum = DropItemDataManger.Instance.GetDropRealItemNumByType(99999);
                AddObjectManager.Instance.AddObjectByObjectInfo(info, 9);
                break;
            case EN_MODETYPE.E_Golden2:  //钻石双倍
				info.objectType = EN_ObjectType.ObjectDiamond;
				info.objectNum = DropItemDataManger.Instance.GetDropRealItemNumByType(8888);
                AddObjectManager.Instance.AddObjectByObjectInfo(info, 9);
                break;
            case EN_MODETYPE.E_Golden3:  
            case EN_MODETYPE.E_Golden4:
                break;
            case EN_MODETYPE.E_Golden5:
                break;
        }

		PopGiftManager.Internals.SetTotalScore(PopGiftManager.ModeToAct(GoldenStatic.m_curModeType), info.objectNum);

		// The same info is then reused for one item 7001 with second argument 39, granted in every
		// golden mode.
		info.objectType = EN_ObjectType.ObjectItem;
		info.objectId = 7001;
		info.objectNum = 1;
		AddObjectManager.Instance.AddObjectByObjectInfo(info, 39);

    }

	/// <summary>
	/// 竞技结束
	/// </summary>
	public void PvpAsynEnd()
	{
        // Only gold is granted at the end of PvP, with second argument 57.
        ObscuredInt gold = DropItemDataManger.Instance.GetDropRealItemNumByType(99999);
				GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();

				info.objectType = EN_ObjectType.ObjectGold;
				info.objectNum = gold;

				AddObjectManager.Instance.AddObjectByObjectInfo(info, 57);
	}

	public int GetLoadIdx()
	{
		int idx = 1;
        // && binds tighter than ||, so E_Golden3 alone gives 2, adventure levels take 2 or 3 from
        // level_mode_loading, and every other case keeps 1.
        bool are=Instance.CurModeType == EN_MODETYPE.E_Adventure && level.Instance().getIntById(Instance.GetLevelConfigId(1), "level_mode_loading") == 2 
			|| Instance.CurModeType == EN_MODETYPE.E_Golden3;
		bool acm= Instance.CurModeType == EN_MODETYPE.E_Adventure && level.Instance().getIntById(Instance.GetLevelConfigId(1), "level_mode_loading") == 3;
		

		if (are)
		{
			idx = 2;
		}
        else if (acm)
		{
			idx = 3;
		}
		
		return idx;
	}
	
	
	 //动态加载你CSV库
    public CSVReader GetEnemyCsv()
    {
        CSVReader csv;

         // Other modes use a prebuilt table named from GetLoadIdx, e.g. PREFEB_ENEMY2_CONFIG.
         if (Instance.CurModeType == EN_MODETYPE.E_Adventure)
		{
			//之前使用的Csv连次加载，所以将CSV存储为摸个关卡的固定CSV文件，证明转化为string,
			string csv_mID= "E_Adventure_enemyPrefeb_"+Instance.levelNum;
			// Cached under one key per levelNum, so each adventure level scans level_all only
			// once.
			bool ismID=ConfigManager.CsvCache.TryGetValue(csv_mID,out csv);
			if(ismID){
				return  csv;
			}
			
			string enemyStr = "enemy";
			string enmemyPath = "actor/enemy/";
			
			
			
			//创建新的CSV,  bundle下载命名需要“PREFEB_ENEMY_CONFIG”
			csv=new CSVReader("PREFEB_ENEMY_CONFIG");
            //重设原有filename
            csv.FileName = csv_mID;
			//重设csv中datadic的内容
		    int num= level_all.Instance().num();
		    // GetAdvenLevelNum can return 0 for level 1, and then rows whose fileo is 0 are the
		    // ones matched.
		    int currLevel= (int)GetAdvenLevelNum();
            for (int i = 0; i < num; i++)
            {
                //首先获得关卡id，与现有的Csv相匹配
                int pathNum=level_all.Instance().getInt(i,"fileo");
				
				//对应得到
                if (pathNum == currLevel)
				{
                   
				
					//一次获得信息的modelID，添加到csv中
					string E_id=	level_all.Instance().@get(i,"enemy_ID");
					int E_modelid=enemy.Instance().getIntById(E_id,"enemy_model");
					string E_modelname=enemyStr+E_modelid;
					
					
					// Entries are keyed by model name, so a model used by several rows is listed
					// once with count 1.
					if(!csv.Datadic.ContainsKey(E_modelname))
					{
					    Dictionary<string, string> dic_temp=new Dictionary<string, string>();
					    dic_temp.Add("name",E_modelname);
					    dic_temp.Add("path",enmemyPath);
					    dic_temp.Add("count","1");
					    csv.Datadic.Add(E_modelname,dic_temp);
					    csv.DataList.Add(dic_temp);	
					}
					
					
					//伙伴
					string pm_id=	level_all.Instance().@get(i,"pm_ID");
					// A partner id of -1 or empty, or a partner whose model is -1, adds nothing.
					if(pm_id !="-1" && !string.IsNullOrEmpty(pm_id))
					{
						E_modelid=enemy.Instance().getIntById(pm_id,"enemy_model");
						E_modelname=enemyStr+E_modelid;
						
						if(E_modelid!=-1 &&!csv.Datadic.ContainsKey(E_modelname))
						{
						    Dictionary<string, string> dic_temp=new Dictionary<string, string>();
						    dic_temp.Add("name",E_modelname);
						    dic_temp.Add("path",enmemyPath);
						    dic_temp.Add("count","1");
						    csv.Datadic.Add(E_modelname,dic_temp);
						    csv.DataList.Add(dic_temp);	
						}
					}
				}
				else if(pathNum>Instance.levelNum)  //序列加载到大于本关卡里的file则终止加载
				{
                    // This early exit relies on level_all rows being ordered by ascending fileo.
                    break;
				}
			}
            //放入字典缓存csv
			ConfigManager.CsvCache.Add(csv_mID, csv);
		}
		else
		{
			csv = ConfigManager.GetCsvData("PREFEB_ENEMY"+GetLoadIdx()+"_CONFIG");
		}
        return csv;
    }

    public ObscuredInt GetAdvenLevelNum()
    {
        ObscuredInt currLevel = Instance.levelNum;
       int levelStatus = (int)SaveManager.Instance.loadLevelStatusForLevel(currLevel);
        // Level 1 with status 1 maps to 0; every other case returns levelNum unchanged.
        if (currLevel == 1 &&  levelStatus == 1)
        {
            currLevel = 0;
        }
        return currLevel;
    }

}
