/*
 * Parses a resx text asset from Resources into a string dictionary keyed by each data element's
 * name. It then answers lookups and turns card entries into image file names without the .jpg
 * part.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;
using System.IO;

/// <summary>
/// Loads the bundled card resx into a name-to-value lookup on Awake. Instance keeps the
/// first one built; later instances still load their own copy.
/// </summary>
public class ResXReader : MonoBehaviour
{
	public static ResXReader Instance = null;
	private bool initialized = false;
	private string xmlHeader = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<root>";
	
	private Dictionary<string, string> textDataBase = new Dictionary<string, string>();
	
	public ResXReader()
	{
	}

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		
		LoadResources();
	}

	public bool IsInitialized
	{
		get { return initialized; }
	}

	private void LoadResources()
	{
		initialized = false;
		textDataBase.Clear();
		
		// A missing asset logs and returns early, with initialized still false and the dictionary
		// empty.
		TextAsset resxTA = Resources.Load("GFXLibraryImages/AssetIcons/Cards/big/base/Generated Assets/BigCards") as TextAsset;
		if (resxTA == null)
		{
			UniversalDebugLog.Log("BIG CARDS RESX IS NULL");
			return;
		}
		
		int schemaEnd = "</xsd:schema>".Length;
		string xmlString = resxTA.text;
		// The schema block is cut away and a header with a root element is put in front, so the
		// reader sees only data elements. If the marker is absent, IndexOf gives -1, and adding
		// the marker's 13 characters cuts only the first 12 characters.
		int length = xmlString.IndexOf("</xsd:schema>");
		length += schemaEnd;
		string corrected = xmlString.Substring(length);
		
		corrected = xmlHeader + corrected;
		
		StringReader sr = new StringReader(corrected);
        XmlReader r = XmlReader.Create(sr);
		ReadElements(r);

		r.Close();
		initialized = true;
	}


	private void ReadElements(XmlReader reader)
	{
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.Element)
			{
				if (reader.Name == "data")
				{
					ReadData(reader);
				}
			}
		}
	}

	private void ReadData(XmlReader reader)
	{
		string name = "ERROR";
        string value = "ERROR";
		
		if (reader.HasAttributes)
			while (reader.MoveToNextAttribute())
		{
			if (reader.Name == "name")
			{
				name = reader.Value;
			}
		}
		// Returns to the data element so the value search starts from it rather than from the last
		// attribute.
		reader.MoveToElement();

		if (reader.ReadToDescendant("value"))
			do
		{
			// With several value children, the last one wins.
			value = reader.ReadString();
		}
			while (reader.ReadToNextSibling("value"));

		// A data element without a name attribute is stored under ERROR; a repeated name makes
		// Dictionary.Add throw, which leaves initialized false.
		textDataBase.Add(name, value);
	}



	public string GetValue(string key)
	{
		string result;
		this.textDataBase.TryGetValue(key, out result);
		return result;
	}

	public string GetCardImageFileName(string name)
	{
		string value = GetValue(name);
		
		if (value!=null)
		{
		int index = value.IndexOf(".jpg");
		// The value is cut at the first .jpg found, and only when that is past the first
		// character, so knight.jpg gives knight.
		if (index > 0)
			{//subtract the .jpg
				value = value.Substring(0,index);
			}
		}
		else
		{
			value = name;
			Debug.Log ("CARD WAS NOT FOUND IN RESX " + value);				
		}
	return value;
	}



}
