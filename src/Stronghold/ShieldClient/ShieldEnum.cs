/*
 * Maps numeric part ids to template names for the four part categories, read once from a text
 * asset by a single instance created on first use. The constructor cuts each category's object out
 * of the text with plain string searches instead of a parser, and getStringByID looks a name up,
 * falling back to "blank".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Stronghold.ShieldClient
{
    public class ShieldEnum
    {
        private string JSONstring;

        public IDictionary<int, string> Fields;
        public IDictionary<int, string> Ordinaries;
        public IDictionary<int, string> Subordinaries;
        public IDictionary<int, string> Charges;

        private ShieldEnum()
        {
            // The asset must exist in Resources at constants.JSON_path.
            JSONstring = Resources.Load<TextAsset>(constants.JSON_path).ToString();

            Fields = new Dictionary<int, string>();
            Ordinaries = new Dictionary<int, string>();
            Subordinaries = new Dictionary<int, string>();
            Charges = new Dictionary<int, string>();
            buildDictionary(Fields, JSONstring, "fields");
            buildDictionary(Ordinaries, JSONstring, "ordinaries");
            buildDictionary(Subordinaries, JSONstring, "subordinaries");
            buildDictionary(Charges, JSONstring, "charges");
        }
        public string getStringByID(categories category, int numericID)
        {
            // Returned for unknown ids and for any category without a case.
            string val = "blank";
            switch (category)
            {
                case categories.field:
                    if (Fields.ContainsKey(numericID))
                        val = Fields[numericID];
                    break;
                case categories.ordinary:
                    if (Ordinaries.ContainsKey(numericID))
                        val = Ordinaries[numericID];
                    break;
                case categories.subordinary:
                    if (Subordinaries.ContainsKey(numericID))
                        val = Subordinaries[numericID];
                    break;
                case categories.charge:
                    if (Charges.ContainsKey(numericID))
                        val = Charges[numericID];
                    break;
            }
            return val;
        }
        private void buildDictionary(IDictionary<int, string> dict, string data, string type)
        {
            // IndexOf finds the first occurrence anywhere in the text, and "subordinaries"
            // contains "ordinaries", so "ordinaries" must come first in the text or its lookup
            // lands inside the other key.
            int i = data.IndexOf(type);
            // For "fields":{"blank":0,"bend":1}, i points at the f, the slice starts 6 + 3
            // characters on (past the closing quote, colon and brace) and ends at the first '}',
            // giving "blank":0,"bend":1.
            string relevant = data.Substring(i + type.Length + 3, data.IndexOf('}', i) - i - type.Length - 3);

            string[] list = relevant.Split(",".ToCharArray());
            foreach (string item in list)
            {
                string[] values = item.Split(":".ToCharArray());
                // Each pair "name":id is stored as id → name with the quotes trimmed. Names may
                // hold no comma or colon, spaces around a name are kept, and a repeated id makes
                // Add throw.
                dict.Add(int.Parse(values[1]), values[0].Trim("\"".ToCharArray()));
            }
        }
        private static ShieldEnum instance = null;
        public static ShieldEnum Instance
        {
            get
            {
                // Built on the first access, and each later call returns the same maps.
                if (instance == null)
                {
                    instance = new ShieldEnum();
                }
                return instance;
            }
        }
    }
}
