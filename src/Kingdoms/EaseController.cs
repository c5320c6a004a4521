/*
 * Drives a time-based tween over one CSDControl. A subclass fills in onStart, which captures the
 * starting state, and applyEasing, which writes the eased value back to the control. Init must run
 * before the first Update because it stores the control and calls onStart. Each Update first uses
 * up any pending delay, then advances m_elapsed through one of three loop modes, each keeping
 * elapsed between 0 and m_duration and calling applyEasing. Ease maps the chosen direction and
 * equation to a function in EasingFunctions, passing time, start, change and duration.
 */
using System;

using Kingdoms;

namespace Kingdoms
{
	public abstract class EaseController
	{		
		public enum EaseDirection
		{
			IN,
			OUT,
			OUTIN,
			INOUT
		}
		
		public enum EaseLoop
		{
			NONE,
			PINGPONG,
			SINGLE
		}
		
		public enum EaseEquation
		{
			BACK,
			BOUNCE,
			CIRC,
			CUBIC,
			ELASTIC,
			EXPO,
			QUAD,
			QUART,
			QUINT,
			SINE
		}
		
		/// <summary>
		/// Set by doNormal at the end and by doSingle when it runs back below zero; doPingPong
		/// never sets it, so a ping-pong ease keeps updating until something else stops it.
		/// </summary>
		public bool finished = false;
	
		protected float m_duration = 0.0f;
		protected float m_elapsed = 0.0f;
		protected float m_delay = 0.0f;
		protected EaseEquation m_equation = EaseEquation.QUAD;
		protected EaseDirection m_direction = EaseDirection.IN;
		protected EaseLoop m_loop = EaseLoop.NONE;
		
		protected CustomSelfDrawPanel.CSDControl m_control;
		
		protected abstract void onStart();
		protected abstract void applyEasing();
		
		/// <summary>
		/// Only the PINGPONG and SINGLE modes read this; when it is true they subtract time instead
		/// of adding it.
		/// </summary>
		bool reverse = false;
		
		/* CALLBACKS */
		public delegate void OnEaseComplete();
		public OnEaseComplete onComplete;
		
		// Use this for initialization
		public void Init(CustomSelfDrawPanel.CSDControl control)
		{
			m_control = control;
			onStart();
		}
		
		/// <summary>
		/// Replaces any existing delay rather than adding to it.
		/// </summary>
		public void AddDelay(float delay)
		{
			m_delay = delay;
		}
	
		public void Update(float deltaTime)
		{		
			if(!finished)
			{
				// Handle anim delay
				if(m_delay > 0)
				{
					// The delay absorbs only as much of this frame as it has left. Example: a
					// delay of 0.1 and a deltaTime of 0.25 leave the delay at 0 and 0.15 to
					// advance the ease.
					float delayDT = Math.Min(m_delay, deltaTime);
					m_delay -= delayDT;
					deltaTime -= delayDT;
				}
				
				switch(m_loop)
				{
				case EaseLoop.NONE:
					doNormal(deltaTime);
					break;
				case EaseLoop.PINGPONG:
					doPingPong(deltaTime);	
					break;
				case EaseLoop.SINGLE:
					doSingle(deltaTime);	
					break;
				}
			}
			
		}
		
		public void doNormal(float deltaTime)
		{
			m_elapsed += deltaTime;
			m_elapsed = Math.Min(m_duration, m_elapsed);
			m_elapsed = Math.Max(0, m_elapsed);
			
			applyEasing();
			// Check to see if animation has finished
			if(m_elapsed >= m_duration)
			{
				finished = true;
				m_elapsed = m_duration;
				
				applyEasing();
				if(onComplete != null)
					onComplete();
				
			}
		}
		
		public void doPingPong(float deltaTime)
		{
			if(reverse)
				deltaTime = -deltaTime;
			
			m_elapsed += deltaTime;
			m_elapsed = Math.Min(m_duration, m_elapsed);
			m_elapsed = Math.Max(0, m_elapsed);
			
			applyEasing();
			
			// Check to see if animation has finished
			if(m_elapsed >= m_duration || m_elapsed <= 0)
			{
				reverse = !reverse;
				if(onComplete != null)
					onComplete();
			}

		}
		
		public void doSingle(float deltaTime)
		{
			if(reverse)
				deltaTime = -deltaTime;
			
			m_elapsed += deltaTime;
			m_elapsed = Math.Min(m_duration, m_elapsed);

			applyEasing();
			
			// Check to see if animation has finished
			if(m_elapsed >= m_duration)
			{
				reverse = true;
			}
			else if(m_elapsed < 0)
			{
				finished = true;
				m_elapsed = 0;
				if(onComplete != null)
				{	
					onComplete();
				}
			}
			
			m_elapsed = Math.Max(0, m_elapsed);
		}		
		
