using System;
using UnityEngine;

namespace AssetLoading
{
    /// <summary>
    /// Derives from UnityException, so a catch for UnityException also catches this.
    /// </summary>
    public class ConnectionError : UnityException //should throw all the way up to bundleManager
    {
		public ConnectionError() {}
		public ConnectionError(string message) : base(message) {}
		public ConnectionError(string message, Exception inner) : base(message,inner){}
    }
}
