/*
 * Hosts several TouchPagedPanel instances behind a header row of icon buttons, one per page ID.
 * AddPage grows the panel and the page container to fit the largest page plus the header, appends
 * a tab button and hides the new page. Selecting a tab shows its page, hides the rest, highlights
 * its button and reports the tab ID through the last delegate registered by AddPage.
 */
using UnityEngine;
using AssetLoading;
using Kingdoms;
using System.Collections.Generic;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
namespace KingdomsUnity.Interface.TouchUIComponents{
	public class TouchTabbedPanel: Kingdoms.CustomSelfDrawPanel.CSDImage	{
		
		public delegate void TabChangeDelegate(int tabID);
		public TabChangeDelegate m_TabChangeDelegate;
		
		public Dictionary<int, TouchPagedPanel> Pages = new Dictionary<int, TouchPagedPanel>();
		public List<Kingdoms.TouchSmallButton> TabButtons = new List<Kingdoms.TouchSmallButton>();
		Kingdoms.CustomSelfDrawPanel.CSDImage m_headerBackground = new Kingdoms.CustomSelfDrawPanel.CSDImage();
		Kingdoms.CustomSelfDrawPanel.CSDControl m_pageContainer = new Kingdoms.CustomSelfDrawPanel.CSDControl();
		
		public TouchTabbedPanel():base(){
			image = (UnityImage)AssetLoader.styleManager.DarkTint();
			
			m_headerBackground.Image = (UnityImage)AssetLoader.styleManager.ButtonNormal();
			m_headerBackground.Position = System.Drawing.Point.Empty;
			m_headerBackground.Size = new System.Drawing.Size(0,InterfaceMgr.minButtonSize.Height);
			addControl(m_headerBackground);
			
			m_pageContainer.Size = System.Drawing.Size.Empty;
			// The container starts directly under the header, whose height stays at the minimum
			// button height.
			m_pageContainer.Position = new System.Drawing.Point(0, m_headerBackground.Rectangle.Bottom);
			addControl(m_pageContainer);
		}
		
		public void AddPage(TouchPagedPanel page, TabChangeDelegate onTabChanged){	
			// A page whose ID is already present is ignored, and no new tab button is added.
			if (Pages.ContainsKey(page.ID)) return;
			
			Pages.Add(page.ID, page);
			this.Size = new System.Drawing.Size(
				Mathf.Max(page.TotalSize.Width, Width),
				Mathf.Max( page.TotalSize.Height + m_headerBackground.Height, Height));
			invalidate();		
			
			page.Position = new System.Drawing.Point(0,0);
			m_pageContainer.addControl(page);
			
			m_pageContainer.Size = new System.Drawing.Size(
				Mathf.Max(page.TotalSize.Width, m_pageContainer.Width),
				Mathf.Max( page.TotalSize.Height, m_pageContainer.Height));
			
			Kingdoms.TouchSmallButton thumbnail = new Kingdoms.TouchSmallButton(page.Thumbnail, OnTabSelected);
			// OnTabSelected reads this page ID back from the clicked control.
			thumbnail.Data = page.ID;
			TabButtons.Add(thumbnail);
			thumbnail.SetIconOnly();
			// Each button is placed a border gap to the right of the header's current width, then
			// the header widens to that button's right edge. The first button starts at the border
			// because the header begins at width zero.
			thumbnail.Position = new System.Drawing.Point(m_headerBackground.Width + InterfaceMgr.border,0);
			m_headerBackground.addControl(thumbnail);
			m_headerBackground.Size = new System.Drawing.Size(thumbnail.Rectangle.Right, InterfaceMgr.minButtonSize.Height);
			
			page.Hide();
			// Each AddPage call replaces the delegate, so only the last onTabChanged passed in is
			// used.
			m_TabChangeDelegate = onTabChanged;
			invalidate();
		}
		
		public void ResetTab(){
			if (Pages.Count>0){
				foreach(TouchPagedPanel page in Pages.Values){
					page.Hide();
					page.Reset();
				}
				// Pages[0] looks up page ID 0, so a page with that ID must exist; the button
				// highlighted is the first one added.
				Pages[0].Show();
				foreach(TouchSmallButton btn in TabButtons){
					btn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
				}
				TabButtons[0].SetColor(AssetLoader.styleManager.ButtonConfirmColor());
				if (m_TabChangeDelegate!=null) m_TabChangeDelegate(0);
				
			}
			
		}
		
		public void OnTabSelected(){
			int tabID = Kingdoms.CustomSelfDrawPanel.StaticClickedControl.Data;
			foreach(TouchPagedPanel page in Pages.Values){
				if (page.ID==tabID){
					page.Show();
				}
				else page.Hide();
			}
			foreach(TouchSmallButton btn in TabButtons){
				if (btn.Data == tabID){
					btn.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
				}
				else{					
					btn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
				}
			}
			
			if (m_TabChangeDelegate!=null) m_TabChangeDelegate(tabID);
		}
		
		public void ClearTabs(){
			// Removes controls and lookups and resets the header width; the panel size is left as it was.
			m_pageContainer.clearControls();
			m_headerBackground.clearControls();
			m_headerBackground.Size = new System.Drawing.Size(0,InterfaceMgr.minButtonSize.Height);
			Pages.Clear();
			TabButtons.Clear();
		}
		
	}
}