		/// <summary>
		/// t is the elapsed time, b the start value, c the total change and d the duration, as
		/// EaseMoveBy passes them. Every direction and equation pair is listed, so the trailing
		/// return 0 is reached only for values outside the enums.
		/// </summary>
		protected double Ease(double t, double b , double c, double d)
		{ 		
			if(m_direction == EaseDirection.IN)
			{			
				switch(m_equation)
				{
				case EaseEquation.BACK:		return EasingFunctions.BackEaseIn(t, b, c, d);
				case EaseEquation.BOUNCE:	return EasingFunctions.BounceEaseIn(t, b, c, d);
				case EaseEquation.CIRC:		return EasingFunctions.CircEaseIn(t, b, c, d);
				case EaseEquation.CUBIC:	return EasingFunctions.CubicEaseIn(t, b, c, d);
				case EaseEquation.ELASTIC:	return EasingFunctions.ElasticEaseIn(t, b, c, d);
				case EaseEquation.EXPO:		return EasingFunctions.ExpoEaseIn(t, b, c, d);
				case EaseEquation.QUAD:		return EasingFunctions.QuadEaseIn(t, b, c, d);
				case EaseEquation.QUART:	return EasingFunctions.QuartEaseIn(t, b, c, d);
				case EaseEquation.QUINT:	return EasingFunctions.QuintEaseIn(t, b, c, d);
				case EaseEquation.SINE:	return EasingFunctions.SineEaseIn(t, b, c, d);
				}
			}
			else if(m_direction == EaseDirection.OUT)
			{
				switch(m_equation)
				{
				case EaseEquation.BACK:		return EasingFunctions.BackEaseOut(t, b, c, d);
				case EaseEquation.BOUNCE:	return EasingFunctions.BounceEaseOut(t, b, c, d);
				case EaseEquation.CIRC:		return EasingFunctions.CircEaseOut(t, b, c, d);
				case EaseEquation.CUBIC:	return EasingFunctions.CubicEaseOut(t, b, c, d);
				case EaseEquation.ELASTIC:	return EasingFunctions.ElasticEaseOut(t, b, c, d);
				case EaseEquation.EXPO:		return EasingFunctions.ExpoEaseOut(t, b, c, d);
				case EaseEquation.QUAD:		return EasingFunctions.QuadEaseOut(t, b, c, d);
				case EaseEquation.QUART:	return EasingFunctions.QuartEaseOut(t, b, c, d);
				case EaseEquation.QUINT:	return EasingFunctions.QuintEaseOut(t, b, c, d);
				case EaseEquation.SINE:		return EasingFunctions.SineEaseOut(t, b, c, d);
				}
			}
			else if(m_direction == EaseDirection.INOUT)
			{
				switch(m_equation)
				{
				case EaseEquation.BACK:		return EasingFunctions.BackEaseInOut(t, b, c, d);
				case EaseEquation.BOUNCE:	return EasingFunctions.BounceEaseInOut(t, b, c, d);
				case EaseEquation.CIRC:		return EasingFunctions.CircEaseInOut(t, b, c, d);
				case EaseEquation.CUBIC:	return EasingFunctions.CubicEaseInOut(t, b, c, d);
				case EaseEquation.ELASTIC:	return EasingFunctions.ElasticEaseInOut(t, b, c, d);
				case EaseEquation.EXPO:		return EasingFunctions.ExpoEaseInOut(t, b, c, d);
				case EaseEquation.QUAD:		return EasingFunctions.QuadEaseInOut(t, b, c, d);
				case EaseEquation.QUART:	return EasingFunctions.QuartEaseInOut(t, b, c, d);
				case EaseEquation.QUINT:	return EasingFunctions.QuintEaseInOut(t, b, c, d);
				case EaseEquation.SINE:		return EasingFunctions.SineEaseInOut(t, b, c, d);
				}
			}
			else if(m_direction == EaseDirection.OUTIN)
			{
				switch(m_equation)
				{
				case EaseEquation.BACK:		return EasingFunctions.BackEaseOutIn(t, b, c, d);
				case EaseEquation.BOUNCE:	return EasingFunctions.BounceEaseOutIn(t, b, c, d);
				case EaseEquation.CIRC:		return EasingFunctions.CircEaseOutIn(t, b, c, d);
				case EaseEquation.CUBIC:	return EasingFunctions.CubicEaseOutIn(t, b, c, d);
				case EaseEquation.ELASTIC:	return EasingFunctions.ElasticEaseOutIn(t, b, c, d);
				case EaseEquation.EXPO:		return EasingFunctions.ExpoEaseOutIn(t, b, c, d);
				case EaseEquation.QUAD:		return EasingFunctions.QuadEaseOutIn(t, b, c, d);
				case EaseEquation.QUART:	return EasingFunctions.QuartEaseOutIn(t, b, c, d);
				case EaseEquation.QUINT:	return EasingFunctions.QuintEaseOutIn(t, b, c, d);
				case EaseEquation.SINE:		return EasingFunctions.SineEaseOutIn(t, b, c, d);
				}
			}
			
			return 0;
		}
		
	}
}
