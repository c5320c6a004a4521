/*
 * Holds one shield, either as its compact binary form or as finished SVG text, and turns it into
 * Unity textures. parse decodes the binary form into a field, ordinary, subordinary and charges
 * and joins their SVG fragments between the shared outer tag, ground and mask. populateElements
 * decodes the same layout into the Current fields for editing, and UpdateBISON writes those parts
 * back as bytes. The Render methods draw the SVG text into a Texture2D with SVGAssets and clear
 * magenta pixels, and RenderWithPadding caches its results per width. Static helpers pick a
 * material and an overlay size from a texture width.
 */
using Kingdoms.Unity.Helper;
using Kingdoms.Unity.SVG;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

namespace Stronghold.ShieldClient
{
    public class Shield
    {
        // params
        public const bool DEBUG_SHIELDS = false;

        public XmlDocument XML;

        /// <summary>
        /// The binary form holds four leading bytes that the readers skip, then the field, ordinary
        /// and subordinary ids and a charge count. Next comes a flag, where 255 means each charge
        /// carries a rotation, then the charge records. It ends with three colour lists, each led
        /// by its count, and an optional ground colour byte.
        /// </summary>
        private byte[] BISON;
        /// <summary>
        /// Empty until parse or the string constructor sets it; ToString returns it as it is, so
        /// for a shield built from bytes ToString gives an empty string until parse has run.
        /// </summary>
        private string xmlSource = string.Empty;

        // cache the result of the cpu hogging render method per size
        public System.Collections.Generic.Dictionary<int, Texture2D> Renders = new System.Collections.Generic.Dictionary<int, Texture2D>();

        public static XmlDocument DummyXML = null;
        public static Material ShieldMaterial = null;

        public static Material ShieldMaterial_158 = null;
        public static Material ShieldMaterial_81 = null;
        public static Material ShieldMaterial_56 = null;
        public static Material ShieldMaterial_37 = null;
        public static Material ShieldMaterial_25 = null;

        public Shield(byte[] data)
        {
            BISON = data;
        }
        public Shield(string xmlString)
        {
            xmlSource = xmlString;
        }

        private StringBuilder parse()
        {
            // Index 4 skips the four leading bytes, which UpdateBISON writes as the int 0.
            int i = 4;
            bool altCharge = false;
            Field field = new Field(BISON[i++]);
            Ordinary ordinary = new Ordinary(BISON[i++]);
            Subordinary subordinary = new Subordinary(BISON[i++]);
            // The array length comes straight from the count byte, so a shield holds at most 255
            // charges.
            Charge[] charge = new Charge[BISON[i++]];
            if (BISON[i++] == 255)
                altCharge = true;
            for (int j = 0; j < charge.Length; j++)
            {
                // Each charge record holds its id byte at i, then x and y as Int16 at i+1 and i+3,
                // the scale exponent at i+5 and mantissa at i+7, the colour count at i+9 and that
                // many colour bytes from i+10.
                charge[j] = new Charge(BISON[i]);
                charge[j].x = System.BitConverter.ToInt16(BISON, i + 1);
                charge[j].y = System.BitConverter.ToInt16(BISON, i + 3);
                int e = System.BitConverter.ToInt16(BISON, i + 5);
                int bn = System.BitConverter.ToInt16(BISON, i + 7);
                // Scale is mantissa × 10^exponent: an exponent of -3 and a mantissa of 750 give
                // 0.75.
                charge[j].scale = (float)(bn * System.Math.Pow(10, e));
                charge[j].colours = new int[BISON[i + 9]];
                for (int k = 0; k < charge[j].colours.Length; k++)
                {
                    charge[j].colours[k] = BISON[i + 10 + k];
                }
                if (altCharge)
                {
                    // Rotation follows the colours as an exponent and then a mantissa: -1 and 450
                    // give 45 degrees, and the record grows by four bytes.
                    int p = System.BitConverter.ToInt16(BISON, i + 10 + (charge[j].colours.Length));
                    int q = System.BitConverter.ToInt16(BISON, i + 10 + (charge[j].colours.Length) + 2);
                    charge[j].rotation = (float)(q * System.Math.Pow(10, p));
                    i += 10 + charge[j].colours.Length + 4;
                }
                else
                {
                    i += 10 + charge[j].colours.Length;
                }
            }
            field.colours = new int[BISON[i++]];
            for (int j = 0; j < field.colours.Length; j++)
            {
                field.colours[j] = BISON[i++];
            }
            ordinary.colours = new int[BISON[i++]];
            for (int j = 0; j < ordinary.colours.Length; j++)
            {
                ordinary.colours[j] = BISON[i++];
            }
            subordinary.colours = new int[BISON[i++]];
            for (int j = 0; j < subordinary.colours.Length; j++)
            {
                subordinary.colours[j] = BISON[i++];
            }
            string BASE_SVG = constants.BASE_SVG;
            // A byte left over after the three colour lists is the ground colour; its palette hex
            // replaces "#000000" in the base SVG, and without that byte the base keeps "#000000".
            if (i < BISON.Length)
            {
                int bakgrundID = BISON[i++];
                BASE_SVG = BASE_SVG.Replace("#000000", ShieldPalette.hash[bakgrundID]);
            }
            StringBuilder svg = new StringBuilder();
            svg.Append(constants.SVG_TAG_BIG);
            svg.Append(BASE_SVG);
            svg.Append(field.ToString());
            svg.Append(ordinary.ToString());
            svg.Append(subordinary.ToString());
            foreach (Charge c in charge)
            {
                // Charges whose scale is zero are left out of the SVG.
                if (System.Math.Abs(c.scale) > 0)
                    svg.Append(c.ToString());
            }
            // The mask is appended after every part, so it is drawn on top of them.
            svg.Append(constants.MASK_SVG);

            svg.Append(constants.SVG_TAG_CLOSE);
            // The text is stored, so later ToString calls return it without decoding again.
            xmlSource = svg.ToString();
            field = null;
            ordinary = null;
            subordinary = null;
            charge = null;
            return svg;
        }

