using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;

namespace AssetLoading
{
    /// <summary>
    /// An oldWidth/oldHeight of -1 means the original size was not recorded; BuildTagList fills
    /// them in from width/height.
    /// </summary>
    [Serializable()]
    public class TextureAreaData
    {
        public string tagString;
        public int xOfset;
        public int yOfset;
        public int width;
        public int height;
        public int xCorner;
        public int yCorner;
        public int oldWidth = -1;
        public int oldHeight = -1;

    }
    /// <summary>
    /// serializable things
    /// </summary>
    [XmlRoot("UVSaveData", Namespace = "http://www.velnofen.com", IsNullable = false)]
    [XmlInclude(typeof(TextureAreaData))]
    public class UVSaveData
    {
        /// <summary>
        /// This is the XML form of a .uv file. loadUVData copies out only TexturePath and
        /// UVAreaList.
        /// </summary>
        public String TexturePath = String.Empty;
        public int insertArrayWidth = 10;
        public int insertArrayHeight = 10;
        public int textureXPos;
        public int textureYPos;
        public int CurrentArea = 0;
        public int insertArrayWidthOffset;
        public int insertArrayHeightOffset;
        public System.Drawing.Color boundingBoxColor = ARGBColors.Yellow;
        [XmlElement(typeof(TextureAreaData))]
        public ArrayList UVAreaList = new ArrayList();
    }

    /// <summary>
    /// This is the BinaryFormatter form stored in .uvx files, so renaming or retyping fields breaks
    /// reading existing files.
    /// </summary>
    [Serializable()]
    public class UVXSaveData
    {
        public String TexturePath = String.Empty;
        public List<TextureAreaData> UVAreaList = new List<TextureAreaData>();
    }

    public class UVSpriteLoader
    {
		/// <summary>
		/// Holds one bit per pixel. Width is used as the row stride in bytes, since initMask
		/// allocates w*h bytes.
		/// </summary>
		public class MaskImage
		{
			public int width;
			public int height;
			public byte[] data;

			public MaskImage()
			{
			}

			public void initMask(int w, int h)
			{
				width = w;
				height = h;

				int dataLen = width * h;
				data = new byte[dataLen];
			}

			public void setData(int offset, byte newData)
			{
				data[offset] = newData;
			}

			/// <summary>
			/// Test a pixel of the image. Returns true if alpha is 128 or more, so we'll (usually) treat it as opaque.
			/// </summary>
			/// <param name="x"></param>
			/// <param name="y"></param>
			/// <returns></returns>
			public bool test(int x, int y)
			{
				// For example, x=13, y=2 and width=4 give byte 1+8=9 and bit 5.
				int offset = (x / 8) + (y * width);
				int bit = (x & 7);
				if ((data[offset] & (1 << bit)) != 0)
				{
					return true;
				}
				return false;
			}
		}

        public UVXSaveData UVData;
        public int[] tagList;

        public List<MaskImage> maskList = new List<MaskImage>();

		/// <summary>
		/// This is shared by all instances. While it is set, loadUVData tries it before any file on
		/// disk.
		/// </summary>
		static ResourceLoader uvxLoader;
        public UVSpriteLoader()
        {
           
        }

		public static void loadUVX(string filename)
		{
			uvxLoader = new ResourceLoader(filename);
		}

		public static void closeUVX()
		{
			if (uvxLoader != null)
			{
				uvxLoader.Close();
				uvxLoader = null;
			}
		}

