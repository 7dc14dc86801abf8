/*
 * A cat-dog level target that registers with ColliderCache, listens for DAMAGE only while enabled,
 * and on a hit scores and removes itself.
 */
using UnityEngine;

/// <summary>
/// 气球目标: 在敌人层上, 但辅助瞄准跳过它.
/// 猫狗关(E_Golden5)的靶子: 开始出兵(START_BORN)时每个出生点放一个(Place); 被打中(DAMAGE)就得分: 飘出积分(CREATE_CATDOG_SCORE),
/// 记入本场积分(GameStatistics.addCatDogScore), 然后消失; 最后一个被打掉时本场结束(GAMESUCESS_MODE), 弹出猫狗结算板.
/// </summary>
public class Balloon : MonoBehaviour
{
    //每个气球的积分
    const int SCORE = 10;

    public static void Place(Transform bornPoint)
    {
        foreach (Transform point in bornPoint)
        {
            // Spawns one balloon per direct child of bornPoint, loading the prefab from Resources
            // on each iteration.
            Instantiate(Resources.Load("actor/Balloon"), point.position, Quaternion.identity);
        }
    }

    void Awake()
    {
        ColliderCache.Instance.Add(gameObject, gameObject);
    }

    void OnEnable()
    {
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Hit);
    }

    void OnDisable()
    {
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Hit);
    }

    void Hit(DamageInfo damage)
    {
        GameStatistics.addCatDogScore(SCORE);
        vp_GlobalEvent<int>.Send(EventName.CREATE_CATDOG_SCORE, SCORE);
        // Deactivated first because Destroy only takes effect at the end of the frame;
        // FindObjectOfType skips inactive objects, so the check below can tell when this was the
        // last balloon.
        gameObject.SetActive(false);
        Destroy(gameObject);
        if (FindObjectOfType(typeof(Balloon)) == null)
        {
            // Sent with a null EnemyModel.
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, null);
        }
    }
}
