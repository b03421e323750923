using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One group slot of the chain bonus. List is null while the slot is free; Add opens it. Members
/// are removed as they are collected or missed, and Clear frees the slot again.
/// </summary>
public class SetBonusData
{
	public SetBonusData()
	{
		Clear();
	}

	/// <summary>まだ残っているメンバー (null while the slot is free)</summary>
	public List<GameObject> List { get; private set; }

	/// <summary>一番多かった時のメンバー数</summary>
	public int MaxCount { get; private set; }

	/// <summary>集めたボーナス</summary>
	public int Bonus { get; set; }

	/// <summary>取り逃しがあったか</summary>
	public bool IsMiss { get; set; }

	public void Add(GameObject gameObject)
	{
		if (List == null)
		{
			List = new List<GameObject>();
		}
		List.Add(gameObject);
		if (List.Count > MaxCount)
		{
			MaxCount = List.Count;
		}
	}

	public void Remove(GameObject gameObject)
	{
		if (List != null)
		{
			List.Remove(gameObject);
		}
	}

	public void Clear()
	{
		List = null;
		MaxCount = 0;
		Bonus = 0;
		IsMiss = false;
	}
}
