/*
 * Process-wide singleton that caps how many decals and decal effects stay in the scene. Each kind
 * is kept in its own oldest-first list, and objects past the cap are handed to
 * ResoucesLoading.Remove.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
using LogSystem;

public sealed class DecalManager {
	
	List<GameObject>  m_Decals = new List<GameObject>();
	List<GameObject>  m_DecalsEffect = new List<GameObject>();

	float m_MaxDecals = 5;
	float m_MaxDecalsEff = 5;
	
	public static DecalManager Instance
	{
		get {
			return m_instance;
		}
	}
	
	private static readonly DecalManager m_instance = new DecalManager();
	
	private DecalManager(){}
	
	public void Add(GameObject decal)
	{        
		if (!m_Decals.Contains(decal))
		{       
			m_Decals.Add(decal);
		}
		
		// At most five are kept: adding a sixth removes index 0, the oldest. A duplicate is not
		// added again, but it still triggers this check.
		if (m_Decals.Count > m_MaxDecals)
		{
			GameObject oldestDecal = m_Decals[0];
			m_Decals.Remove(oldestDecal);
			ResoucesLoading.Instance.Remove(oldestDecal.transform);
		}
	}
	
	public void AddEffect(GameObject eff)
	{        
		if (!m_DecalsEffect.Contains(eff))
		{       
			m_DecalsEffect.Add(eff);
		}
		
		if (m_DecalsEffect.Count > m_MaxDecalsEff)
		{
			GameObject oldestDecal = m_DecalsEffect[0];
			m_DecalsEffect.Remove(oldestDecal);
			ResoucesLoading.Instance.Remove(oldestDecal.transform);
		}
	}
	
	/// <summary>
	/// Objects are removed, but the lists keep their references; Clear empties the lists without
	/// removing anything, so a full reset needs both calls.
	/// </summary>
	public void RemoveAllEffect()
	{
		for (int i=0;i<m_Decals.Count;i++)
		{
			if (m_Decals[i])
			{
				ResoucesLoading.Instance.Remove(m_Decals[i].transform);
			}
		}
		
		for (int i=0;i<m_DecalsEffect.Count;i++)
		{
			if (m_DecalsEffect[i])
			{
				ResoucesLoading.Instance.Remove(m_DecalsEffect[i].transform);
			}
		}
	}

	public void Clear(){
		m_Decals.Clear ();
		m_DecalsEffect.Clear ();
	}
}
