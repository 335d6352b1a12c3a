/*
 * Applies a single-material image effect to its camera and gives the camera a replacement shader;
 * OnRenderImage fetches the camera itself if Start has not yet done so.
 */
using UnityEngine;

public class EntityCam : MonoBehaviour 
{
	[SerializeField] private Shader shader;
	[SerializeField] private Shader rep;
	private Material mat;
	private Camera MainCamera;

	void Start ()
	{
		mat = new Material(shader);
		MainCamera = GetComponent<Camera>();
		MainCamera.SetReplacementShader(rep, null);
	}
	
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (MainCamera == null)
		{
			MainCamera = GetComponent<Camera>();
			MainCamera.SetReplacementShader(rep, null);
		}
		
		Graphics.Blit(source, destination, mat);
	}
}
