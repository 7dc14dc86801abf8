/*
 * Drives a thrown fire bomb from the hand to burning ground. initFireBomb parents it to the hand.
 * ThrowFireBomb moves the root linearly to the target while a tween raises and drops the child
 * bullet to form an arc, and completion leads through CleanUp and a short timer to DoExplosion,
 * which creates a fire ground at the target. While it burns, FixedUpdate sends EXPLOSION_CREATE to
 * the fire ground about every Shot_gap seconds until Shot_time runs out, then removes both the
 * bomb and the ground.
 */
using UnityEngine;
using DG.Tweening;
using AssemblyCSharp;
using LogSystem;

public class FireBomb : MonoBehaviour {
	GameObject rightHand;

	GameObject m_FireFround;

	Transform m_transform;
    public bool m_IsThrow = false;
    private Vector3 m_targetPosition = Vector3.zero;
	ItemUseData m_itemData;
	DamageInfo.DamageType m_damageType;
    
	#region 物理正常抛物线动画
	float lobHeight = 2; 		          		  // 高度
	float lobTime = 0.9f; 				          // 时间
	#endregion
	public float m_explodeTime = 0;

	Transform m_fireBombbullet;

	// Use this for initialization
	void Awake () 
	{
		// The first child is the visible bullet that arcs through the air and is hidden once the
		// ground burns.
		m_fireBombbullet = transform.GetChild (0);
		m_transform = this.transform;
	}

    void FixedUpdate()
    {
        DoContinuedHurtUpdate();
    }

    #region 初始化
    /// <summary>
    /// 只负责初始化右手
    /// </summary>
    /// <param name="_rightHand"> 右手</param>
    public bool initFireBomb(GameObject _rightHand, DamageInfo.DamageType damageType, ItemUseData data, float flytime) 
	{
		if(!m_fireBombbullet.gameObject.activeSelf)
		{
			m_fireBombbullet.gameObject.SetActive(true);
		}
		// flytime sets both the root move duration and the arc, half rising and half falling.
		lobTime = flytime; 
		m_damageType = damageType;

		// The first hand passed is kept; later calls reuse it while it exists.
		if (rightHand == null)
			rightHand = _rightHand;

		m_itemData = data;
		OnHand();
		return true;
	}

    /// <summary>
    /// 手雷挂在身上准备丢
    /// </summary>
    private void OnHand() 
	{
		m_IsThrow = false;
		if (gameObject.activeSelf)
		{
			transform.SetParent (rightHand.transform);
		}
	}
	#endregion

	#region 抛出(保龄球)
	public void ThrowFireBomb (Vector3 _value) 
	{
		ResoucesLoading.Instance.RestParent (m_transform);
		AudioMusicManager.PlayEffectByID("fight_grenade_fly",audio, 0f,false,false);
        m_IsThrow = true;
        // Example with lobTime 0.9: the bullet rises 2 units over 0.45 s and falls back over 0.45
        // s, and CleanUp runs as the root reaches the target.
        Sequence sequenceTmp = DOTween.Sequence()
            .Append(m_fireBombbullet.DOBlendableMoveBy(new Vector3(0, lobHeight, 0), lobTime / 2f).SetEase(Ease.OutQuad))
            .Append(m_fireBombbullet.DOBlendableMoveBy(new Vector3(0, -lobHeight, 0), lobTime / 2f).SetEase(Ease.InCubic))
			.OnComplete(CleanUp);



        transform.DOMove(_value, lobTime)
        .SetEase(Ease.Linear);

        m_targetPosition = _value;

        
	}



    /// <summary>
    /// 飞行完毕
    /// </summary>
    void CleanUp()
	{
		// Types not listed keep the previous m_explodeTime, which is 0 at first, and log a
		// warning.
		switch(m_damageType)
		{
		case DamageInfo.DamageType.PlayerExplosion:
			m_explodeTime = 0.1f;
			break;
		case DamageInfo.DamageType.EnemyExplosion:
		case DamageInfo.DamageType.EnemyFireGround:
			m_explodeTime = 0.01f;
			break;
		default:
			Logger.LogWarning("not SetOwner");
			break;
		}
		TimerUtil.In(m_explodeTime, new TimerUtil.Callback(DoExplosion));

	}

	void DoExplosion()
	{
		switch(m_damageType)
		{
		case DamageInfo.DamageType.PlayerExplosion:
                vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE,
					m_damageType ,m_itemData, vp_TargetEventOptions.DontRequireReceiver);

                vp_GlobalEvent.Send(EventName.GRENADERBOOM);
                break;
		case DamageInfo.DamageType.EnemyFireGround:
                break;
		default:
			Logger.LogWarning("not SetOwner");
			break;
		}

		// The fire ground is created for every type, including those that only log a warning.
		CreateFireGround(m_targetPosition);
	}

    public void OnDestroyByCustom()
    {
        ResoucesLoading.Instance.Remove(transform);
    }
    #endregion

    /// <summary>
    /// 生成火地
    /// </summary>
    public void CreateFireGround(Vector3 _position)
	{
		// Any earlier ground is removed first, so one bomb owns at most one.
		if (m_FireFround != null)
		{
			ResoucesLoading.Instance.Remove (m_FireFround.transform);
		}
        m_FireFround = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYFIREGROUND, _position, Quaternion.Euler(0, 0, 0)) as GameObject;
		m_totaltime = m_itemData.Shot_time;
		m_IsBurnning = true;

		m_fireBombbullet.transform.gameObject.SetActive (false);

	}

	//技能化 伤害数值暂用子弹发射速度和伤害上限控制
	bool m_IsBurnning = false;//是否燃烧
	float m_totaltime;//开始计时
	float m_checktime;//计算伤害

	void DoContinuedHurtUpdate()
	{
		if(m_IsBurnning)
		{
			if(m_totaltime>0)
			{
				// Inside FixedUpdate, Time.deltaTime returns the fixed step. m_checktime starts at
				// 0, so the first pulse fires at once and later pulses come about every Shot_gap
				// seconds.
				m_totaltime -= Time.deltaTime;
				if(m_checktime<=0)
				{
					m_checktime = m_itemData.Shot_gap;
					vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(m_FireFround, EventName.EXPLOSION_CREATE,
						m_damageType, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
				}
				else
				{
					m_checktime -= Time.deltaTime;
				}
			}
			else
			{
				// The timer is reset for reuse, and both the bomb and its ground are returned to
				// ResoucesLoading.
				m_totaltime = m_itemData.Shot_time;
				m_IsBurnning =false;
                OnDestroyByCustom();
                ResoucesLoading.Instance.Remove(m_FireFround.transform);
                m_FireFround = null;
            }
        }
		
	}


}
