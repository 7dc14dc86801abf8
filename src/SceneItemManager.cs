/*
 * Spawns one weighted-random pickup at a time between cover points and applies its effect when it
 * is taken. LoadConfigData sets the renew delay range and three candidate items; SCENEITEMCREATE
 * schedules a spawn after a random delay, and the destroy events clear CurrentItem so the next
 * create can go ahead. A non-null CurrentItem blocks further spawns.
 */
using LogSystem;
using System;
using System.Collections.Generic;
using UnityEngine;
using Logger = LogSystem.Logger;

public class SceneItemManager : SingletonCS<SceneItemManager>
{
    public SceneItem CurrentItem = null;
    private SceneItemData mData;
    private UDSceneItemData udData;
    private bool IsNeedCreate;

    /// <summary>
    /// Event handlers are registered when the singleton is constructed.
    /// </summary>
    public SceneItemManager()
        :base()
    {
        vp_GlobalEvent.Register(EventName.SCENEITEMCREATE, Create);
        vp_GlobalEvent.Register(EventName.SCENEITEMDESTROY, Destroy);
        vp_GlobalEvent<EnemyModel>.Register(EventName.SCENEITEMDESTROYPARTNER, DestroyByPartner);
        vp_GlobalEvent.Register(EventName.SCENEITEMDESTROY_PVE, PveDestory);
    }

    public void LoadConfigData(CSVReader csvData, string id)
    {
        udData = new UDSceneItemData();
        // A renew value of -1 turns spawning off; otherwise it is min|max seconds, e.g. 5|10, and
        // three item slots are read.
        IsNeedCreate = csvData.getById(id, "renew").Equals("-1") ? false : true;
        if(IsNeedCreate)
        {
            udData.BeginRenewTime = float.Parse(csvData.getById(id, "renew").Split('|')[0]);
            udData.EndRenewTime = float.Parse(csvData.getById(id, "renew").Split('|')[1]);
            for(int i = 1; i <= 3; ++i)
            {
                SceneItemData temp = new SceneItemData();
                temp.ID = csvData.getIntById(id, "itms_" + i);
                // Slot columns are named itms_N for the ID and items_N_weight for the weight, as
                // written.
                temp.Weight = csvData.getIntById(id, "items_" + i + "_weight");
                temp.PrefabName = "items/scene_model/" + items.Instance().getById(temp.ID.ToString(), "items_prefabs");
                udData.list.Add(temp);
            }
        }
    }

    private float RandomRenewTime()
    {
        float time = UnityEngine.Random.Range(udData.BeginRenewTime, udData.EndRenewTime);
        return time;
    }

    /// <summary>
    /// Weighted pick: with weights 10, 30 and 60 the total is 100, and a roll of 35 passes the
    /// first slot (35 &gt; 10, leaving 25) and lands in the second (25 ≤ 30). An empty list returns
    /// null.
    /// </summary>
    private SceneItemData RandomData()
    {
        int count = udData.list.Count;
        float maxWeight = 0;
        for (int i = 0; i < count; ++i)
        {
            maxWeight += udData.list[i].Weight;
        }

        SceneItemData temp = null;
        float randIndex = UnityEngine.Random.value * maxWeight;
        for (int i = 0; i < count; ++i)
        {
            if (randIndex <= udData.list[i].Weight)
            {
                temp = udData.list[i];
                break;
            }
            randIndex -= udData.list[i].Weight;
        }
        return temp;
    }

    private SceneItem CreateSceneItem(SceneItemData data, Vector3 targetPos)
    {
        UnityEngine.Object go = Resources.Load(data.PrefabName);
        if (go == null)
        {
            Logger.LogError("can not find the " + data.PrefabName);
        }
        GameObject gobj = UnityEngine.Object.Instantiate(go, targetPos, Quaternion.identity) as GameObject;
        CurrentItem = gobj.GetComponent<SceneItem>();
        return CurrentItem;
    }

    private void Create()
    {
        // Spawns only when enabled in config, a CoversManager exists and no item is out.
        if(IsNeedCreate && CoversManager.Instance != null && CurrentItem == null)
        {
            int coverPosCount = CoversManager.Instance.GetPosListCount();
            if(coverPosCount > 1)
            {
                float renewTime = RandomRenewTime();
                int randIndex = UnityEngine.Random.Range(0, coverPosCount);

                // The random cover point is paired with its next neighbour, or the previous one if
                // it is last; with 4 points and index 3 the pair is 3 and 2. With at least two
                // points one branch always applies.
                int firstCheck = randIndex;
                int finalIndex = 0;
                int retryIndex = 0;
                if((firstCheck + 1) < coverPosCount)
                {
                    finalIndex = firstCheck;
                    retryIndex = firstCheck + 1;
                }
                else if((firstCheck - 1) >= 0)
                {
                    finalIndex = firstCheck;
                    retryIndex = firstCheck - 1;
                }

                CoversManager.CoverPointEntry finalPoint = CoversManager.Instance.getItemByIndex(finalIndex);
                CoversManager.CoverPointEntry retryPoint = CoversManager.Instance.getItemByIndex(retryIndex);

                // The item appears halfway between the two cover targets, after the random renew
                // delay.
                Vector3 centerTargetPos = (finalPoint.targetPosition + retryPoint.targetPosition) / 2.0f;
                TimerUtil.In(renewTime, () =>
                {
                    DelayCreate(centerTargetPos);
                });
            }
        }
    }

    private void DelayCreate(Vector3 targetPos)
    {
        mData = RandomData();
        CurrentItem = CreateSceneItem(mData, targetPos);
    }

    private void Destroy()
    {
        // The taken item's ID is broadcast with ADDTEMPITEM before CurrentItem is cleared for the
        // next spawn.
        vp_GlobalEvent<int>.Send(EventName.ADDTEMPITEM, mData.ID);
        CurrentItem = null;
    }

    private void DestroyByPartner(EnemyModel target)
    {
        if (mData == null)
        {
            UnityEngine.Debug.LogWarning("Item data is null, role id " + target.ID);
            return;
        }
        // Item 401 adds one to the partner's m_grenadeCount and 402 to its m_rpgCount; other IDs
        // grant nothing here.
        if (mData.ID == 401)
        {
            target.PveRoleData.m_grenadeCount += 1;
        }
        else if (mData.ID == 402)
        {
            target.PveRoleData.m_rpgCount += 1;
        }
        if(FunctionSwitch.m_isDebug)
        {
            vp_GlobalEvent<PveRoleData>.Send(EventName.REFRESH_PVE_DEBUG, target.PveRoleData);
        }
        CurrentItem = null;
    }

    private void PveDestory()
    {
        CurrentItem = null;
        // Each SceneItem destroys itself on this event.
        vp_GlobalEvent.Send(EventName.SCENEITEMDESTROY_PVE1);
    }

    public class SceneItemData
    {
        public int ID;
        public int Weight;
        public string PrefabName;
    }

    public class UDSceneItemData
    {
        public float BeginRenewTime;
        public float EndRenewTime;
        public List<SceneItemData> list = new List<SceneItemData>();
    }
}
