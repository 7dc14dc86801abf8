/*
 * Listens on its own transform for the invincible-state event. Any status other than the
 * Invincible value sets the enemy to Normal. Effect objects are searched including inactive
 * children, so hidden ones can be switched back on.
 */
using UnityEngine;

/// <summary>
/// 敌人状态特效: ENEMY_EFFECT_INVICCIBLE(敌人, 状态) 把敌人设为无敌(1)或普通(0), 并显示或隐藏无敌特效.
/// </summary>
public class EffectOnEnemy : MonoBehaviour
{
    void Awake()
    {
        vp_TargetEvent<EnemyModel, int>.Register(transform, EventName.ENEMY_EFFECT_INVICCIBLE, SetStatu);
    }

    void OnDestroy()
    {
        vp_TargetEvent<EnemyModel, int>.Unregister(transform, EventName.ENEMY_EFFECT_INVICCIBLE, SetStatu);
    }

    void SetStatu(EnemyModel _enemy, int _statu)
    {
        bool invincible = _statu == (int)EnemyModel.E_ENEMY_STATE.Invincible;
        _enemy.State = invincible ? EnemyModel.E_ENEMY_STATE.Invincible : EnemyModel.E_ENEMY_STATE.Normal;
        InviccibleEffect[] all = _enemy.GetComponentsInChildren<InviccibleEffect>(true);
        for (int i = 0; i < all.Length; i++)
        {
            all[i].gameObject.SetActive(invincible);
        }
    }
}
