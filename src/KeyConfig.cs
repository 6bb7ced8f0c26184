using UnityEngine;

// キーコンフィグ画面
public class KeyConfig : MonoBehaviour
{
}
