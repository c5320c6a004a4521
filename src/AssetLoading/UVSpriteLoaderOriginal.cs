/*
 * Defines the XML form of a UV sheet and a loader that reads it from a file or a byte array. After
 * each successful read, BuildTagList fills tagList so that tag n maps to the index of the nth area
 * whose tagString is non-empty. GetSpriteUVdata adds an offset within that tag to find one area.
 * Read failures are swallowed and leave the earlier UVData in place.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Drawing;
using System.IO;

namespace AssetLoading
{
    /// <summary>
    /// One sprite's pixel rectangle on the sheet. A non-empty tagString marks the first area of a
    /// tag group.
    /// </summary>
    [Serializable()]
    public class TextureAreaDataOriginal
    {
        /// <summary>
        /// If the element is missing, this stays null, and BuildTagList's Length check then throws
        /// inside loadUVData's try.
        /// </summary>
        public string tagString;
        public int xOfset;
        public int yOfset;
        public int width;
        public int height;
        public int xCorner;
        public int yCorner;
        /// <summary>
        /// These default to 0 in this type.
        /// </summary>
        public int oldWidth;
        public int oldHeight;

    }
    /// <summary>
    /// serializable things
    /// </summary>
    [XmlRoot("UVSaveData", Namespace = "http://www.velnofen.com", IsNullable = false)]
    [XmlInclude(typeof(TextureAreaDataOriginal))]
    public class UVSaveDataOriginal
    {
        public String TexturePath = String.Empty;
        public int insertArrayWidth = 10;
        public int insertArrayHeight = 10;
        public int textureXPos;
        public int textureYPos;
        public int CurrentArea = 0;
        public int insertArrayWidthOffset;
        public int insertArrayHeightOffset;
        public System.Drawing.Color boundingBoxColor = ARGBColors.Yellow;
        /// <summary>
        /// With no element name given, each area is written as a repeated UVAreaList element
        /// directly under the root, which is the name UVArea.getUVsFromFile searches for.
        /// </summary>
        [XmlElement(typeof(TextureAreaDataOriginal))]
        public ArrayList UVAreaList = new ArrayList();
    }

    public class UVSpriteLoaderOriginal
    {
        /// <summary>
        /// Starts empty, so getSpriteList returns an empty list when nothing has loaded.
        /// </summary>
        public UVSaveDataOriginal UVData = new UVSaveDataOriginal();
        /// <summary>
        /// Fixed at 1000 slots, with slot 0 always 0. A 1000th tagged area would index past the
        /// end.
        /// </summary>
        public int[] tagList = new int[1000];
        public UVSpriteLoaderOriginal()
        {
        }
        /// <param name="filename"></param>
        /// <returns></returns>
        public String loadUVData(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(UVSaveDataOriginal));
            try
            {
                // A missing file throws FileNotFoundException here, which the catch turns into an
                // empty string.
                FileStream filestream = new FileStream(filename, FileMode.Open);
                UVData = (UVSaveDataOriginal)serializer.Deserialize(filestream);
                filestream.Close();
                this.BuildTagList();
                return UVData.TexturePath;
            }
            catch (Exception exc)
            {
                return String.Empty;
            }
        }
        /// <summary>
        ///upload uv data
        /// </summary>
        /// <param name="sourceData"></param>
        public void loadUVData(Byte[] sourceData)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(UVSaveDataOriginal));
            try
            {
                MemoryStream MemStream = new MemoryStream(sourceData);
                UVData = (UVSaveDataOriginal)serializer.Deserialize(MemStream);

                MemStream.Close();
                this.BuildTagList();

            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// This is an optimized way of retreiving the correct uv index for certain tags.
        /// </summary>
        public void BuildTagList()
        {
            // j is the area index and tagCount the next tag slot. Tags "a", "", "", "b", "" give
            // tagList[1] = 0 and tagList[2] = 3, and all other slots stay 0.
            int j = 0;
            int tagCount = 1;
            int i;
            for (i = 0; i < 1000; i++)
            {
                tagList[i] = 0;
            }
            foreach (TextureAreaDataOriginal d in UVData.UVAreaList)
            {
                if (d.tagString.Length > 0)
                {
                    tagList[tagCount++] = j;
                }
                j++;
            }
        }

        /// <summary>
        /// Only width and height are written; the Tu/Tv references come back unchanged. For
        /// example, tag 2 with offset 1 reads area tagList[2] + 1.
        /// </summary>
        public void GetSpriteUVdata(int spriteTag, int spriteTagOfset, ref int width, ref int height, ref float Tu1, ref float Tv1, ref float Tu2, ref float Tv2)
        {
            int index = tagList[spriteTag] + spriteTagOfset;
            // An index past the list's end throws ArgumentOutOfRangeException.
            TextureAreaDataOriginal d = (TextureAreaDataOriginal)UVData.UVAreaList[index];

            width = d.width;
            height = d.height;
        }
        public int GetNumSprites()
        {
            return (UVData.UVAreaList.Count);
        }
        /// <summary>
        /// Returns UVData's own list, so changes made by the caller show up in the loader.
        /// </summary>
        public ArrayList getSpriteList()
        {
            return (UVData.UVAreaList);
        }

    }
}
