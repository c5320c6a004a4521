/*
 * Declares a chooser that returns the next ready ad provider, and the provider's setup, update and
 * show calls.
 */
using UnityEngine;
using System;

namespace Kingdoms
{
	public interface IAdBehaviour
	{
		IAdProvider GetNextReadyAdProvider();
	}
	
	public interface IAdProvider
	{
		bool HasAds();
		void ShowTestGUI();
		void Init();
		void ShowAd(object callback);
		void ShowAdAndCallBack(System.Action callback);
		void Update();
	}
}
