/*
 * Carries a pool index on its object; it stays -1 until something assigns it.
 */
using UnityEngine;

public class PoolIndex : MonoBehaviour
{
	[HideInInspector]
	public int poolIndex = -1;

	void Awake()
	{
	}
}
