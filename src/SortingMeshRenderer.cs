/*
 * Copies the sorting layer name and order set in the inspector onto the MeshRenderer once at
 * Start, in edit mode as well as play mode. If the object has no MeshRenderer, it does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingMeshRenderer : MonoBehaviour
{
	public string sortingLayerName;
	public int sortingOrder;

	void Start()
	{
		MeshRenderer renderer = GetComponent<MeshRenderer>();
		if (renderer == null)
		{
			return;
		}

		renderer.sortingLayerName = this.sortingLayerName;
		renderer.sortingOrder = this.sortingOrder;
	}
}
