/*
 * Reads an XML-RPC methodResponse into a Hashtable of members and offers typed getters over it.
 * Parse loads the document, takes the fault value if there is one and otherwise the first param
 * value, and converts it recursively with readValue. A fault or unparseable XML sets Error. The
 * typed getters rest on two private helpers: member throws on an absent or nil member, and entries
 * walks either a struct or an array as string-keyed pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace WelneVan.Unity.XMLRPC
{
	/// <summary>
	/// The reply of one XML-RPC call: the members of the struct it returned (a fault gives
	/// faultCode and faultString). Structs read as Hashtables, arrays as List<object>. A member that
	/// is not there makes the typed readers throw, except GetScalarString, which gives null.
	/// </summary>
	public class XMLRPCResponse
	{
		/// <summary>
		/// Starts empty, so lookups on a failed or non-struct reply find nothing instead of hitting
		/// null.
		/// </summary>
		private Hashtable members = new Hashtable();

		/// <summary>
		/// Why the call got no reply or a fault, null when it succeeded.
		/// </summary>
		public string Error;

		public static XMLRPCResponse Failed(string error)
		{
			return new XMLRPCResponse { Error = error };
		}

		public static XMLRPCResponse FromMembers(Hashtable members)
		{
			return new XMLRPCResponse { members = members };
		}

		public static XMLRPCResponse Parse(string xml)
		{
			XMLRPCResponse response = new XMLRPCResponse();
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.LoadXml(xml);
			}
			catch (XmlException e)
			{
				// Malformed XML is not thrown to the caller; the response comes back empty, with
				// the parser's message as Error.
				response.Error = e.Message;
				return response;
			}
			XmlNode fault = doc.SelectSingleNode("/methodResponse/fault/value");
			XmlNode value = fault ?? doc.SelectSingleNode("/methodResponse/params/param/value");
			Hashtable root = value == null ? null : readValue(value) as Hashtable;
			if (root != null)
			{
				response.members = root;
			}
			if (fault != null)
			{
				// Convert.ToString of null gives an empty string, so a fault without faultString
				// still leaves Error non-null.
				response.Error = Convert.ToString(root == null ? null : root["faultString"]);
			}
			return response;
		}

		private static object readValue(XmlNode value)
		{
			XmlElement typed = null;
			// Only the first child element names the type; text and whitespace before it are
			// skipped.
			foreach (XmlNode child in value.ChildNodes)
			{
				if (child is XmlElement)
				{
					typed = (XmlElement)child;
					break;
				}
			}
			if (typed == null)
			{
				// A value with no type element is a string in XML-RPC.
				return value.InnerText;
			}
			string text = typed.InnerText;
			switch (typed.Name)
			{
				case "i4":
				case "int":
					return int.Parse(text.Trim(), CultureInfo.InvariantCulture);
				case "i8":
					return long.Parse(text.Trim(), CultureInfo.InvariantCulture);
				case "boolean":
					// Only "1" is true; "0", "true" or anything else reads as false.
					return text.Trim() == "1";
				case "double":
					return double.Parse(text.Trim(), CultureInfo.InvariantCulture);
				case "dateTime.iso8601":
					return DateTime.ParseExact(text.Trim(), "yyyyMMdd'T'HH':'mm':'ss", CultureInfo.InvariantCulture);
				case "base64":
					return Convert.FromBase64String(text.Trim());
				case "nil":
					return null;
				case "struct":
					Hashtable table = new Hashtable();
					foreach (XmlNode member in typed.SelectNodes("member"))
					{
						// A repeated member name keeps the last value.
						table[member.SelectSingleNode("name").InnerText] = readValue(member.SelectSingleNode("value"));
					}
					return table;
				case "array":
					List<object> items = new List<object>();
					foreach (XmlNode item in typed.SelectNodes("data/value"))
					{
						items.Add(readValue(item));
					}
					return items;
				default:
					return text;
			}
		}

		private object member(string name)
		{
			object value = members[name];
			// Missing and nil members both read as null from the Hashtable, so both throw.
			if (value == null)
			{
				throw new KeyNotFoundException("XML-RPC reply has no member " + name);
			}
			return value;
		}

		/// <summary>
		/// The values of a struct or an array, with their keys (an array's keys are its indexes).
		/// </summary>
		private IEnumerable<KeyValuePair<string, object>> entries(string name)
		{
			object value = member(name);
			if (value is Hashtable)
			{
				foreach (DictionaryEntry entry in (Hashtable)value)
				{
					yield return new KeyValuePair<string, object>(entry.Key.ToString(), entry.Value);
				}
			}
			else
			{
				// Any other value, a scalar included, fails this cast with InvalidCastException.
				List<object> items = (List<object>)value;
				for (int i = 0; i < items.Count; i++)
				{
					// Array positions become keys, so [30, 60] read by GetIntDictionary gives {0:
					// 30, 1: 60}.
					yield return new KeyValuePair<string, object>(i.ToString(CultureInfo.InvariantCulture), items[i]);
				}
			}
		}

		/// <summary>
		/// The member as it was read, null when it is not there.
		/// </summary>
		public object GetValue(string name)
		{
			return members[name];
		}

		public int GetScalarInt(string name)
		{
			return Convert.ToInt32(member(name), CultureInfo.InvariantCulture);
		}

		public string GetScalarString(string name)
		{
			object value = members[name];
			return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public Dictionary<int, int> GetIntDictionary(string name)
		{
			Dictionary<int, int> result = new Dictionary<int, int>();
			foreach (KeyValuePair<string, object> entry in entries(name))
			{
				// Struct keys must be numeric text, or int.Parse throws FormatException.
				result[int.Parse(entry.Key, CultureInfo.InvariantCulture)] = Convert.ToInt32(entry.Value, CultureInfo.InvariantCulture);
			}
			return result;
		}

		public Dictionary<string, Hashtable> GetVectorTableDictionary(string name)
		{
			Dictionary<string, Hashtable> result = new Dictionary<string, Hashtable>();
			foreach (KeyValuePair<string, object> entry in entries(name))
			{
				result[entry.Key] = (Hashtable)entry.Value;
			}
			return result;
		}

		public List<Hashtable> GetVectorList(string name)
		{
			List<Hashtable> result = new List<Hashtable>();
			foreach (KeyValuePair<string, object> entry in entries(name))
			{
				// Struct values come out in Hashtable order, not the order they were sent; array
				// values keep theirs.
				result.Add((Hashtable)entry.Value);
			}
			return result;
		}

		public Dictionary<string, object> GetSingleStruct(string name)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> entry in entries(name))
			{
				result[entry.Key] = entry.Value;
			}
			return result;
		}
	}
}
