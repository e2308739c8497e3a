/*
 * Renders a blurred copy of this camera's image onto a mesh. Start makes a square downsampleSize
 * render texture, sets it as the mesh's main texture and copies both materials. Each OnRenderImage
 * blits the source into that texture through the blur material, either once or by ping-ponging
 * between two temporary textures, and then passes the source on to the destination unchanged.
 * Enabling and disabling the component shows and hides the mesh and the blur camera together.
 */
using UnityEngine;

public class RadialBlur : MonoBehaviour
{
	public float blurStrength = 2.2f;
	public float blurWidth = 1.3f;
	public int blurIterations = 4;
	public int downsampleSize;
	public MeshRenderer mRenderer;
	public Material blurMat;
	public Material depthClearMat;
	public Camera blurCam;
	
	private Material blurMatInstance;
	private Material depthClearMatInstance;
	private RenderTexture sRT;
	
	private void Start ()
	{
		sRT = new RenderTexture (downsampleSize, downsampleSize, 0, RenderTextureFormat.ARGB32);
		sRT.useMipMap = false;
		mRenderer.material.mainTexture = sRT;
		
		blurMatInstance = Instantiate(blurMat);
		// Width is scaled by the main camera's aspect: at 16:9 with downsampleSize 256 this is
		// about 455, while the texture itself stays 256 wide.
		blurMatInstance.SetFloat ("_ScreenWidth", downsampleSize * Camera.main.aspect);
		blurMatInstance.SetFloat ("_ScreenHeight", downsampleSize);

		depthClearMatInstance = Instantiate(depthClearMat);
	}

	/// <summary>
	/// What Start made is this component's own, so it goes with it.
	/// </summary>
	private void OnDestroy()
	{
		Destroy(sRT);
		Destroy(blurMatInstance);
		Destroy(depthClearMatInstance);
	}

	private void OnEnable()
	{
		mRenderer.gameObject.SetActive(true);
		blurCam.gameObject.SetActive(true);
	}

	private void OnDisable()
	{
		mRenderer.gameObject.SetActive(false);
		blurCam.gameObject.SetActive(false);
	}

	private void OnRenderImage (RenderTexture source, RenderTexture dest)
	{
		RenderTexture outRT = mRenderer.material.mainTexture as RenderTexture;
		outRT.DiscardContents();

		Graphics.Blit (source, outRT, depthClearMatInstance);

		// Strength and width are read every frame, so inspector changes take effect while running.
		blurMatInstance.SetFloat ("_BlurStrength", blurStrength);
		blurMatInstance.SetFloat ("_BlurWidth", blurWidth);

		if (blurIterations > 1)
		{
			RenderTexture blurRTA = RenderTexture.GetTemporary(downsampleSize, downsampleSize, 0, RenderTextureFormat.ARGB32);
			RenderTexture blurRTB = RenderTexture.GetTemporary(downsampleSize, downsampleSize, 0, RenderTextureFormat.ARGB32);

			Graphics.Blit(source, blurRTB, depthClearMatInstance);
			Graphics.Blit(source, blurRTB, blurMatInstance);

			// Ping-pong trace for 4 iterations: the first pass goes into B, then i=1 writes A from
			// B, i=2 writes B from A and i=3 writes A from B, so the result is in A. Odd counts
			// end in B, which is what the selection after the loop picks.
			for (int i=1; i<blurIterations; i++)
			{
				if (i%2 == 0)
				{
					blurRTB.DiscardContents();
					Graphics.Blit(source, blurRTB, depthClearMatInstance);
					Graphics.Blit(blurRTA, blurRTB, blurMatInstance);
				}
				else
				{
					blurRTA.DiscardContents();
					Graphics.Blit(source, blurRTA, depthClearMatInstance);
					Graphics.Blit(blurRTB, blurRTA, blurMatInstance);
				}
			}
			
			RenderTexture resultRT = blurIterations % 2 == 0 ? blurRTA : blurRTB;

			Graphics.Blit(resultRT, outRT);

			// Temporaries are requested and released within the same frame, so none are held
			// between frames.
			RenderTexture.ReleaseTemporary (blurRTA);
			RenderTexture.ReleaseTemporary (blurRTB);
		}
		else
		{
			// With one iteration or fewer, a single blur pass writes straight into the mesh's
			// texture.
			Graphics.Blit (source, outRT, blurMatInstance);
		}

		// The camera's own output is passed through unchanged; the blur only shows up on the mesh.
		Graphics.Blit (source, dest);
	}
}
