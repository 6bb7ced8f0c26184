/*
 * BulletManager with no added members, so enemies fire from the same pools and methods.
 */
using UnityEngine;

public class EnemyBullet : BulletManager
{
}
