/*
 * Turns the XML text of a UV sheet into an array of UVArea objects, one for each UVAreaList
 * element in document order. Each child element is matched by exact name and parsed into the
 * matching field. Unknown names and values that fail to parse are logged, and the field is left at
 * 0. When AssetMemoryHelper has texture downsizing on and the file name without its .uv extension
 * is a DX asset, every area in that file gets a DownsizeFactor of 2. The file-name overload
 * fetches the text through AssetLoader.instance from the DXAssets path and hands it to the
 * TextAsset overload. The implicit conversion turns the TU/TV corners into a Unity Rect.
 */
using System.Xml;
using System;
using UnityEngine;
using Kingdoms.Unity.Helper;
using Kingdoms;

namespace AssetLoading
{
	public class UVArea
	{
		/// <summary>
		/// Element name searched for anywhere in the document; every match becomes one UVArea.
		/// </summary>
		public static string TAG_NAME_UVAreaList = "UVAreaList";

		public short xOffset;
		public short yOffset;
		public short width;
		public short height;
		public float TU1;
		public float TV1;
		public float TU2;
		public float TV2;
		public short xCorner;	// How far the top-left corner has been cut off
		public short yCorner;
		public short oldHeight; // The original size of the UV area as downsized for the mod
		public short oldWidth;

		/// <summary>
		/// Stays 1 unless getUVsFromFile finds that downsizing applies, in which case it becomes 2.
		/// </summary>
		public int DownsizeFactor = 1;

		/// <summary>
		/// -2 means no tagString field was read. The parser sets -1 or a parsed number, and the
		/// getter turns an untouched -2 into -1.
		/// </summary>
		short tagID = -2;
		public short TagID
		{
			get
			{
				if (tagID == -2) tagID = -1;
				return tagID;
			}
		}


		/// <summary>
		/// V is flipped so the rect's origin is at the bottom. For example, TU1 0.25, TU2 0.5, TV1
		/// 0.1 and TV2 0.3 give Rect(0.25, 0.7, 0.25, 0.2).
		/// </summary>
		public static implicit operator Rect(UVArea obj)
		{
			float width = obj.TU2 - obj.TU1;
			float height = obj.TV2 - obj.TV1;

			return new Rect(obj.TU1, 1 - obj.TV2, width, height);
		}

		public UVArea()
		{
		}


		public static UVArea[] getUVsFromFile(string filename)
		{
            TextAsset Text = AssetLoader.instance.fetchUV(AssetPaths.DXAssets, filename);
            return getUVsFromFile(filename, Text);
        }

        /// <summary>
        /// Static, so the downsize log line below is written at most once per process, not once per
        /// file.
        /// </summary>
        public static bool testedScaling = false;
        public static bool testedName = false;

