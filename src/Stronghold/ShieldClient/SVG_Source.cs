/*
 * Turns the four embedded SVG texts (fields, ordinaries, subordinaries, charges) into lookup
 * tables, built once by a single instance that is created on first use. The private constructor
 * parses each text and stores every <g> element that has an id under its trimmed, lowercased id as
 * UTF-8 markup bytes. It then releases the documents and the source texts. ShieldElement
 * subclasses read the tables through the static properties, and rebuild an XmlDocument from the
 * bytes only for the part they draw.
 */
using Kingdoms.Unity.Helper;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;


namespace Stronghold.ShieldClient
{
    public class SVG_Source
    {
        private XmlDocument fields;
        private XmlDocument ordinaries;
        private XmlDocument subordinaries;
        private XmlDocument charges;
        /// <summary>
        /// Each table maps a trimmed, lowercased group id to the UTF-8 bytes of that group's outer
        /// XML.
        /// </summary>
        private Dictionary<string, byte[]> chargesDictionary;
        private Dictionary<string, byte[]> subordinariesDictionary;
        private Dictionary<string, byte[]> ordinariesDictionary;
        private Dictionary<string, byte[]> fieldsDictionary;

        private static SVG_Source instance = null;
        private SVG_Source() 
        {
            fields = new XmlDocument();
            ordinaries = new XmlDocument();
            subordinaries = new XmlDocument(); 
            charges = new XmlDocument();
            fields.LoadXml(constants.fieldsText); 
            ordinaries.LoadXml(constants.ordinariesText); 
            subordinaries.LoadXml(constants.subordinariesText); 
            charges.LoadXml(constants.chargesText);

            fieldsDictionary = new Dictionary<string, byte[]>();
            ordinariesDictionary = new Dictionary<string, byte[]>();
            chargesDictionary = new Dictionary<string, byte[]>();
            subordinariesDictionary = new Dictionary<string, byte[]>();

            // GetElementsByTagName walks the whole document, so nested groups that have an id are
            // indexed too, each with its full markup.
            XmlNodeList nodeList = fields.GetElementsByTagName("g");
            foreach (XmlNode node in nodeList)
            {
                if (node.Attributes != null && node.Attributes["id"] != null)
                {
                    // Add throws on an id that repeats after trimming and lowercasing, such as
                    // "Bend" and "bend ", and that stops construction.
                    fieldsDictionary.Add(node.Attributes["id"].Value.Trim().ToLowerInvariant(), Encoding.UTF8.GetBytes(node.OuterXml));
                }
            }

            nodeList = ordinaries.GetElementsByTagName("g");
            foreach (XmlNode node in nodeList)
            {
                if (node.Attributes != null && node.Attributes["id"] != null)
                {
                    ordinariesDictionary.Add(node.Attributes["id"].Value.Trim().ToLowerInvariant(), Encoding.UTF8.GetBytes(node.OuterXml));
                }
            }

            nodeList = subordinaries.GetElementsByTagName("g");
            foreach (XmlNode node in nodeList)
            {
                if (node.Attributes != null && node.Attributes["id"] != null)
                {
                    subordinariesDictionary.Add(node.Attributes["id"].Value.Trim().ToLowerInvariant(), Encoding.UTF8.GetBytes(node.OuterXml));
                }
            }

            nodeList = charges.GetElementsByTagName("g");
            foreach (XmlNode node in nodeList)
            {
                if (node.Attributes != null && node.Attributes["id"] != null)
                {
                    chargesDictionary.Add(node.Attributes["id"].Value.Trim().ToLowerInvariant(), Encoding.UTF8.GetBytes(node.OuterXml));
                }
            }

            // The parsed documents and source texts are dropped once indexed, so only the byte
            // arrays stay in memory and the texts cannot be parsed a second time.
            fields = null; ordinaries = null; subordinaries = null; charges = null;
            constants.fieldsText = null;
            constants.ordinariesText = null; constants.subordinariesText = null; constants.chargesText = null;

            GarbageCollector.Collect(true);
        }
        public static Dictionary<string, byte[]> FieldsDictionary { get { return Instance.fieldsDictionary; } }
        public static Dictionary<string, byte[]> OrdinariesDictionary { get { return Instance.ordinariesDictionary; } }
        public static Dictionary<string, byte[]> ChargesDictionary { get { return Instance.chargesDictionary; } }
        public static Dictionary<string, byte[]> SubordinariesDictionary { get { return Instance.subordinariesDictionary; } }
        /// <summary>
        /// The constructor sets these documents to null before Instance returns, so these getters
        /// give null.
        /// </summary>
        public static XmlDocument Fields { get { return Instance.fields; } }
        public static XmlDocument Ordinaries { get { return Instance.ordinaries; } }
        public static XmlDocument Subordinaries { get { return Instance.subordinaries; } }
        public static XmlDocument Charges { get { return Instance.charges; } }

        public static SVG_Source Instance
        {
            get
            {
                // Built on the first access to any of the static properties.
                if (instance == null)
                {
                    instance = new SVG_Source();
                }
                return instance;
            }
        }
    }
}
