/*
 * Fires the player's weapon on a timer while the fire button is held. Update runs in one of two
 * exclusive states. While reloading, it only advances the reload progress and refills the clip
 * when time is up. Otherwise, once firing is on, the game is not over and the fire interval has
 * passed, it either spends a bullet and casts a shot, or, on an empty clip, starts a reload or
 * falls back from special ammo. Start must run before Update, because m_clip, m_addBullet and
 * m_playerData are filled there. Shoot turns a hit into a decal, a hit-effect event and a DAMAGE
 * event on the struck character's root.
 */
using UnityEngine;

/// <summary>
/// 玩家的开枪(挂在玩家身上): 开火按钮按下(UPACTIONBYID E_Fire)后每秒 wpn_fire_rate 发(同敌人的 SetAttackTimeBegin)向准星所指的点
/// (GETSIGHTPOINT)打一发, 打中处留弹孔, 打中的角色收到 PlayerBullet 的 DAMAGE; 松开(FIREUP)或放弃开火(GIVEUPFIRE)停火.
/// 开火与否记在 PlayerDataManager.m_IsPlayerShoot(跑动的队友随玩家开火, IsPlayerShoot).
/// 弹药记在战斗界面的换枪按钮(ChangeWeapon)上: 每发一颗 BattleUIManager.Fire 减一, 打空后换弹
/// wpn_reload_speed 秒再装满 wpn_magazine_size 发. 特殊子弹(换弹按钮旁的 ReloadSpecialBullet 选用)不换弹: 打光后换回普通子弹,
/// 武器有特殊弹夹(special_bullet)时弹出金币购买界面(e_BuybulletBoard), 买下(BUYSPECIALBULLET)再装上一夹.
/// </summary>
public class PlayerShooter : MonoBehaviour
{
    /// <summary>
    /// Compared with the role ID on fire input, so only this role's E_Fire turns firing on.
    /// </summary>
    public int m_RoleID = 1;   //1为玩家

    private PlayerData m_playerData;
    private ChangeWeapon m_clip;
    private AddBulletButtonPress m_addBullet;
    private Transform m_bullet;
    private bool m_isFire = false;
    private bool m_isReload = false;
    private float m_nextFireTime;
    private float m_reloadEnd;

    void Awake()
    {
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Register(EventName.UPACTIONBYID, UpAction);
        vp_GlobalEvent.Register(EventName.FIREUP, FireUp);
        vp_GlobalEvent.Register(EventName.GIVEUPFIRE, FireUp);
        vp_GlobalEvent.Register(EventName.BUYSPECIALBULLET, BuySpecialBullet);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Unregister(EventName.UPACTIONBYID, UpAction);
        vp_GlobalEvent.Unregister(EventName.FIREUP, FireUp);
        vp_GlobalEvent.Unregister(EventName.GIVEUPFIRE, FireUp);
        vp_GlobalEvent.Unregister(EventName.BUYSPECIALBULLET, BuySpecialBullet);
    }

    void BuySpecialBullet()
    {
        // Purchased bullets always go to the E_Dragon count, added on top of what is left. For
        // example, 5 left plus an item number of 30 gives 35.
        int special = (int)DamageInfo.BulletType.E_Dragon;
        m_clip.SetBulletNum(special, m_clip.GetBulletNum(special) + m_playerData.WeaponData.BulletItem.item_number);
        BattleUIManager.Instance.SpecialBulletClick();
    }

    void Start()
    {
        m_playerData = GetComponent<PlayerData>();
        Transform joy = BattleUIManager.Instance.JoyRoot;
        // Fixed child paths under JoyRoot; the battle UI must exist before this Start runs.
        m_clip = joy.Find("wp_change/wp_change_button").GetComponent<ChangeWeapon>();
        m_addBullet = joy.Find("addBulletButton").GetComponent<AddBulletButtonPress>();
        m_bullet = (Instantiate(Resources.Load("effect/bullet")) as GameObject).transform;
        m_bullet.SetParent(transform, false);
        // Fills a full magazine for the bullet type selected at start.
        m_clip.SetBulletNum(m_addBullet.getCurrentBullet(), (int)m_playerData.WeaponData.Weapon_magazine_size);
    }

    void UpAction(GameDefine.RoleActionType _action, int _roleID)
    {
        if (_action == GameDefine.RoleActionType.E_Fire && _roleID == m_RoleID)
        {
            m_isFire = true;
            PlayerDataManager.GetInstance().m_IsPlayerShoot = true;
        }
    }

