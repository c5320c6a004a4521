/*
 * Base for the parts of a shield: it keeps a part's id, its name looked up through ShieldEnum, its
 * palette colour indices and the template table that its subclass assigns. buildDocument turns the
 * named template into an SVG fragment. It resolves copyof aliases by swapping colours, makes the
 * ids unique and fills colours in child order. It then adds a scale, or for a charge its position,
 * scale and rotation. The colour helpers keep slots in the same child order, so SetDefaultColours,
 * InitialiseColorIndexer and ChangeColor agree on which slot belongs to which template fill.
 * Render draws the part alone through Shield.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Stronghold.ShieldClient
{
    public class ShieldElement
    {
        // flags
        public const bool USE_XMLDOCUMENT = false;

        public const bool CACHE_TEXT = false;

        private static NumberFormatInfo nfi = null;

        // variables
        public string XmlString;

        public XmlDocument sourceDocument;
        /// <summary>
        /// Template fragments keyed by trimmed, lowercased name, set by each subclass constructor;
        /// null for a bare ShieldElement such as the shield's ground.
        /// </summary>
        public Dictionary<string, byte[]> sourceElements;
        /// <summary>
        /// Palette indices, one for each coloured direct child of the template, in order.
        /// </summary>
        public int[] colours;
        public int id;
        public string name;
        public bool IsEditable = true;
        public bool IsUnlocked = true;
        public categories Category;
        /// <summary>
        /// The colour slots grouped by the template colour they replace (see InitialiseColorIndexer).
        /// </summary>
        public Dictionary<string, int[]> ColorsTable = new Dictionary<string, int[]>();

        public ShieldElement(int i)
        {
            id = i;
        }
        /// <summary>
        /// Must run before buildDocument or TemplateFills, because both match templates by name; an
        /// unknown id gets the name "blank" from ShieldEnum.
        /// </summary>
        public void load(categories category)
        {
            Category = category;
            name = ShieldEnum.Instance.getStringByID(category, id);
        }

        public virtual string buildDocument()
        {
            // first get the root node for this SVG
            XmlNode xmlNode = null;

            string saveStr = string.Empty;

            XmlDocument doc = null;

            Dictionary<string, byte[]>.KeyCollection keys = sourceElements.Keys;
            foreach (string key in keys)
            {
                // SVG_Source already trims and lowercases the keys; the scan stops at the first
                // match.
                if (key.Trim().ToLowerInvariant() == name.Trim().ToLowerInvariant())
                {
                    doc = new XmlDocument();
                    doc.LoadXml(Encoding.UTF8.GetString(sourceElements[key]));
                    xmlNode = doc.DocumentElement;
                    break;
                }
            }

            // now look for copies
            if (xmlNode != null)
            {
                // A template with copyof reuses the markup of another template; its own text lists
                // the replacement colours, separated by commas and written without '#'.
                if (xmlNode.Attributes["copyof"] != null)
                {
                    string copyof = xmlNode.Attributes["copyof"].Value;
                    string[] replacements = xmlNode.InnerText.Split(",".ToCharArray());
                    foreach (var key in keys)
                    {
                        if (key.Trim().ToLowerInvariant() == copyof.Trim().ToLowerInvariant())
                        {
                            string stringify = Encoding.UTF8.GetString(sourceElements[key]);
                            string replaced = string.Empty;
                            int rollingSplit = 0;
                            foreach (string replacement in replacements)
                            {
                                // Each replacement goes in after the next '#' and skips the seven
                                // characters of the old "#rrggbb", so fill="#aabbcc" with
                                // replacement 112233 becomes fill="#112233". The copied template
                                // needs at least as many '#' characters as there are replacements.
                                int i = stringify.IndexOf("#", rollingSplit);
                                replaced += stringify.Substring(rollingSplit, i - rollingSplit) + "#" + replacement;
                                rollingSplit = i + 7;
                            }
                            // Appends whatever follows the last colour that was replaced.
                            if (rollingSplit < stringify.Length - 1)
                            {
                                replaced += stringify.Substring(rollingSplit);
                            }
                            doc = new XmlDocument();
                            doc.LoadXml(replaced);
                            xmlNode = doc.DocumentElement;
                            break;
                        }
                    }
                }
            }
            if (xmlNode != null)
            {
                // remove ids
                (xmlNode as XmlElement).SetAttribute("id", xmlNode.Attributes["id"].Value + "_" + Guid.NewGuid().ToString());

                // Adding a new GUID to the ids of the root and its direct children keeps the ids
                // distinct when several parts, or the same template twice, sit in one SVG.
                foreach (XmlNode childNode in xmlNode.ChildNodes)
                {
                    if (childNode.Attributes != null && childNode.Attributes["id"] != null)
                    {
                        (childNode as XmlElement).SetAttribute("id", childNode.Attributes["id"].Value + "_" + Guid.NewGuid().ToString());
                    }
                }

                // add on colours
                int counter = 0;
                // Only direct children with a fill take colours, in order; fills beyond the end of
                // colours keep the template's value.
                foreach (XmlNode g in xmlNode.ChildNodes)
                {
                    if (g.Attributes != null && g.Attributes["fill"] != null)
                    {
                        if (counter < colours.Length)
                        {
                            g.Attributes["fill"].Value = ShieldPalette.rgb[colours[counter]];
                        }
                        counter++;
                    }

                }

                // add on scaling
                XmlElement e = (XmlElement)xmlNode;

                // Every part is drawn at half size; for a charge this transform is replaced
                // further down.
                e.SetAttribute("transform", "scale(0.5,0.5)");

                // add on position and rotation
                if (this.GetType() == typeof(Charge))
                {
                    // Only objects whose exact type is Charge reach this point. The invariant
                    // format keeps '.' as the decimal point in the transform, whatever the current
                    // culture.
                    if (nfi == null)
                    {
                        nfi = CultureInfo.InvariantCulture.NumberFormat;
                    }
                    if (e != null && e.HasAttributes)
                    {
                        // Translates by x and y, scales x by scale and y by its absolute value, so
                        // a negative scale mirrors only horizontally, then rotates about (398,
                        // 439). For example, x 100, y 50, scale -0.75 and rotation 45 give
                        // "matrix(1,0,0,1,100,50) scale(-0.75 0.75) rotate(45 398 439)".
                        e.SetAttribute("transform", "matrix(1,0,0,1," + ((Charge)this).x + "," + ((Charge)this).y + ") scale(" + ((Charge)this).scale.ToString(nfi) + " " + Math.Abs(((Charge)this).scale).ToString(nfi) + ") rotate(" + ((Charge)this).rotation.ToString(nfi) + " 398 439)");
                    }
                }

                // get on and do string concatenation
                StringBuilder sb = new StringBuilder();
                // A writer over a StringBuilder emits a utf-16 XML declaration, which the Replace
                // below removes so the fragment can be embedded.
                XmlWriter xmlWriter = XmlWriter.Create(sb);
                xmlNode.WriteTo(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();
                string returnString = sb.ToString();
                returnString = returnString.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                return returnString;
            }
            // Without a matching template the part is an empty group, which is also kept in
            // XmlString.
            return XmlString = "<g></g>";
        }
        /// <summary>
        /// One palette index per coloured part of the template, in order (the shield's ground,
        /// which has no template, has one); parts of one template colour start alike.
        /// </summary>
        public void SetDefaultColours()
        {
            // A part with no template set is the ground, and it gets one slot.
            List<string> fills = sourceElements == null ? new List<string> { string.Empty } : TemplateFills();
            List<string> distinct = new List<string>();
            colours = new int[fills.Count];
            for (int i = 0; i < fills.Count; i++)
            {
                if (!distinct.Contains(fills[i]))
                {
                    distinct.Add(fills[i]);
                }
                // Slots share one value per distinct template colour, counted from 1: fills
                // #ff0000, #00ff00, #ff0000 give colours 1, 2, 1, wrapped at the palette length.
                colours[i] = (distinct.IndexOf(fills[i]) + 1) % ShieldPalette.colours.Length;
            }
        }

        /// <summary>
        /// Groups the colour slots by the template colour they replace, in order of first use, so
        /// that the parts drawn in one colour are edited together.
        /// </summary>
        public void InitialiseColorIndexer()
        {
            Dictionary<string, List<int>> groups = new Dictionary<string, List<int>>();
            List<string> fills = TemplateFills();
            // Stops at the shorter of fills and colours; if colours is null the table ends up
            // empty.
            for (int i = 0; i < fills.Count && colours != null && i < colours.Length; i++)
            {
                if (!groups.ContainsKey(fills[i]))
                {
                    groups[fills[i]] = new List<int>();
                }
                // Fills #ff0000, #00ff00, #ff0000 give {#ff0000: [0, 2], #00ff00: [1]}; the fills
                // are lowercased, so colours that differ only in case still group together.
                groups[fills[i]].Add(i);
            }
            ColorsTable = new Dictionary<string, int[]>();
            foreach (KeyValuePair<string, List<int>> group in groups)
            {
                ColorsTable[group.Key] = group.Value.ToArray();
            }
        }

        /// <summary>
        /// The fills of the template's direct children, in order: one per colour slot.
        /// </summary>
        private List<string> TemplateFills()
        {
            List<string> fills = new List<string>();
            byte[] template;
            // A direct lookup by the part's own name; a copyof template is not followed here, so
            // the fills of its own children are used.
            if (sourceElements != null && sourceElements.TryGetValue(name.Trim().ToLowerInvariant(), out template))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Encoding.UTF8.GetString(template));
                foreach (XmlNode g in doc.DocumentElement.ChildNodes)
                {
                    if (g.Attributes != null && g.Attributes["fill"] != null)
                    {
                        fills.Add(g.Attributes["fill"].Value.ToLowerInvariant());
                    }
                }
            }
            return fills;
        }

        /// <summary>
        /// Sets the colour of the slot and of the slots grouped with it.
        /// </summary>
        public void ChangeColor(int index, int paletteIndex)
        {
            // The slot is set even when no group holds it; an index outside colours throws.
            colours[index] = paletteIndex;
            foreach (int[] group in ColorsTable.Values)
            {
                if (Array.IndexOf(group, index) >= 0)
                {
                    foreach (int slot in group)
                    {
                        colours[slot] = paletteIndex;
                    }
                }
            }
        }

        /// <summary>
        /// The colours as "#rrggbb" values joined by the separator.
        /// </summary>
        public string GetHexColors(char separator)
        {
            List<string> hex = new List<string>();
            // Null colours give an empty string; each index must be valid for ShieldPalette.hash.
            foreach (int colour in colours ?? new int[0])
            {
                hex.Add(ShieldPalette.hash[colour]);
            }
            return string.Join(separator.ToString(), hex.ToArray());
        }

        public UnityEngine.Texture2D Render(int width, int height)
        {
            return Render(width, height, false);
        }

        /// <summary>
        /// Draws this part alone on a shield-sized SVG (with the outline mask on top when asked).
        /// </summary>
        public UnityEngine.Texture2D Render(int width, int height, bool withMask)
        {
            // Without a template the part is the ground, drawn as the base SVG with "#000000"
            // replaced by colours[0].
            string part = sourceElements == null ? constants.BASE_SVG.Replace("#000000", ShieldPalette.hash[colours[0]]) : ToString();
            // Wraps the fragment in the shared outer tag and renders it unpadded, so the magenta
            // cull still applies.
            return new Shield(constants.SVG_TAG_BIG + part + (withMask ? constants.MASK_SVG : string.Empty) + constants.SVG_TAG_CLOSE).Render(width, height);
        }

        public override string ToString()
        {
            return buildDocument();
        }
    }
}
