/*
 * Per-sprite record with an id, texture ID and optional GameObject. Update raises Frames by one
 * per call up to DelayRenderingByFrames; isDelayed returns true once that count is reached,
 * immediately when the delay is 0.
 */
using UnityEngine;

namespace Kingdoms.Unity.Game
{
	public class UnitySpriteWrapper
	{
		public short DelayRenderingByFrames = 0;
		public short Frames = 0;
		public short id = 0;
		public int TextureID = 0;
		GameObject gameobject = null;
		
		public UnitySpriteWrapper ()
		{
		}
		
		public GameObject gameObject
		{
			get
			{
				return gameobject;
			}
			
			set
			{
				gameobject = value;
			}
		}
		
		public bool isDelayed()
		{
			return Frames >= DelayRenderingByFrames;
		}
		
		public void Update()
		{
			if(Frames < DelayRenderingByFrames)
				Frames++;
		}
		
		
	}
}
