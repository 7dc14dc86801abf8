using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using Xunit;

// Battle: damage rules, area damage, effects by id, the PVE challenge count, the enemy trees, covers.
public class BattleTests : IDisposable
{
    public BattleTests()
    {
        StandIn.Engine.Reset();
        ColliderCache.Instance.Clear();
    }

    public void Dispose()
    {
        StandIn.Engine.Reset();
        ColliderCache.Instance.Clear();
    }

    static GameObject Body(string name, int layer, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.layer = layer;
        go.transform.position = pos;
        go.AddComponent<SphereCollider>();
        return go;
    }

    [Fact]
    public void HeadShotDoublesDamageBodyDoesNotExplosionIsKindThree()
    {
        GameObject head = Body("head", Layers.Enemy, Vector3.zero);
        head.AddComponent<HitPoint>();
        GameObject chest = Body("chest", Layers.Enemy, Vector3.zero);
        chest.AddComponent<BodyPoint>();

        DamageInfo shot = new DamageInfo(null, DamageInfo.DamageType.PlayerBullet, head.transform, 40);
        shot.Hit = new Hit(head.GetComponent<Collider>(), Vector3.zero);
        BattleUtil.AttackStu stu = new BattleUtil.AttackStu();
        BattleUtil.Instance.GetAttackStu(shot, stu);
        Assert.Equal(40f, stu.attack);
        Assert.Equal(2, stu.Iscrit);
        Assert.Equal(BattleUtil.HEAD_CRIT_DAMAGE, stu.critDamage);

        shot.Hit = new Hit(chest.GetComponent<Collider>(), Vector3.zero);
        BattleUtil.Instance.GetAttackStu(shot, stu);
        Assert.Equal(1, stu.Iscrit);
        Assert.Equal(1f, stu.critDamage);

        DamageInfo boom = new DamageInfo(null, DamageInfo.DamageType.PlayerExplosion, head.transform, 40);
        boom.Hit = shot.Hit;
        BattleUtil.Instance.GetAttackStu(boom, stu);
        Assert.Equal(3, stu.Iscrit);
    }

    [Fact]
    public void AreaDamageHitsEachRoleInRangeOnceWithTheBaseDamage()
    {
        // one enemy with two colliders near the blast, one far away, one player-layer body near
        GameObject enemy = new GameObject("enemy");
        GameObject arm = Body("arm", Layers.Enemy, new Vector3(1, 0, 0));
        GameObject leg = Body("leg", Layers.Enemy, new Vector3(0, 0, 1));
        ColliderCache.Instance.Add(arm, enemy);
        ColliderCache.Instance.Add(leg, enemy);
        GameObject far = Body("far", Layers.Enemy, new Vector3(20, 0, 0));
        Body("police", Layers.Police, Vector3.zero);

        List<float> received = new List<float>();
        vp_TargetEvent<DamageInfo>.Register(enemy, EventName.DAMAGE, d => { received.Add(d.DamageF); d.DamageF = 1; });
        vp_TargetEvent<DamageInfo>.Register(far, EventName.DAMAGE, d => received.Add(-1));

        GameObject bomb = new GameObject("bomb");
        DamageInfo damage = new DamageInfo(null, DamageInfo.DamageType.PlayerExplosion, bomb.transform, 30);
        BattleUtil.AttackMulti(damage, 3f, 1 << Layers.Enemy);

        Assert.Equal(new List<float> { 30f }, received);
        Assert.NotNull(damage.Hit);
    }

    // PlayEffectView is internal to the game: reached by name
    static GameObject PlayEffect(string id, Transform parent)
    {
        var play = Type.GetType("PlayEffectView, Assembly-CSharp").GetMethod("Play",
            new[] { typeof(string), typeof(float), typeof(Vector3), typeof(Quaternion), typeof(Transform) });
        return (GameObject)play.Invoke(null, new object[] { id, 1f, Vector3.one, Quaternion.identity, parent });
    }

    [Fact]
    public void EffectByIdFromTheSheetAndUnknownIdSpawnsNothing()
    {
        Assert.True(EnemyEffectSheet.EffectSheet.ContainsKey("warn"));
        GameObject parent = new GameObject("parent");
        Assert.Null(PlayEffect("no_such_effect", parent.transform));
        Assert.Equal(0, parent.transform.childCount);
        GameObject warn = PlayEffect("warn", parent.transform);
        Assert.NotNull(warn);
        Assert.Same(parent.transform, warn.transform.parent);
    }

    [Fact]
    public void PveChallengesRefillDailyAndRunOut()
    {
        PveManager pve = PveManager.Instance;
        SaveManager.Instance.SetPVEIssueNumTime(DateTime.Now.AddDays(-1));
        Assert.Equal(PveManager.DAILY_CHALLENGES, pve.GetCurNumberChallenges());
        for (int i = 0; i < PveManager.DAILY_CHALLENGES; i++)
        {
            Assert.True(pve.SetCurNumberChallenges());
        }
        Assert.False(pve.SetCurNumberChallenges());
        Assert.Equal(0, pve.GetCurNumberChallenges());
    }

    [Fact]
    public void EnemyTreeHasTheVariablesItsTasksUseAndTheSharedDestinationList()
    {
        GameObject go = new GameObject("hostage");
        BehaviorTree tree = go.AddComponent<BehaviorTree>();
        tree.ExternalBehavior = AIBehaviorTreeCache.Instance.Get((int)EnemyModel.E_ENEMY_TYPE.PEOPLE);
        Assert.NotNull(tree.RootTask);
        Assert.IsType<SharedVec3List>(tree.GetVariable("m_allTarget"));
        Assert.IsType<SharedDicVec3>(tree.GetVariable("m_allTargetDic"));
        tree.SetVariableValue("m_aiState", (int)AI_STATE.AI_ChaseTarget);
        Assert.Equal(2, ((SharedInt)tree.GetVariable("m_aiState")).Value);
        Assert.NotNull(GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List);
        Assert.Same(AIBehaviorTreeCache.Instance.Get(8), AIBehaviorTreeCache.Instance.Get(8));
    }

    [Fact]
    public void CoversSortByTagAndSubPointsSitBehindTheCover()
    {
        GameObject a = new GameObject("a");
        SceneCover ca = a.AddComponent<SceneCover>();
        ca.m_tag = 2;
        GameObject b = new GameObject("b");
        SceneCover cb = b.AddComponent<SceneCover>();
        cb.m_tag = 1;
        SceneCover[] covers = { ca, cb };
        Array.Sort(covers);
        Assert.Same(cb, covers[0]);

        a.transform.localScale = new Vector3(1, 1, 4);
        Vector3 center = ca.CenterSubPoint.pos;
        Assert.Equal(3f, center.z, 3);
        Assert.Equal(-1f, ca.LeftSubPoint.pos.x, 3);
        Assert.Equal(1f, ca.RightSubPoint.pos.x, 3);
        Assert.True(ca.CenterSubPoint.isAvailable);
    }

    [Fact]
    public void PassIsTheCompletionValueOfLevelRecord()
    {
        Assert.Equal(2, (int)LevelState.PASS);
    }
}