        // The parts of the shield, read from the binary form by populateElements.
        public ShieldElement CurrentBaseElement;
        public Field CurrentField;
        public Ordinary CurrentOrdinary;
        public Subordinary CurrentSubordinary;
        public Charge[] CurrentCharges = new Charge[0];

        /// <summary>
        /// True once populateElements or UpdateBISON has set a field.
        /// </summary>
        public bool IsPopulated
        {
            get { return CurrentField != null; }
        }

        /// <summary>
        /// Reads the parts from the binary form (the layout parse describes); a shield without one
        /// gets blank parts on a white ground.
        /// </summary>
        public void populateElements()
        {
            // The ground defaults to palette index 1, and a trailing ground byte overrides it
            // further down.
            CurrentBaseElement = new ShieldElement(0);
            CurrentBaseElement.colours = new int[] { 1 };
            if (BISON == null)
            {
                CurrentField = new Field(0);
                CurrentOrdinary = new Ordinary(0);
                CurrentSubordinary = new Subordinary(0);
                CurrentField.SetDefaultColours();
                CurrentOrdinary.SetDefaultColours();
                CurrentSubordinary.SetDefaultColours();
                CurrentCharges = new Charge[0];
                return;
            }
            int i = 4;
            CurrentField = new Field(BISON[i++]);
            CurrentOrdinary = new Ordinary(BISON[i++]);
            CurrentSubordinary = new Subordinary(BISON[i++]);
            CurrentCharges = new Charge[BISON[i++]];
            bool altCharge = BISON[i++] == 255;
            for (int j = 0; j < CurrentCharges.Length; j++)
            {
                Charge c = CurrentCharges[j] = new Charge(BISON[i]);
                c.x = System.BitConverter.ToInt16(BISON, i + 1);
                c.y = System.BitConverter.ToInt16(BISON, i + 3);
                c.scale = (float)(System.BitConverter.ToInt16(BISON, i + 7) * System.Math.Pow(10, System.BitConverter.ToInt16(BISON, i + 5)));
                c.colours = new int[BISON[i + 9]];
                for (int k = 0; k < c.colours.Length; k++)
                {
                    c.colours[k] = BISON[i + 10 + k];
                }
                // Here i is moved past the colours before the rotation is read, so the rotation
                // offsets are i and i+2, where parse uses i+10+n and i+12+n.
                i += 10 + c.colours.Length;
                if (altCharge)
                {
                    c.rotation = (float)(System.BitConverter.ToInt16(BISON, i + 2) * System.Math.Pow(10, System.BitConverter.ToInt16(BISON, i)));
                    i += 4;
                }
            }
            // The colour lists follow the charges in a fixed order (field, ordinary, subordinary),
            // the same order UpdateBISON writes them.
            foreach (ShieldElement e in new ShieldElement[] { CurrentField, CurrentOrdinary, CurrentSubordinary })
            {
                e.colours = new int[BISON[i++]];
                for (int j = 0; j < e.colours.Length; j++)
                {
                    e.colours[j] = BISON[i++];
                }
            }
            // Read only when a byte remains, so data without a ground byte keeps index 1.
            if (i < BISON.Length)
            {
                CurrentBaseElement.colours[0] = BISON[i];
            }
        }

