/*
 * An AttackBullet subclass whose Start and Update do nothing.
 */
using UnityEngine;

public class SummonKamanosukeBullet : AttackBullet
{

	private void Start()
	{

	}

	private void Update()
	{
	}
}
