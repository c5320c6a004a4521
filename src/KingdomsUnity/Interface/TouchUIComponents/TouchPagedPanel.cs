/*
 * A dark-tinted panel that groups controls into numbered pages, each a child background image, and
 * flips between them with arrow buttons placed just below its bottom edge. Showing a page makes it
 * visible and asks any shield thumbnails on it to render. Every other page is hidden and its
 * thumbnails are destroyed. Page navigation assumes the page keys run contiguously from 0.
 */
using UnityEngine;
using Kingdoms;
using AssetLoading;
using System.Collections.Generic;
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
namespace KingdomsUnity.Interface.TouchUIComponents{
	public class TouchPagedPanel: Kingdoms.CustomSelfDrawPanel.CSDImage{
		
		public string Title= string.Empty;
		public int ID;
		public Kingdoms.TouchSmallButton PrevPageButton;
		public Kingdoms.TouchSmallButton NextPageButton;
		public int CurrentPageIndex;
		public BaseImage Thumbnail = new BaseImage();
		public Dictionary<int, Kingdoms.CustomSelfDrawPanel.CSDControl> Pages = new Dictionary<int, Kingdoms.CustomSelfDrawPanel.CSDControl>();
		public TouchPagedPanel () : base()
		{
			image = (UnityImage)AssetLoader.styleManager.DarkTint();
			
			PrevPageButton = new Kingdoms.TouchSmallButton(GFXLibrary.TouchArrowLeft, PreviousPage);
			PrevPageButton.SetIconOnly();
			PrevPageButton.Position = new System.Drawing.Point(0,0);
			addControl(PrevPageButton);
			PrevPageButton.Enabled = false;
			
			NextPageButton = new Kingdoms.TouchSmallButton(GFXLibrary.TouchArrowRight, NextPage);
			NextPageButton.SetIconOnly();
			NextPageButton.Position = new System.Drawing.Point(0,0);
			addControl(NextPageButton);
		}
		
		/// <summary>
		/// Setting Size resizes every existing page to match and moves both arrows under the panel,
		/// with the next arrow right-aligned. TotalSize therefore reaches down to the bottom of
		/// that arrow row.
		/// </summary>
		public override Size Size {
			get {
				return base.Size;
			}
			set {
				base.Size = value;
				foreach(Kingdoms.CustomSelfDrawPanel.CSDControl page in Pages.Values){
					page.Size=value;
				}
				
				PrevPageButton.Y = Height;
				NextPageButton.Y = Height;
				NextPageButton.X = Width - NextPageButton.Width;
			}
		}
		
		public Size TotalSize {
			get{ return new Size(Width, PrevPageButton.Rectangle.Bottom);}
		}
		
		public void Show(){
			CurrentPageIndex = 0;
			OnPageChanged();
			Visible = true;
		}
		
		public void Hide(){
			// A page index of -1 matches no page that AddItem created with a non-negative key, so
			// OnPageChanged hides every such page and destroys its thumbnails.
			CurrentPageIndex = -1;
			OnPageChanged();
			Visible = false;
		}
		
		public void SetThumbnail(BaseImage img){
			Thumbnail = img;
		}
		
		public void AddItem(Kingdoms.CustomSelfDrawPanel.CSDControl item, int page){
			if (Pages.ContainsKey(page) == false){
				//create missing page
				Kingdoms.CustomSelfDrawPanel.CSDImage bg = new Kingdoms.CustomSelfDrawPanel.CSDImage();
				bg.Image = (UnityImage)AssetLoader.styleManager.DarkTint();
				// A new page takes the panel's current size and is visible only if it is the
				// current page; adding the same control to a page twice is ignored.
				bg.Size = this.Size;
				bg.Position = System.Drawing.Point.Empty;
				addControl(bg);
				Pages.Add(page, bg);
				bg.Visible = CurrentPageIndex == page;
			}
			if (Pages[page].Controls.Contains(item) == false){
				Pages[page].addControl(item);
			}
			
			NextPageButton.Enabled = (Pages.Count > CurrentPageIndex+1);
		}
		
		public void NextPage(){
			if (CurrentPageIndex >= Pages.Count-1) return;
			
			CurrentPageIndex ++;
			OnPageChanged();
		}
		
		public void PreviousPage(){
			if (CurrentPageIndex == 0) return;
			
			CurrentPageIndex --;
			OnPageChanged();
			
		}
		
		public void Reset(){
			CurrentPageIndex =0;
			foreach(KeyValuePair<int, Kingdoms.CustomSelfDrawPanel.CSDControl> kvp in Pages){
				// Reset only toggles visibility and the arrows; unlike OnPageChanged, it neither
				// renders nor destroys thumbnails.
				kvp.Value.Visible  = CurrentPageIndex == kvp.Key;
			}
			PrevPageButton.Enabled = false;
			NextPageButton.Enabled = Pages.Count > 1;
		}
		
		public void OnPageChanged(){
			int itemIndex = 0;
			foreach(KeyValuePair<int, Kingdoms.CustomSelfDrawPanel.CSDControl> kvp in Pages){
				if (CurrentPageIndex == kvp.Key){
					kvp.Value.Visible = true;
					// itemIndex counts every control on the page, not just thumbnails, so the
					// third control receives 0.06.
					foreach(Kingdoms.CustomSelfDrawPanel.CSDControl item in kvp.Value.Controls){
						if (item is TouchShieldThumbnail){
							((TouchShieldThumbnail)item).RenderElement(itemIndex * 0.03f);
						}
						itemIndex ++;
					}
				}
				else{
					kvp.Value.Visible = false;
					
					foreach(Kingdoms.CustomSelfDrawPanel.CSDControl item in kvp.Value.Controls){
						if (item is TouchShieldThumbnail){
							((TouchShieldThumbnail)item).DestroyElement();
						}
					}
				}
			}
			// Each arrow is enabled by whether a neighbouring page key exists.
			NextPageButton.Enabled = Pages.ContainsKey(CurrentPageIndex+1);
			PrevPageButton.Enabled = Pages.ContainsKey(CurrentPageIndex-1);
		}
		
	}
}
