/*
 * Runs a two-pass image effect on its camera, also in the editor. The first material gets the
 * noise texture, width, threshold and the inverse GPU projection matrix and renders the frame into
 * a cached render texture; the second material renders that into the output. The camera draws with
 * a replacement shader and requests depth and normals textures.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawEffect : MonoBehaviour 
{
	[SerializeField] private Shader draw;
	[SerializeField] private Shader draw2;
	[SerializeField] private Texture noise;
	[SerializeField] private float width;
	[SerializeField] private float threshold;
	[SerializeField] private Shader replacement;
	private Material mat;
	private Material mat2;
	private Camera MainCamera;
	private Camera PaintCamera;
	private Camera NoiseCamera;
	private RenderTexture t;
	private float nT;



	void Start ()
	{
		mat = new Material(draw);
		mat2 = new Material(draw2);
		MainCamera = GetComponent<Camera>(); 
		MainCamera.depthTextureMode = DepthTextureMode.Depth;
		// This assignment overwrites the one above, leaving DepthNormals as the requested mode.
		MainCamera.depthTextureMode = DepthTextureMode.DepthNormals;
		mat.SetTexture("_NoiseTex", noise);
		MainCamera.SetReplacementShader(replacement, null);
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// The render texture is created once, at the camera's scaled pixel size at that moment,
		// with a 32-bit depth buffer.
		if (t == null)
		{
			t = new RenderTexture(GetComponent<Camera>().scaledPixelWidth, GetComponent<Camera>().scaledPixelHeight, 32);
		}
		
		// With ExecuteInEditMode this can run before Start, so the camera, materials and replacement
		// shader are set here as well.
		if (MainCamera == null)
		{
			mat = new Material(draw);
			mat2 = new Material(draw2);
			mat.SetTexture("_NoiseTex", noise);
			MainCamera = GetComponent<Camera>();
			MainCamera.SetReplacementShader(replacement, null);
		}

		mat.SetFloat("_Width", width);
		mat.SetFloat("_Threshold", threshold);
		
		// The inverse of the render-texture projection matrix lets the first shader map clip-space
		// positions back to view space.
		mat.SetMatrix("_ClipToView", GL.GetGPUProjectionMatrix(MainCamera.projectionMatrix, true).inverse);
		
		// Order matters: the second pass reads what the first pass wrote into t.
		Graphics.Blit(source, t, mat);
		Graphics.Blit(t, destination, mat2);
	}
}
