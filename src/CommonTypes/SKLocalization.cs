/*
 * Loads a table of localized strings by scanning a spreadsheet saved as XML line by line, keeps
 * the loaded table in the static Instance, and serves lookups through SK. Each row is read as a
 * key cell, then a read-only text cell, then a read-write cell whose non-empty text overrides it.
 * LoadLocalization builds a new instance from a file, or from an in-memory byte array once
 * LoadLocalizationUnity has switched to client mode. SK falls back to the caller's default text
 * when nothing is loaded. scanForLanguages reads only the first row of each language file to find
 * its display name.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CommonTypes
{
    public class SKLocalization
    {
        public static SKLocalization Instance = null;
        public static string languageID = String.Empty;
        public static MemoryStream memoryStreamUnity;
        /// <summary>
        /// Once set by LoadLocalizationUnity it is never cleared, so every later load reads
        /// memoryStreamUnity instead of a file.
        /// </summary>
        static bool isUnityClient;
        /// <summary>
        /// Key to text; also caches the defaults of keys that getString missed.
        /// </summary>
        Dictionary<string, string> textConv = new Dictionary<string, string>();
        public bool valid = false;
        public string LangName = String.Empty;

        public SKLocalization(string filename, bool captureLangName)
        {
            StreamReader reader = null;
            try
            {
                // read localization data from Excel xml spreadheet
                if (isUnityClient)
                {
                    reader = new StreamReader(memoryStreamUnity);
                }
                else
                {
                    reader = File.OpenText(filename);
                }
                bool active = false;
                string key = String.Empty;
                string text = String.Empty;
                String line = String.Empty;
                while ((line = reader.ReadLine()) != null)
                {
                    string lower = line.ToLowerInvariant();
                    // Two-state scan: outside a record it waits for a key cell; inside, it
                    // collects text until the read-write cell ends the record.
                    if (!active)
                    {
                        // Tags are matched on the lower-cased copy, so case does not matter, while
                        // substrings come from the original line.
                        if (lower.Contains("<cell ss:styleid=\"stag\">"))
                        {
                            active = true;
                            // take the contents within the cell, this is the key/ID
                            int len = line.Length - 61;
                            if (len > 0)
                            {
                                key = line.Substring(47, line.Length - 61);
                            }
                            else
                            {
                                key = String.Empty;
                            }
                        }
                    }
                    else
                    {
                        if (lower.Contains("<cell ss:styleid=\"sreadonly\">"))
                        {
                            // Same fixed-offset cut as the key, here from character 52 up to 14
                            // characters before the end.
                            int len = line.Length - 66;
                            if (len > 0)
                            {
                                text = line.Substring(52, line.Length - 66);
                            }
                            else
                            {
                                text = String.Empty;
                            }
                        }
                        else if (lower.Contains("<cell ss:styleid=\"sreadwrite\">"))
                        {
                            string txt = String.Empty;
                            // Cut from character 53 up to 14 characters before the end; an empty
                            // result keeps the read-only text.
                            int len = line.Length - 67;
                            if (len > 0)
                            {
                                txt = line.Substring(53, line.Length - 67);
                            }
                            if (txt.Length > 0)
                            {
                                // if there is readwrite text, then use this instead - translators :)
                                text = txt;
                            }
                            // The read-write cell always closes the record, even when the row is
                            // then skipped for an empty key or text.
                            active = false;
                            if (key.Length > 0 && text.Length > 0)
                            {
                                // this is the language ID data, if nothing is copied this cannot be chosen, and the language will not show as a selection
                                if (key == "__LanguageName")
                                {
                                    LangName = text;
                                }
                                // In name-capture mode the scan stops after the first complete
                                // row, so LangName is set only if that row is __LanguageName.
                                if (captureLangName)
                                {
                                    break;
                                }
                                // Only the &lt; and &gt; entities are decoded; others stay
                                // literal.
                                if (text.Contains("&lt;"))
                                {
                                    text = text.Replace("&lt;", "<");
                                }
                                if (text.Contains("&gt;"))
                                {
                                    text = text.Replace("&gt;", ">");
                                }
                                // replace new line with carriage control plus line feed?
                                if (text.Contains("\\n"))
                                {
                                    textConv[key] = text.Replace("\\n", Environment.NewLine);
                                }
                                else
                                {
                                    textConv[key] = text;
                                }
                            }
                        }
                    }
                }
                reader.Close();
                // Only a scan that reaches the end or the capture break marks the instance valid.
                // An exception leaves valid false and is swallowed after the reader is closed.
                valid = true;
            }
            catch (Exception ex)
            {
                try
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
                catch (Exception ex2)
                {
                }
            }
        }

        public static void LoadLocalization(string appPath, string filename)
        {
            if (Instance != null)
            {
                // Asking for the already loaded language does nothing, but only while an instance
                // exists.
                if (filename == languageID)
                {
                    return;
                }
            }
            languageID = filename;
            string path;
            if (isUnityClient)
            {
                path = filename;
            }
            else
            {
                // appPath is joined without a separator, so it must end with one: lang/ and de
                // give lang/de.xml.
                path = appPath + filename + ".xml";
            }
            // The new instance replaces the old one even if loading failed. It then keeps any rows
            // read before the error, and lookups fall back to defaults for the rest.
            Instance = new SKLocalization(path, false);
            if (!Instance.valid)
            {
                languageID = String.Empty;
            }
        }

        public static void LoadLocalizationUnity(string languageID, byte[] b)
        {
            isUnityClient = true;
            // StreamReader.Close disposes this stream after one load, so each client load needs a
            // fresh array passed here.
            memoryStreamUnity = new MemoryStream(b);
            SKLocalization.LoadLocalization(String.Empty, languageID);
        }

        public string getString(string key, string defaultText)
        {
            try
            {
                if (textConv.ContainsKey(key))
                {
                    return textConv[key];
                }
                else
                {
                    // A miss stores the default, so the first default wins: Text("A", "x") then
                    // Text("A", "y") both return x.
                    textConv[key] = defaultText;
                    return defaultText;
                }
            }
            catch (Exception ex3)
            {
                textConv[key] = defaultText;
                return defaultText;
            }
        }

        public static List<SKLang> scanForLanguages(string path)
        {
            List<SKLang> result = new List<SKLang>();
            try
            {
                DirectoryInfo di = new DirectoryInfo(path);
                // The first two characters of the file name become the language id; files whose
                // first row is not __LanguageName are left out.
                FileInfo[] files = di.GetFiles("??.xml");
                foreach (var file in files)
                {
                    SKLang lang = new SKLang();
                    lang.id = file.Name.Substring(0, 2);
                    SKLocalization loc = new SKLocalization(file.DirectoryName + "\\" + file.Name, true);
                    if (loc.LangName.Length > 0)
                    {
                        lang.name = loc.LangName;
                        result.Add(lang);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // Any error ends the scan early, and the languages found so far are returned.
            return result;
        }
    }

    /// <summary>
    /// Static helpers look text up in SKLocalization.Instance; the constructor plus the implicit
    /// conversion let an SK be used where a string is expected.
    /// </summary>
    public class SK
    {
        public string m_result = String.Empty;

        public SK(string ID, string defaultText)
        {
            if (SKLocalization.Instance == null)
            {
                m_result = defaultText;
            }
            else
            {
                m_result = SKLocalization.Instance.getString(ID, defaultText);
            }
        }

        public static string Text(string ID, string defaultText)
        {
            if (SKLocalization.Instance == null)
            {
                return defaultText;
            }
            else
            {
                return SKLocalization.Instance.getString(ID, defaultText);
            }
        }

        public static string Text(string ID)
        {
            if (SKLocalization.Instance == null)
            {
                return String.Empty;
            }
            else
            {
                return SKLocalization.Instance.getString(ID, String.Empty);
            }
        }

        /// <summary>
        /// Behaves exactly like Text(ID): a miss still stores an empty entry in the table.
        /// </summary>
        public static string NoStoreText(string ID)
        {
            if (SKLocalization.Instance == null)
            {
                return String.Empty;
            }
            else
            {
                return SKLocalization.Instance.getString(ID, String.Empty);
            }
        }

        public static implicit operator string(SK sk)
        {
            return sk.m_result;
        }
    }

    /// <summary>
    /// Mirrors the shape of SK but ignores its arguments and always yields XXXX.
    /// </summary>
    public class SKX
    {
        public SKX(string ID, string defaultText)
        {
        }

        public static string Text(string ID, string defaultText)
        {
            return "XXXX";
        }

        public static string Text(string ID)
        {
            return "XXXX";
        }

        public static implicit operator string(SKX sk)
        {
            return "XXXX";
        }
    }

    /// <summary>
    /// Language id and display name pair returned by scanForLanguages.
    /// </summary>
    public class SKLang
    {
        public string id = String.Empty;
        public string name = String.Empty;
    }
}
