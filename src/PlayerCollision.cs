using UnityEngine;

// 地面判定用コリジョン
public class PlayerCollision : MonoBehaviour
{
}
