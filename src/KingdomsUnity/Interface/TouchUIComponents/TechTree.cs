/*
 * Lays out one category's research as a grid of buttons, one column per depth. initExploreTab
 * takes the category's list from layoutOf and asks opens what each research unlocks. Any research
 * that no listed research opens becomes a root, and placeBranch walks depth-first from each root,
 * appending every research to the column of its depth. The tallest column and the column count
 * then size the cells. Each button stores its research type in Data so that showResearch can open
 * the popover for the tapped one.
 */
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// The research tree of one category: one column per step down the tree, each research a
	/// button naming its level; tapping one opens its details in a popover.
	/// </summary>
	class TechTree : CSDControl
	{
		public void initExploreTab(ResearchData.Category category)
		{
			clearControls();

			// The layout's order decides which roots are walked first and so the top-to-bottom
			// order inside each column.
			List<int> types = new List<int>(layoutOf(category));
			Dictionary<int, List<int>> children = new Dictionary<int, List<int>>();
			HashSet<int> opened = new HashSet<int>();
			foreach (int type in types)
			{
				// The children map holds only researches from the layout, while opened gathers
				// everything they unlock; a type missing from opened has no parent here and is
				// treated as a root.
				children[type] = opens(type);
				opened.UnionWith(children[type]);
			}

			// Each research sits one column right of the research that opens it.
			HashSet<int> placed = new HashSet<int>();
			List<List<int>> columns = new List<List<int>>();
			foreach (int type in types)
			{
				if (!opened.Contains(type))
					placeBranch(type, 0, children, placed, columns);
			}

			// Starting rows at 1 and clamping the column count to 1 keep both divisions from
			// dividing by zero when no research is placed. For example, with Width 600, three
			// columns and a tallest column of 4 on Height 400, the cells are 200 by 100.
			int rows = 1;
			foreach (List<int> c in columns)
				rows = System.Math.Max(rows, c.Count);
			int cellWidth = Width / System.Math.Max(1, columns.Count);
			int cellHeight = Height / rows;

			ResearchData research = GameEngine.Instance.World.UserResearchData;
			for (int x = 0; x < columns.Count; x++)
			{
				for (int y = 0; y < columns[x].Count; y++)
				{
					int type = columns[x][y];
					int level = research.research[type];
					// The button is smaller than its cell by the padding, which leaves a gap
					// between neighbours.
					CSDButton node = CSDButton.StandardButton(cellWidth - InterfaceMgr.padding, cellHeight - InterfaceMgr.padding);
					node.Position = new Point(x * cellWidth, y * cellHeight);
					node.Text.Text = ResearchData.getResearchName(type) + "\n" + level + "/" + ResearchData.getNumLevels(type);
					node.Text.FitTextInSize();
					// Any research with at least one level gets the confirm colour; unstarted ones
					// keep the normal colour.
					node.SetColor(level > 0 ? AssetLoader.styleManager.ButtonConfirmColor() : AssetLoader.styleManager.ButtonNormalColor());
					node.Data = type;
					node.setClickDelegate(showResearch);
					addControl(node);
				}
			}
		}

		/// <summary>
		/// Industry, Military and Food each have their own array, and every other category takes
		/// the education layout, using the second one only when Alternate_Ruleset is 1.
		/// </summary>
		private static int[] layoutOf(ResearchData.Category category)
		{
			switch (category)
			{
				case ResearchData.Category.Industry:
					return ResearchData.industryResearchLayout;
				case ResearchData.Category.Military:
					return ResearchData.militaryResearchLayout;
				case ResearchData.Category.Food:
					return ResearchData.farmingResearchLayout;
				default:
					return GameEngine.Instance.LocalWorldData.Alternate_Ruleset != 1 ? ResearchData.educationResearchLayout : ResearchData.educationResearchLayout2;
			}
		}

		/// <summary>
		/// Every research that any level of type opens.
		/// </summary>
		private static List<int> opens(int type)
		{
			List<int> opened = new List<int>();
			for (int level = 1; level <= ResearchData.getNumLevels(type); level++)
			{
				// getOpenedResearch returns one research and may write up to three more through
				// the refs. Starting them at -1 lets negative values be skipped, and duplicates
				// across levels are added only once.
				int b1 = -1, b2 = -1, b3 = -1;
				int first = ResearchData.getOpenedResearch(type, level, GameEngine.Instance.LocalWorldData.Alternate_Ruleset, ref b1, ref b2, ref b3);
				foreach (int child in new int[] { first, b1, b2, b3 })
				{
					if (child >= 0 && !opened.Contains(child))
						opened.Add(child);
				}
			}
			return opened;
		}

		/// <summary>
		/// placed.Add fails for a research already placed, so a research opened by two parents
		/// keeps its first position and is not walked again. For example, if A opens B then C and B
		/// opens C, the result is A in column 0, B in column 1 and C in column 2. Children outside
		/// the layout have no children entry and are skipped.
		/// </summary>
		private static void placeBranch(int type, int depth, Dictionary<int, List<int>> children, HashSet<int> placed, List<List<int>> columns)
		{
			if (!placed.Add(type))
				return;
			while (columns.Count <= depth)
				columns.Add(new List<int>());
			columns[depth].Add(type);
			foreach (int child in children[type])
			{
				if (children.ContainsKey(child))
					placeBranch(child, depth + 1, children, placed, columns);
			}
		}

		private void showResearch()
		{
			// The tapped control is read first; when it is null, only the close happens and no
			// popover opens.
			CSDControl anchor = StaticClickedControl;
			InterfaceMgr.Instance.closePopover();
			if (anchor == null)
				return;
			int type = anchor.Data;
			Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(anchor.DrawRectangle, true);
			popover.AttachLayout(new ResearchItemPopoverLayout(type, GameEngine.Instance.World.UserResearchData.research[type]));
		}
	}
}
