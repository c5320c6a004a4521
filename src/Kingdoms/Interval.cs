using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Kingdoms
{
	/// <summary>
	/// Runs a delegate once after a delay, on the main thread. Starting it again replaces the
	/// call that is still waiting.
	/// </summary>
	public class Interval
	{
		public delegate void IntervalDelegate();

		static IntervalRunner runner;
		int generation;

		public void Start(float delay, IntervalDelegate callback)
		{
			int thisStart = ++generation;
			Runner.StartCoroutine(wait(delay, delegate
			{
				if (thisStart == generation)
				{
					callback();
				}
			}));
		}

		internal static IntervalRunner Runner
		{
			get
			{
				if (runner == null)
				{
					runner = new GameObject("IntervalRunner").AddComponent<IntervalRunner>();
				}
				return runner;
			}
		}

		internal static IEnumerator wait(float delay, IntervalDelegate callback)
		{
			if (delay > 0)
			{
				yield return new WaitForSeconds(delay);
			}
			callback();
		}
	}

	/// <summary>
	/// Runs queued delegates one at a time, a fixed interval apart, so bulk server calls are not
	/// sent all at once.
	/// </summary>
	public class IntervalQueue
	{
		readonly List<Interval.IntervalDelegate> delegates = new List<Interval.IntervalDelegate>();

		public void AddDelegate(Interval.IntervalDelegate callback)
		{
			delegates.Add(callback);
		}

		public void Start(float interval)
		{
			Interval.Runner.StartCoroutine(run(interval, new List<Interval.IntervalDelegate>(delegates)));
			delegates.Clear();
		}

		IEnumerator run(float interval, List<Interval.IntervalDelegate> queue)
		{
			foreach (Interval.IntervalDelegate callback in queue)
			{
				callback();
				yield return new WaitForSeconds(interval);
			}
		}
	}

	/// <summary>
	/// Hidden scene object whose coroutines time the Interval calls.
	/// </summary>
	public class IntervalRunner : MonoBehaviour
	{
	}
}
