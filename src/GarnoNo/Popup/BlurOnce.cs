/*
 * Turns the live scene into a frozen, blurred snapshot. On each enable it hides the image and
 * waits 0.1 s and then the end of a frame. It renders the listed cameras in depth order into a
 * half-screen temporary texture, runs the material over that texture, shows a copy on the image,
 * and 0.3 s later turns the cameras off. Disabling stops this and turns the cameras back on.
 */
namespace GarnoNo.Popup
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UnityEngine.UI;

	public class BlurOnce : MonoBehaviour
	{
		[SerializeField]
		private List<Camera>	cameraList;

		[SerializeField]
		private RawImage		image;
		[SerializeField]
		private Material		material;

		WaitForSeconds waitTime	= new WaitForSeconds(0.3f);

		WaitForEndOfFrame frameEnd	= new WaitForEndOfFrame();

		public void OnEnable()
		{
			image.enabled	= false;
			StartCoroutine(TakeScreenShot());
		}

		protected IEnumerator TakeScreenShot()
		{
			yield return new WaitForSeconds(0.1f);
			yield return frameEnd;
			
			int height	= (int)(Screen.height * 0.5f);
			int width	= (int)(Screen.width * 0.5f);
			
			RenderTexture texture	= RenderTexture.GetTemporary(width, height, 24);
			texture.MarkRestoreExpected();

			// Lower depth renders first, so higher-depth cameras draw on top, as in normal
			// compositing.
			cameraList	= cameraList.OrderBy(p => p.depth)
									.ToList();

			foreach(var camera in cameraList)
			{
				camera.targetTexture	= texture;
				camera.Render();
			}

			// Blit leaves this texture as the active render target, which is what ReadPixels reads
			// from next.
			Graphics.Blit(null, texture, material);

			Texture2D output	= new Texture2D(width, height, TextureFormat.RGB24, false);
			output.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			output.Apply();

			image.texture	= output;
			image.enabled	= true;

			foreach(var camera in cameraList)
			{
				camera.targetTexture	= null;
			}

			RenderTexture.active	= null;

			RenderTexture.ReleaseTemporary(texture);

			yield return waitTime;

			foreach(var camera in cameraList)
			{
				camera.enabled	= false;
			}
		}

		void OnDisable()
		{
			StopAllCoroutines();
			foreach(var camera in cameraList)
			{
				if(camera != null)
				{
					camera.enabled = true;
				}
			}
		}

	}
}
