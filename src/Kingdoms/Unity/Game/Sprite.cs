/*
 * Sprite position plus frame animation. Frame sets are int arrays of frame numbers kept in a list,
 * one of them current; animate moves CurrentFrameIndex through the current set and copies that
 * entry into CurrentFrame. Start and Update are empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Kingdoms.Unity.Game
{
	public class Sprite
	{
		private int currentFrame;
		
		private float x, y;
		private int[] currentFrameSet;
		private int currentFrameIndex = 0;
		private List<int[]> frameSets;
		private GameObject gameobject=null;
		
		/// <summary>
		/// Seeds a one-frame set holding i, so a current set exists before any animate call;
		/// addFrameset already makes it current and changeFrameset(0) selects it again.
		/// </summary>
		public Sprite(int i, float xpos, float ypos)
		{
			frameSets = new List<int[]>();
			
			this.addFrameset(new int[]{i});
			this.CurrentFrame = i;
			this.changeFrameset(0);
			
			X = xpos;
			Y = ypos;
		}
		
    	public float Y
    	{
        	get { return this.y; }
        	set { this.y = value; }
    	}
		
    	public float X
    	{
        	get { return this.x; }
        	set { this.x = value; }
    	}
		
		public int CurrentFrame
		{
        	get { return this.currentFrame; }
        	set { this.currentFrame = value; }
		}
		
		public int CurrentFrameIndex
		{
        	get { return this.currentFrameIndex; }
        	set { this.currentFrameIndex = value; }
		}
		
		public int[] CurrentFrameSet
		{
        	get { return this.currentFrameSet; }
        	set { this.currentFrameSet = value; }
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
		
		/// <summary>
		/// Advances the index by 1 + frameskip, wrapped modulo Length. For Length 5, index 4
		/// and skip 0 give 5 % 5 = 0.
		/// </summary>
		public void animate(int frameskip)
		{
			this.currentFrameIndex = (this.currentFrameIndex+1+frameskip) % this.currentFrameSet.Length;
			this.currentFrame = this.currentFrameSet[this.currentFrameIndex];
		}
		
		/// <summary>
		/// Passes -2 for a net step of -1: in a five-frame set index 3 becomes (3 + 1 - 2) % 5 = 2.
		/// </summary>
		public void animateBackwards()
		{
			this.animate(-2);
		}
		
		public void animateForwards()
		{
			this.animate(0);
		}
		
		/// <summary>
		/// Indices at or above the set count are ignored. CurrentFrameIndex is not reset, so the
		/// next animate wraps it by the new set's length.
		/// </summary>
		public void changeFrameset(int i)
		{
			if(i < this.frameSets.Count)
			{
				this.currentFrameSet = this.frameSets[i];
			}
		}
		
		/// <summary>
		/// Returns the new set's position in the list; only the first set added becomes current
		/// automatically.
		/// </summary>
		public int addFrameset(int[] set)
		{
			this.frameSets.Add(set);
			
			if(this.frameSets.Count == 1)
			{
				this.currentFrameSet = this.frameSets[0];
			}
			return this.frameSets.Count-1;
		}
		
		public void Start()
		{
			
		}
		 
		public void Update()
		{
			
		}
	}
}
