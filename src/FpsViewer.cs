/*
 * An empty MonoBehaviour; attaching it adds no behavior.
 */
using UnityEngine;

public class FpsViewer : MonoBehaviour
{
}
