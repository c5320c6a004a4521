/*
 * Draws a Unity texture as a self-drawn image control through the immediate-mode GUI, offset by
 * its parent's location. It can also destroy the texture it holds, and once the texture is null,
 * drawing is skipped.
 */
using UnityEngine;
using Kingdoms;
using System.Drawing;
using System;

namespace Kingdoms{
	public class RuntimeImage : CustomSelfDrawPanel.CSDImage
	{
		private UnityEngine.Texture2D m_Tex;
		
		public RuntimeImage(UnityEngine.Texture2D tex2d):base()
		{
			m_Tex=tex2d;
			Size = new System.Drawing.Size(m_Tex.width,m_Tex.height);
		}
		
		/// <summary>
		/// Swaps the texture without changing Size, which stays at the dimensions of the texture
		/// given to the constructor.
		/// </summary>
		public void SetTexture(UnityEngine.Texture2D tex)
		{
			m_Tex=tex;
		}
		
		public override void draw(System.Drawing.Point parentLocation){
			if (m_Tex==null) return;
			
			try{
				UnityEngine.GUI.color = UnityEngine.Color.white;
			 	UnityEngine.Rect drawingRect= new UnityEngine.Rect(Position.X+parentLocation.X, Position.Y+parentLocation.Y, Size.Width, Size.Height);
				UnityEngine.GUI.DrawTexture(drawingRect, m_Tex);
			 }catch (System.Exception e){
				UniversalDebugLog.Log("Touch image drawing error "+e.Message+" "+e.StackTrace);
			 }
		}
		
		public void DestroyTexture(){
			UnityEngine.Object.Destroy(m_Tex);
			m_Tex=null;
		}
	}
	
	
}
