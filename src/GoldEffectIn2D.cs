/*
 * Animates one gold pickup, moving it to the battle UI's gold position and then reporting its
 * amount. The amount arrives through the SETDATA target event registered in Awake. Init plays a
 * fall sound and restarts the child animation, then tweens the object over half a second. On
 * completion RemoveSelf sends GOLDEFFECTADD with the stored amount and hands the transform to
 * ResoucesLoading, so SetData must arrive before the tween ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GoldEffectIn2D : MonoBehaviour 
{
    int m_num;

	// Use this for initialization
    void Awake()
    {
        vp_TargetEvent<int>.Register(gameObject, EventName.SETDATA, SetData);
    }

    void OnDestroy()
    {
        vp_TargetEvent<int>.Unregister(gameObject, EventName.SETDATA, SetData);
    }

	void Start () 
    {
		

	}
    public void Init()
    {
        // 播放金币下落声音，分2种声音，各50%概率
        float a = UnityEngine.Random.Range(0.0f, 100.0f);
        // Random.Range over 0-100 splits evenly: values below 50 play clip 02, the rest clip 01.
        if (a < 50)
        {
            AudioMusicManager.PlayEffectByID("Gold_Fall_Ground_02", this.audio, 0f);
        }
        else
        {
            AudioMusicManager.PlayEffectByID("Gold_Fall_Ground_01", this.audio, 0f);
        }

        //金币下落的时候播放一下开始动画
        if (this.transform.Find("ef_Gold_collect"))
        {
            UnityEngine.Animation anim = this.transform.Find("ef_Gold_collect").GetComponent<UnityEngine.Animation>();

            if (anim)
            {
                anim.Stop();
                anim.Play();
            }
			

        }


		CllectAction();
    }

    void SetData(int _num)
    {
        m_num = _num;
    }

    void CllectAction()
    {
        Sequence sq = DOTween.Sequence();
        sq.Append(gameObject.transform.DOMove(BattleUIManager.Instance.GetGoldPosition(), 0.5f)).OnComplete(RemoveSelf);
    }

    void RemoveSelf()
    {
        vp_GlobalEvent<int>.Send(EventName.GOLDEFFECTADD, m_num);
        ResoucesLoading.Instance.Remove(gameObject.transform);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
