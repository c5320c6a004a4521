using System.Collections.Generic;

namespace Kingdoms
{
	/// <summary>
	/// Names a mail or a forwarded report goes to. Each name is held once, compared without
	/// regard to case.
	/// </summary>
	public class RecipientList
	{
		List<string> recipients = new List<string>();

		public void AddRecipient(string name)
		{
			if (!string.IsNullOrEmpty(name) && !ContainsRecipient(name))
			{
				recipients.Add(name);
			}
		}

		public void RemoveRecipient(string name)
		{
			recipients.RemoveAll(delegate(string r) { return string.Compare(r, name, true) == 0; });
		}

		public bool ContainsRecipient(string name)
		{
			return recipients.Exists(delegate(string r) { return string.Compare(r, name, true) == 0; });
		}

		public void ClearRecipients()
		{
			recipients.Clear();
		}

		public int RecipientCount()
		{
			return recipients.Count;
		}

		public string[] GetRecipients()
		{
			return recipients.ToArray();
		}
	}
}
