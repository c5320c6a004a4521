// Stand-in for the AmanithSVG renderer (Kingdoms.Unity.SVG, a native SVG library): not loaded here, so its surfaces draw nothing.
using System;
using UnityEngine;

namespace Kingdoms.Unity.SVG
{
	public static class AmanithSVG
	{
		/// <summary>
		/// The native library is not there; callers take their path without SVG rendering.
		/// </summary>
		public static bool DLLImportFailed = true;
	}

	public enum SVGRenderingQuality
	{
		NonAntialiased,
		Faster,
		Better,
		Best
	}

	public struct SVGColor
	{
		public float Red, Green, Blue, Alpha;

		public SVGColor(float r, float g, float b, float a)
		{
			Red = r;
			Green = g;
			Blue = b;
			Alpha = a;
		}
	}

	public class SVGDocument : IDisposable
	{
		public void Dispose()
		{
		}
	}

	public class SVGSurface : IDisposable
	{
		public void Draw(SVGDocument document, SVGColor clearColor, SVGRenderingQuality quality)
		{
		}

		public void Copy(Texture2D texture, bool dilateEdgesFix)
		{
		}

		public void Dispose()
		{
		}
	}

	public static class SVGAssets
	{
		/// <summary>
		/// A surface that draws nothing: without the native library a shield renders blank.
		/// </summary>
		public static SVGSurface CreateSurface(uint width, uint height)
		{
			return new SVGSurface();
		}

		public static SVGDocument CreateDocument(string svg)
		{
			return new SVGDocument();
		}
	}
}
