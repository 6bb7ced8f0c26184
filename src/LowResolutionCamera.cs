/*
 * Renders this camera into a small point-filtered RenderTexture, then a child camera that draws no
 * layers copies that texture to the screen after everything, giving a blocky low-resolution
 * picture.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class LowResolutionCamera : MonoBehaviour {
	private RenderTexture renderTexture;
	private Material      material;
	[SerializeField][Range(1, 1280)] private int width = 960;
	[SerializeField][Range(1,  720)] private int height = 540;

	void Start () {
		renderTexture = new RenderTexture(width, height, 24);
		renderTexture.useMipMap = false;
		// Point filtering keeps each low-resolution pixel a hard-edged block when stretched.
		renderTexture.filterMode = FilterMode.Point;

		Camera myCamera = GetComponent<Camera>();
		myCamera.targetTexture = renderTexture;
		
		material = new Material(Shader.Find("Unlit/Texture"));

		var displayCameraObj = new GameObject("Camera");
		var displayCamera = displayCameraObj.AddComponent<Camera>();
		displayCamera.cullingMask = 0;
		displayCamera.transform.parent = transform;

		var commandBuffer = new CommandBuffer();
		commandBuffer.Blit(renderTexture, BuiltinRenderTextureType.CameraTarget);
		displayCamera.AddCommandBuffer(CameraEvent.AfterEverything, commandBuffer);
	}
}