        public static UVArea[] getUVsFromFile(string filename, TextAsset xmlText)
        {
            TextAsset Text = xmlText;

            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws an XmlException on malformed text, and nothing here catches it.
            xmlDoc.LoadXml(Text.text);

            XmlNodeList UVAreas = xmlDoc.GetElementsByTagName(TAG_NAME_UVAreaList);
            // Sized to the match count, so each area fills the next slot in document order.
            UVArea[] ReturnValue = new UVArea[UVAreas.Count];
            int i = 0;

            foreach (XmlNode Area in UVAreas)
            {
                UVArea Current = new UVArea();
                foreach (XmlNode UvField in Area.ChildNodes)
                {
                    string fieldValue = UvField.InnerText;
                    if (UvField.Name == "tagString" && UvField.InnerText != null)
                    {
                        Current.tagID = -1;
                        if (fieldValue != null && fieldValue.Length > 0)
                        {
                            // Only a value with exactly one colon sets a number. "map:12" gives 12
                            // and "map" stays -1. "map:x" gives 0, because a failed Int16.TryParse
                            // writes 0 to its out argument.
                            string[] stringPortions = fieldValue.Trim().Split(":".ToCharArray());
                            if (stringPortions.Length == 2)
                            {
                                // for the map tags...
                                try
                                {
                                    Int16.TryParse(stringPortions[1].Trim(), out Current.tagID);
                                }
                                catch (Exception e)
                                {
                                    // erk, just ignore it then
                                }
                            }
                        }
                    }
                    else if (UvField.Name == "xOfset" && UvField.InnerText != null)
                    {
                        // Element names are compared case-sensitively, so the XML must spell them
                        // xOfset and yOfset. A failed parse writes 0 into the field, not the
                        // earlier value.
                        if (!Int16.TryParse(fieldValue, out Current.xOffset))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV field xOffset");
                        }
                    }
                    else if (UvField.Name == "yOfset" && UvField.InnerText != null)
                    {
                        if (!Int16.TryParse(fieldValue, out Current.yOffset))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldyOffset");
                        }
                    }
                    else if (UvField.Name == "width" && UvField.InnerText != null)
                    {
                        if (!Int16.TryParse(fieldValue, out Current.width))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldwidth");
                        }
                    }
                    else if (UvField.Name == "height" && UvField.InnerText != null)
                    {
                        if (!Int16.TryParse(fieldValue, out Current.height))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldheight");
                        }
                    }
                    else if (UvField.Name == "TU1" && UvField.InnerText != null)
                    {
                        // Single.TryParse uses the current culture, so a value such as "0.5"
                        // parses only where '.' is the decimal separator.
                        if (!Single.TryParse(fieldValue, out Current.TU1))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldTU1");
                        }
                    }
                    else if (UvField.Name == "TV1" && UvField.InnerText != null)
                    {
                        if (!Single.TryParse(fieldValue, out Current.TV1))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldTV1");
                        }
                    }
                    else if (UvField.Name == "TU2" && UvField.InnerText != null)
                    {
                        if (!Single.TryParse(fieldValue, out Current.TU2))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldTU2");
                        }
                    }
                    else if (UvField.Name == "TV2" && UvField.InnerText != null)
                    {
                        if (!Single.TryParse(fieldValue, out Current.TV2))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldTV2");
                        }
                    }
                    else if (UvField.Name == "xCorner" && UvField.InnerText != null)
                    {
                        if (!Int16.TryParse(fieldValue, out Current.xCorner))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldxCorner");
                        }
                    }
                    else if (UvField.Name == "yCorner" && UvField.InnerText != null)
                    {
                        if (!Int16.TryParse(fieldValue, out Current.yCorner))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldyCorner");
                        }
                    }
                    else if (UvField.Name == "oldHeight" && UvField.InnerText != null)
                    {
                        if (!Int16.TryParse(fieldValue, out Current.oldHeight))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldoldHeight");
                        }
                    }
                    else if (UvField.Name == "oldWidth" && UvField.InnerText != null)
                    {
                        if (!Int16.TryParse(fieldValue, out Current.oldWidth))
                        {
                            UnityEngine.Debug.LogWarning("Could not parse UV fieldoldWidth");
                        }
                    }
                    else
                    {
                        // Any other node name lands here, including an XML comment (named
                        // #comment), which is logged but otherwise ignored.
                        UnityEngine.Debug.LogWarning("Unrecognised UV field " + UvField.Name);
                    }
                }

                // Both casings of the extension are stripped before the DX-asset lookup. Repeating
                // this for later areas changes nothing.
                filename = filename.Replace(".uv", string.Empty);
                filename = filename.Replace(".UV", string.Empty);
                // The check depends only on the file name, so every area from one file gets the
                // same factor.
                if (AssetMemoryHelper.DownsizeTextures
                 && AssetMemoryHelper.IsDXAsset(filename))
                {
                    Current.DownsizeFactor = 2;
                    if (!testedScaling)
                    {
                        // Written once per process for the first downsized file, as guarded by
                        // testedScaling.
                        UnityEngine.Debug.Log(filename + " Downsized ###############################################################################################");
                        testedScaling = true;
                    }
                }
                ReturnValue[i++] = Current;
            }
            return ReturnValue;
        }
	}
}
