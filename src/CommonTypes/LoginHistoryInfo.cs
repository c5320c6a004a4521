/*
 * Serializable login record whose duration defaults to TimeSpan.MinValue, so calling Duration() or
 * Negate() on that default throws OverflowException.
 */
using System;


namespace CommonTypes {

	[Serializable]
	public class LoginHistoryInfo {

		public DateTime LastLogin;
		public TimeSpan duration;
		public string ipAddress;


		public LoginHistoryInfo() {
			LastLogin = DateTime.MinValue;
			duration = TimeSpan.MinValue;
			ipAddress = string.Empty;
		}
	}
}
