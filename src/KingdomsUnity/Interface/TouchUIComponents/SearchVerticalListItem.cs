/*
 * Builds a search row. The inherited Text label shows a localized placeholder, and an italic,
 * single-line text box without a background sits at the same position on top of it. Each edit in
 * the box invokes the delegate passed in by the caller, and getText returns the box's current
 * contents. When the box gains focus, the placeholder label is blanked so only the typed text
 * shows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AssetLoading;

using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	//__________________________________________________________________________________________
	//===========================================================================================
	internal class SearchVerticalListItem : VerticalListItem
	{
		CSDTextBoxUnity searchField = new CSDTextBoxUnity();

		//----------------------------------------
		public SearchVerticalListItem(EventHandler onTypeDelegate, string searchString)
			: base()
		{
			Text.Text = SK.Text("TOUCH_X_Search", "Search...");
			AddIcon(GFXLibrary.TouchSearch, false);
			searchField.SetText(searchString);
			searchField.GotFocus += onGotFocus;
			// The handler is assigned rather than added, so the caller's delegate is the only
			// TextChanged handler this row sets.
			searchField.TextChanged = onTypeDelegate;
			searchField.Position = Text.Position;
			searchField.Color = AssetLoader.styleManager.DarkTextColor();
			searchField.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
			searchField.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			searchField.Visible = true;
			searchField.HideBackground = true;
			searchField.DisableNewLines = true;
			addControl(searchField);

			toggle();
		}

		//----------------------------------------
		public override Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
				// Each resize refits the box to run from its X to one padding from the right edge,
				// with one padding trimmed above and below. A row 400 wide with the box at X 60
				// and padding 8 gives a box width of 332.
				searchField.Size = new Size(Width - InterfaceMgr.padding - searchField.X, Height - InterfaceMgr.padding - InterfaceMgr.padding);
			}
		}

		//----------------------------------------
		public string getText()
		{
			return searchField.Text;
		}

		//----------------------------------------
		void onGotFocus(System.Object obj, System.EventArgs args)
		{
			// Only the placeholder label is cleared here; the text box keeps its contents.
			Text.Text = string.Empty;
			UniversalDebugLog.Log("CLEAR DAT SHI");
		}
	}
}