        /// <summary>
        /// Takes the given parts as the shield's own and writes its binary form anew; the SVG is
        /// rebuilt from it on the next render.
        /// </summary>
        public void UpdateBISON(Field field, Ordinary ordinary, Subordinary subordinary, Charge[] charges, ShieldElement baseElement)
        {
            CurrentField = field;
            CurrentOrdinary = ordinary;
            CurrentSubordinary = subordinary;
            CurrentCharges = charges;
            CurrentBaseElement = baseElement;
            System.IO.MemoryStream data = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(data);
            // Writes an Int32, which fills the four leading bytes that both decoders skip by
            // starting at index 4.
            writer.Write(0);
            // Ids, counts and colours are written as single bytes, so each must lie in 0–255 to
            // come back unchanged.
            writer.Write((byte)field.id);
            writer.Write((byte)ordinary.id);
            writer.Write((byte)subordinary.id);
            writer.Write((byte)charges.Length);
            // The flag is always 255, so every charge record written here carries a rotation.
            writer.Write((byte)255);
            foreach (Charge c in charges)
            {
                // Scale in thousandths and rotation in tenths, as mantissa and exponent.
                writer.Write((byte)c.id);
                writer.Write((short)c.x);
                writer.Write((short)c.y);
                writer.Write((short)-3);
                // 0.75 becomes mantissa 750; |scale| must stay within 32.767 for the rounded value
                // to fit a short.
                writer.Write((short)System.Math.Round(c.scale * 1000));
                writer.Write((byte)c.colours.Length);
                foreach (int colour in c.colours)
                {
                    writer.Write((byte)colour);
                }
                writer.Write((short)-1);
                // 45.26 degrees rounds to mantissa 453 and is read back as 45.3; the short limits
                // rotation to ±3276.7.
                writer.Write((short)System.Math.Round(c.rotation * 10));
            }
            foreach (ShieldElement e in new ShieldElement[] { field, ordinary, subordinary })
            {
                writer.Write((byte)e.colours.Length);
                foreach (int colour in e.colours)
                {
                    writer.Write((byte)colour);
                }
            }
            // Only the first ground colour is written, so baseElement.colours needs at least one
            // entry.
            writer.Write((byte)baseElement.colours[0]);
            BISON = data.ToArray();
            // Clearing the text makes the padded Render call getString, which decodes the new
            // bytes; textures already held in Renders stay as they are.
            xmlSource = string.Empty;
        }

        public override string ToString()
        {
            if (xmlSource != null)
                return xmlSource;
            else
                return parse().ToString();
        }
        public string getString()
        {
            // Always decodes from the bytes and overwrites the stored text, so BISON must be set.
            return parse().ToString();
        }
        public static Material getMaterial(int shieldWidth, int shieldHeight)
        {
            // Widths not listed fall back to the 37 material. The chosen static must be assigned
            // before this is called. The material object is shared, so the _ClipRect set here
            // applies to everyone who uses it.
            Material material = ShieldMaterial_37;

            if (shieldWidth == 144 || shieldWidth == 140)
            {
                material = ShieldMaterial_158;
            }
            else if (shieldWidth == 70)
            {
                material = ShieldMaterial_81;
            }
            else if (shieldWidth == 69)
            {
                material = ShieldMaterial_81;
            }
            else if (shieldWidth == 32)
            {
                material = ShieldMaterial_37;
            }
            else if (shieldWidth == 47)
            {
                material = ShieldMaterial_56;
            }
            material.SetVector("_ClipRect", new Vector4(0, 1, 0, 1));

            return material;
        }

