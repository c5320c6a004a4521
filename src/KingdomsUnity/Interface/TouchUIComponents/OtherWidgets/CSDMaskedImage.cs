using System.Drawing;
using System.Drawing.Drawing2D; //For smoothing					
using System.Drawing.Imaging;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using KingdomsUnity.UnityHelpers;
using UnityEngine;


namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	//Mask for removing alpha areas of card art
	//The custom shader being used cuts off the edges of the card art after it's has been framed
	public class CSDMaskedImage : CSDImage
	{
		private Material maskMaterial;

		public CSDMaskedImage()
			: base()
		{
			
		}

		/// <summary>
		/// Draw the control for given parent
		/// </summary>
		/// <param name="parentLocation">Parent location</param>
		public override void draw(Point parentLocation)
		{
			// Draws card art through the MaskedTexture shader so the corners outside the circle
			// card mask are cut away.
			Texture t = null;

			t = Image.UnityTexture2D;

			float newAlpha;
			if (!Enabled)
			{
				newAlpha = 0.5f;
			}
			else
			{
				newAlpha = Alpha;
			}

			// The material is built once on the first draw and reused; later draws only swap the
			// main texture.
			if (maskMaterial == null)
			{
				Shader shader = Shader.Find("MaskedTexture");
				if (shader == null)
				{
					UnityEngine.Debug.LogError("null shader");
				}
				maskMaterial = new Material(shader);
				maskMaterial.SetTexture("_Mask", GFXLibrary.CircleCardMask.UnityTexture2D);
				maskMaterial.SetFloat("_Cutoff", 0.1f);
			}

			maskMaterial.SetTexture("_MainTex", Image.UnityTexture2D);



			float sizeDelta = 0;
			float vertBottom = 0;

			int offdiffX = 0;
			int offdiffY = 0;

			if (Scale != 1)
			{
				sizeDelta = ((float)Size.Width) * (float)Scale;
				vertBottom = ((float)Size.Height) * (float)Scale;

				// Half of the growth from scaling, used to keep a scaled image centred on its
				// unscaled spot. Width 100 at scale 1.2 gives 120, so the offset is 60 - 50 = 10.
				offdiffX = (int)(sizeDelta / 2f) - Size.Width / 2;
				offdiffY = (int)(vertBottom / 2f) - Size.Height / 2;
			}

			Rect r;
			if (!ClipRect.IsEmpty)
			{
				r = new Rect(-ClipRect.X - offdiffX,
							 -ClipRect.Y - offdiffY,
							 Size.Width * (float)Scale,
							 Size.Height * (float)Scale);
			}
			else
			{
				r = new Rect(parentLocation.X + Position.X - offdiffX,
							 parentLocation.Y + Position.Y - offdiffY,
							 Size.Width * (float)Scale,
							 Size.Height * (float)Scale);
			}

			if (maskMaterial != null)
			{
				// Draw size is fixed at 154 by 220 times the UI scale, whatever Size and Scale
				// are; only r's position is used.
				Rect region = new Rect(r.x, r.y, (int)(154 * InterfaceMgr.UIScale), (int)(220 * InterfaceMgr.UIScale)); //the rest is scaled down to 154 by 220

				UnityEngine.Graphics.DrawTexture(region, Image.UnityTexture2D, maskMaterial);
			}
		}
	}
}