        /// <summary>
        /// attempts to load the uv data at the ident specified.
        /// first looks for a .uvx file in the local folder, falls
        /// back to the .uv file if that fails..
        /// (After that, should look for a tag doohicky...)
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public String loadUVData(string filename)
		{
			// The lookup order is: archive entry, loose .uvx, .uv as XML, then .uv as binary. A
			// missing archive entry falls through to the files.
			if (uvxLoader != null)
			{
				string uvx_filename = Path.GetFileNameWithoutExtension(filename);

				MemoryStream stream = uvxLoader.LoadUVX(uvx_filename);
				if (stream != null)
				{
					try
					{
						IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
						UVData = (UVXSaveData)formatter.Deserialize(stream);
						this.BuildTagList();

						// loadMask swaps ".uvx" for ".msk" in this name.
						string mskfilename = System.Windows.Forms.Application.StartupPath + "\\" + filename + "x";
						loadMask(mskfilename);
					}
					catch (Exception ex)
					{
					}
					finally
					{
						stream.Close();
					}

					// Deserialize errors are swallowed. UVData then keeps its previous value,
					// which is null on a fresh instance and yields String.Empty.
					if (UVData != null)
					{
						return UVData.TexturePath.ToString();
					}
					else
					{
						return String.Empty;
					}
				}
			}

			// Paths are joined onto StartupPath with a backslash.
			filename = System.Windows.Forms.Application.StartupPath + "\\" + filename;

			//Try to load the baked version first...
			string bakedfilename = filename + "x";

			if (File.Exists(bakedfilename))
			{
				Stream stream = new FileStream(bakedfilename, FileMode.Open);
				try
				{
					IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					UVData = (UVXSaveData)formatter.Deserialize(stream);
					this.BuildTagList();

					loadMask(bakedfilename);
				}
				catch (Exception ex)
				{
				}
				finally
				{
					stream.Close();
				}

				if (UVData != null)
				{
					return UVData.TexturePath.ToString();
				}
				else
				{
					return String.Empty;
				}
			}

			//Can't use the baked version...
			bakedfilename = filename;

            XmlSerializer serializer = new XmlSerializer(typeof(UVSaveData));
            FileStream xmlstream = null;
            try
            {
                UVSaveData uvdata = new UVSaveData();
                // UVData is replaced before the XML read, so on the fallback path it is never null
                // and an empty TexturePath comes back if both reads fail.
                UVData = new UVXSaveData();
                xmlstream = new FileStream(bakedfilename, FileMode.Open);
                uvdata = (UVSaveData)serializer.Deserialize(xmlstream);
                xmlstream.Close();
                UVData.TexturePath = uvdata.TexturePath;
                foreach (TextureAreaData d in uvdata.UVAreaList)
                {
                    UVData.UVAreaList.Add(d);
                }
                this.BuildTagList();
                return UVData.TexturePath;
            }
            catch (Exception exc)
            {
                if (xmlstream != null)
                {
                    xmlstream.Close();
                }
                // This open is outside any try, so a missing file throws out of loadUVData.
                Stream stream = new FileStream(bakedfilename, FileMode.Open);



				//Cannot make a binary version of the mods, so this is essentially pointless...
                try
                {
                    IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    UVData = (UVXSaveData)formatter.Deserialize(stream);
                    this.BuildTagList();

					loadMask(bakedfilename);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    stream.Close();
                }

                if (UVData != null)
                {
                    return UVData.TexturePath.ToString();
                }
                else
                {
                    return String.Empty;
                }
                
            }
        }


		/// <summary>
		/// The .msk layout is: Int32 count, then for each mask Int32 w, Int32 h and w*h bytes. Read
		/// errors are swallowed; masks read so far stay, and repeated loads append to maskList.
		/// </summary>
		private void loadMask(string filename)
		{
			string mskfilename = filename.Replace(".uvx", ".msk");

			try
			{
				Stream stream = new FileStream(mskfilename, FileMode.Open);
				BinaryReader reader = new BinaryReader(stream);

				int count = reader.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					MaskImage mask = new MaskImage();

					int w = reader.ReadInt32();
					int h = reader.ReadInt32();
					mask.initMask(w, h);

					int dataLength = w * h;
					for (int j = 0; j < dataLength; ++j)
					{
						byte data = reader.ReadByte();
						mask.setData(j, data);
					}

					maskList.Add(mask);
				}

				reader.Close();
				stream.Close();
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Get a spritemask for a particular sprite.
		/// </summary>
		public MaskImage getMask(int tagID, int spriteNo)
		{
			// Tag 0 maps to area 0. A tagID past the end of tagList throws.
			int offset = this.tagList[tagID];

			int maskIndex = offset + spriteNo;

			// An index beyond the area count falls back to mask 0.
			if (maskIndex >= this.UVData.UVAreaList.Count)
			{
				// tag 1 is used for workshop thumbnails, index 0, so there won't be a mask for it
				maskIndex = 0;
			}

			if (maskList != null)
			{
				if (maskList.Count > maskIndex)
				{
					return maskList[maskIndex];
				}
			}
			return null;
		}

        /// <summary>
        /// This is an optimized way of retreiving the correct uv index for certain tags. Usually DLL
        /// </summary>
        public void BuildTagList()
        {
            // Slot 0 is the untagged base and tag n maps to the index of the nth tagged area. For
            // example, tags "", "a", "", "b" give [0,1,3,0]. A null tagString throws.
            int totalTags = 2; // The base is included by default so no point adding a empty
            foreach (TextureAreaData d in UVData.UVAreaList)
            {
                if (d.tagString.Length > 0)
                {
                    totalTags++;
                }
            }
            int j = 0;
            int tagCount = 1;
            tagList = new int[totalTags];
            for (int i = 0; i < totalTags; i++)
            {
                tagList[i] = 0;
            }
            foreach (TextureAreaData d in UVData.UVAreaList)
            {
                if (d.tagString.Length > 0)
                {
                    tagList[tagCount++] = j;
                }
                j++;
                // We record the original sizes of the resized images so that we can calculate the UV locations
                // relative to the original sizes. 
                if (d.oldWidth == -1)
                {
                    // Areas with no recorded original size treat their current size as original
                    // with no corner cut, so later reads never see -1.
                    d.oldWidth = d.width;
                    d.oldHeight = d.height;
                    d.xCorner = 0;
                    d.yCorner = 0;
                }
            }
        }

        public void GetSpriteUVdata(int spriteTag, int spriteTagOfset, ref int width, ref int height)
        {
            // The offset is not checked against how many areas the tag owns, so it can run into
            // the next tag's areas.
            int index = tagList[spriteTag] + spriteTagOfset;
            TextureAreaData d = UVData.UVAreaList[index];

            width = d.width;
            height = d.height;
        }
        public int GetNumSprites()
        {
            return (UVData.UVAreaList.Count);
        }
    }
}