        public static Vector2 getOverlaySize(int shieldWidth, int shieldHeight)
        {
            // These sizes pair with getMaterial's choices: 144 or 140 gives 158×175, 70 or 69
            // gives 81×88, 32 gives 37×41, 47 gives 55×61 and any other width 25×28.
            if (shieldWidth == 144 || shieldWidth == 140)
            {
                return new Vector2(158, 175);
            }
            else if (shieldWidth == 70)
            {
                return new Vector2(81, 88);
            }
            else if (shieldWidth == 69)
            {
                return new Vector2(81, 88);
            }
            else if (shieldWidth == 32)
            {
                return new Vector2(37, 41);
            }
            else if (shieldWidth == 47 || 32 == shieldWidth || 47 == shieldWidth)
            {
                return new Vector2(55, 61);
            }

            return new Vector2(25, 28);
        }

        public Texture2D RenderWithPadding(int texWidth, int texHeight)
        {
            // Keyed by width alone, so a later call with the same width but another height returns
            // the first texture; a null from Render is stored and returned from then on.
            if (Renders.ContainsKey(texWidth))
            {
                return Renders[texWidth];
            }
            else
            {
                Vector2 overlaySize = Shield.getOverlaySize(texWidth, texHeight);
                Texture2D bmap = Render(texWidth, texHeight, (int)overlaySize.x, (int)overlaySize.y);
                Renders.Add(texWidth, bmap);
                return bmap;
            }
        }

        /// <summary>
        /// Shares the cache with the two-argument form, so the bitmap size given here is ignored
        /// once the width is cached.
        /// </summary>
        public Texture2D RenderWithPadding(int texWidth, int texHeight, int bmapWidth, int bmapHeight)
        {
            if (Renders.ContainsKey(texWidth))
            {
                return Renders[texWidth];
            }
            else
            {
                Texture2D bmap = Render(texWidth, texHeight, bmapWidth, bmapHeight);
                Renders.Add(texWidth, bmap);
                return bmap;
            }
        }

        public Texture2D Render(int texWidth, int texHeight, int bmapWidth, int bmpHeight)
        {
            // Drawn at the texture size, then centred on a larger transparent bitmap further down.
            Texture2D tex = new Texture2D(texWidth, texHeight);
            tex.filterMode = FilterMode.Point;


            SVGSurface surface = SVGAssets.CreateSurface((uint)texWidth, (uint)texHeight);
            if (surface == null)
            {
                return null;
            }

            string thisSVG = this.ToString();

            // A shield built from bytes has empty text until it is decoded, so it is decoded here.
            if (thisSVG == String.Empty)
            {
                thisSVG = this.getString();
            }

            // Removes every entity reference, such as "&nbsp;", before the SVG parser sees the
            // text.
            thisSVG = Regex.Replace(thisSVG, "&.*?;", string.Empty);

            thisSVG = thisSVG.Replace("\n", string.Empty);
            thisSVG = thisSVG.Replace("\r", string.Empty);
            thisSVG = thisSVG.Replace("\t", string.Empty);
            // Removing the attribute means elements that the templates mark as hidden are drawn.
            thisSVG = thisSVG.Replace("display=\"none\"", string.Empty);


            SVGDocument Document = SVGAssets.CreateDocument(thisSVG);

            if (Document == null)
            {
                surface.Dispose();
                return null;
            }
            // Cleared to fully transparent, so the padding and any undrawn areas stay see-through.
            surface.Draw(Document, new SVGColor(0, 0, 0, 0), SVGRenderingQuality.Best);
            surface.Copy(tex, true);
            tex.Apply(true, false);
            surface.Dispose();
            Document.Dispose();
            Texture2D bigTex = new Texture2D(bmapWidth, bmpHeight);
            Color[] smallPixels = tex.GetPixels();
            Color[] pixels = bigTex.GetPixels();
            // For example, a 144-wide texture on a 158-wide bitmap gives pad_h 7, so columns 7–150
            // copy source columns 0–143 and the rest stay clear.
            int pad_h = (bmapWidth - texWidth) / 2;
            int pad_v = (bmpHeight - texHeight) / 2;
            int tweak_h = 0;
            int tweak_v = 0;
            // When the difference is odd, the halves round down and the copy shifts back one
            // pixel: 70 into 81 gives pad 5, and column 6 reads source column 0.
            if ((bmapWidth - texWidth) % 2 != 0)
            {
                tweak_h = -1;
            }
            if ((bmpHeight - texHeight) % 2 != 0)
            {
                tweak_v = -1;
            }
            Color clear = new Color(0, 0, 0, 0);
            for (int xx = 0; xx < bmapWidth; xx++)
            {
                for (int yy = 0; yy < bmpHeight; yy++)
                {
                    // Unity's pixel arrays are row-major, so an index is x + y × width.
                    int pIndex = xx + (yy * bmapWidth);

                    if (xx < pad_h || yy < pad_v || xx >= (bmapWidth - pad_h) || yy >= (bmpHeight - pad_v))
                    {
                        pixels[pIndex] = clear;
                    }
                    else
                    {

                        int origIndex = (xx - pad_h + tweak_h) + ((yy - pad_v + tweak_v) * texWidth);
                        // Indices outside the source array become clear instead of throwing.
                        if (origIndex >= 0 && origIndex < smallPixels.Length)
                        {
                            pixels[pIndex] = smallPixels[origIndex];
                        }
                        else
                        {

                            pixels[pIndex] = clear;
                        }
                    }
                }
            }
            bigTex.SetPixels(pixels);
            bigTex.Apply();


            // do hot pink cull
            CullHotPink(bigTex);

            return bigTex;
        }

