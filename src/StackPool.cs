using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of PooledAmount inactive copies of a row prefab, made anew by each Init; Pop hands them
/// out one by one and gives null once the pool is empty. Clear forgets them without destroying
/// them, as their owner does that.
/// </summary>
public class StackPool : MonoBehaviour
{
	public GameObject PooledObject;
	public int PooledAmount = 10;

	private readonly Stack<GameObject> m_pool = new Stack<GameObject>();

	public void Init()
	{
		m_pool.Clear();
		for (int i = 0; i < PooledAmount; i++)
		{
			GameObject go = Instantiate(PooledObject, transform);
			go.SetActive(false);
			m_pool.Push(go);
		}
	}

	public void Clear()
	{
		m_pool.Clear();
	}

	public GameObject Pop()
	{
		return m_pool.Count > 0 ? m_pool.Pop() : null;
	}
}