    void FireUp()
    {
        m_isFire = false;
        PlayerDataManager.GetInstance().m_IsPlayerShoot = false;
    }

    void Update()
    {
        WeaponData weapon = m_playerData.WeaponData;
        if (m_isReload)
        {
            // Progress is the percentage of reload time elapsed. A reload time of 2 with 0.5
            // seconds left shows 75.
            m_clip.SetImageProgress((int)(100 * (1 - (m_reloadEnd - Time.time) / weapon.Weapon_reload_speed)));
            if (Time.time >= m_reloadEnd)
            {
                m_isReload = false;
                m_addBullet.m_isAddBullet = false;
                // Refills only the bullet type selected now, to a full magazine.
                m_clip.SetBulletNum(m_addBullet.getCurrentBullet(), (int)weapon.Weapon_magazine_size);
            }
            // No shot is taken during a reload, even while fire is held.
            return;
        }
        if (!m_isFire || PlayerDataManager.GetInstance().m_IsGameOver || Time.time < m_nextFireTime)
        {
            return;
        }
        // The next shot time is set even when the clip is empty, so the reload or bullet switch
        // also waits one interval. A fire rate of 5 gives 0.2 seconds between shots.
        m_nextFireTime = Time.time + 1.0f / weapon.Weapon_fire_rate;
        if (m_clip.GetBulletNum(m_addBullet.getCurrentBullet()) <= 0)
        {
            // 特殊子弹打光了: 换回普通子弹(有特殊弹夹时弹出购买界面)
            if (m_addBullet.getCurrentBullet() != (int)DamageInfo.BulletType.E_Commom)
            {
                BattleUIManager.Instance.CommonBulletClick();
                // The buy board opens only when the weapon has a bullet item and the player has
                // left the purchase pop-up switched on.
                if (weapon.BulletItem != null && PlayerDataManager.GetInstance().IsPopBuyUI)
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuybulletBoard, true);
                }
                return;
            }
            // 普通子弹打空了: 换弹
            m_isReload = true;
            m_addBullet.m_isAddBullet = true;
            m_reloadEnd = Time.time + weapon.Weapon_reload_speed;
            return;
        }
        // The UI count drops before the ray is cast, so a miss still spends a bullet.
        BattleUIManager.Instance.Fire();
        Shoot(weapon);
    }

    /// <summary>
    /// 从枪口向准星点打一发: 打中的第一个挡子弹的东西若属于某个角色, 向它发 DAMAGE.
    /// </summary>
    void Shoot(WeaponData weapon)
    {
        Vector3 sight = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        Vector3 from = transform.position;
        RaycastHit hit;
        // The ray runs from the player toward the sight point and reaches 0.1 past it, so a
        // surface right at the sight point is still hit. Only layers in BulletBlockers can stop
        // it.
        if (!Physics.Raycast(new Ray(from, sight - from), out hit, Vector3.Distance(from, sight) + 0.1f, Layers.Mask.BulletBlockers))
        {
            return;
        }
        // 弹孔贴在打中的东西上(DecalManager 只留最近几个); 打中的角色拿它放受击特效(ENEMY_HIT_EFFECT)
        GameObject decal = ResoucesLoading.Instance.Instantiate(ResoucesLoading.BULLET_HOLE, hit.point, Quaternion.LookRotation(hit.normal));
        decal.transform.parent = hit.collider.transform;
        DecalManager.Instance.Add(decal);
        // A hit object with no damage root keeps its decal but receives no events.
        GameObject root = ColliderCache.Instance.GetRootDamages(hit.collider.gameObject);
        if (root == null)
        {
            return;
        }
        // DontRequireReceiver lets a root with no handler ignore the event without an error.
        vp_TargetEvent<Transform>.Send(root, EventName.ENEMY_HIT_EFFECT, decal.transform, vp_TargetEventOptions.DontRequireReceiver);
        DamageInfo damage = new DamageInfo(m_playerData, DamageInfo.DamageType.PlayerBullet, m_bullet, weapon.Weapon_fire_power);
        // The selected bullet type travels with the damage, so special ammo reaches the target's
        // handler.
        damage.m_bulletType = (DamageInfo.BulletType)m_addBullet.getCurrentBullet();
        damage.Hit = new Hit(hit.collider, hit.point);
        vp_TargetEvent<DamageInfo>.Send(root, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
    }
}