        private static void CullHotPink(Texture2D t)
        {
            var colors = t.GetPixels();
            int CullCount = 0;

            var clear = new Color(0, 0, 0, 0);

            for (int i = 0; i < colors.Length; i++)
            {
                var color = colors[i];

                // Pixels within 0.01 of pure magenta (1, 0, 1) become transparent whatever their
                // alpha.
                if (color.r > 0.99f && color.g < 0.01f && color.b > 0.99f)
                {
                    CullCount++;
                    colors[i] = clear;
                }
            }

            t.SetPixels(colors);
            t.Apply();
        }

        /// <summary>
        /// This is the unpadded form: it draws the stored text as it is, without the empty-text
        /// fallback and without the removal of entities, whitespace and hidden markers that the
        /// padded form does.
        /// </summary>
        public Texture2D Render(int texWidth, int texHeight)
        {
            Texture2D tex = new Texture2D(texWidth, texHeight);
            tex.filterMode = FilterMode.Point;


            SVGSurface surface = SVGAssets.CreateSurface((uint)texWidth, (uint)texHeight);
            if (surface == null)
            {
                return null;
            }

            string thisSVG = this.ToString();


            SVGDocument Document = SVGAssets.CreateDocument(thisSVG);

            if (Document == null)
            {
                surface.Dispose();
                return null;
            }
            surface.Draw(Document, new SVGColor(255f / 255f, 105f / 255f, 180f / 255f, 0), SVGRenderingQuality.Best);
            surface.Copy(tex, true);
            tex.Apply(true, false);
            surface.Dispose();
            Document.Dispose();

            CullHotPink(tex);

            return tex;
        }

        public static Texture2D RenderDummyShield(int texWidth, int texHeight, int bmapWidth, int bmpHeight)
        {
            try
            {
                // DummyXML is parsed only once. If the empty-shield text is malformed, that parse
                // throws, and like any other exception in the block it makes the method return
                // null.
                if (DummyXML == null)
                {
                    DummyXML = new XmlDocument();
                    DummyXML.LoadXml(constants.GetEmptyShield());
                }

                Texture2D tex = new Texture2D(texWidth, texHeight);
                tex.filterMode = FilterMode.Point;


                SVGSurface surface = SVGAssets.CreateSurface((uint)texWidth, (uint)texHeight);
                if (surface == null)
                {
                    return null;
                }

                string thisSVG = constants.GetEmptyShield();


                SVGDocument Document = SVGAssets.CreateDocument(thisSVG);

                if (Document == null)
                {
                    surface.Dispose();
                    return null;
                }
                surface.Draw(Document, new SVGColor(255f / 255f, 105f / 255f, 180f / 255f, 0), SVGRenderingQuality.Best);
                surface.Copy(tex, true);
                tex.Apply(true, false);
                surface.Dispose();
                Document.Dispose();

                CullHotPink(tex);

                return tex;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
