/*
 * Builds the touch menu of rank milestones. MilestoneData gathers a milestone's texts, rank number
 * and mini tasks from MilestoneManager. MilestoneTask wraps a task description with a completion
 * check that is evaluated on demand. MilestoneItem draws one milestone as a side-menu row.
 * TouchMilestoneMenu creates one data object and one row per RankMilestone value, marks reached
 * ones complete before building each row, and opens a popup with that data on tap.
 */
using System.Collections.Generic;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using KingdomsUnity.Interface.TouchUIComponents;
using AssetLoading;
using System.Drawing.Drawing2D;

namespace KingdomsUnity
{
    /// <summary>
    /// Snapshot of one milestone's display data, taken from MilestoneManager when constructed.
    /// </summary>
    class MilestoneData
    {
        public RankMilestone Milestone { get; private set; }
        public string Title { get; private set; }
        public string Abilities { get; private set; }
        public string CompletedTitle { get; private set; }
        public string UnlockedAbilities { get; private set; }
        public int Rank { get; private set; }
        public List<MilestoneTask> MiniTasks { get; private set; }

        /// <summary>
        /// Settable from outside and false by default. It must be set before a MilestoneItem is
        /// built from this data, because the item reads it only in its constructor.
        /// </summary>
        public bool IsCompleted { get;  set; }

        public MilestoneData(RankMilestone milestone)
        {
            Milestone = milestone;
            Title = MilestoneManager.Instance.GetMilestoneRankTitle(milestone);
            Abilities = MilestoneManager.Instance.GetAbilitiesDescr(milestone);
            CompletedTitle = MilestoneManager.Instance.GetMilestoneCompleteTitle(milestone);
            UnlockedAbilities = MilestoneManager.Instance.GetUnlockedAbilitiesDescr(milestone);
            MiniTasks = MilestoneManager.Instance.GetMilestoneMiniTasks(milestone);
            // The rank shown to the player is the enum's underlying integer value.
            Rank = (int)milestone;
            IsCompleted = false;
        }
    }

    class MilestoneTask
    {

        public delegate bool MilestoneTaskCheck_Delegate();

        MilestoneTaskCheck_Delegate m_milestoneCheckDelegate;
        public string TaskDescription { get; private set; }
        /// <summary>
        /// Runs the check on every read rather than caching it. A missing delegate, or one that
        /// throws, reports false, and a throw is also logged.
        /// </summary>
        public bool IsTaskComplete 
        { 
            get
            {
                try
                {
                    if (m_milestoneCheckDelegate != null)
                    {
                        return m_milestoneCheckDelegate();
                    }
                               
                }
                catch
                {
                    UnityEngine.Debug.Log("MilestoneTask IsCompleteCheck failed.");
                }
                return false;
            }
        }

        public MilestoneTask(string taskDescr, MilestoneTaskCheck_Delegate milestoneCheckDelegate)
        {
            TaskDescription = taskDescr;
            m_milestoneCheckDelegate = milestoneCheckDelegate;
        }

        
    }

    /// <summary>
    /// Row layout: a tick box on the left; rank top-right and title top-left on the upper 45% of
    /// the inner height; a divider under the title; the abilities text in the lower 55%.
    /// </summary>
    class MilestoneItem : SideMenuItem
    {
        public MilestoneData MilestoneData { get; private set; }

        private CSDImage m_image;
        private CSDLabel m_titleLbl;
        private CSDLabel m_rankLbl;
        private CSDLabel m_unlockedAbilitiesLbl;

        public MilestoneItem(MilestoneData milestoneData, Size size)
        {
            MilestoneData = milestoneData;
            Size = size;

            Icon = null;
            Text = string.Empty;

            SetColor(AssetLoader.styleManager.DarkTextColor());
            Alpha = 0.9F;
            
            m_image = new CSDImage();
            // The tick state is fixed at construction; later changes to IsCompleted do not update
            // the image.
            m_image.Image = MilestoneData.IsCompleted ? GFXLibrary.TouchTickboxTicked : GFXLibrary.TouchTickboxUnticked;
            m_image.Size = new Size((int)(Height * 0.75F), (int)(Height * 0.75F));
            m_image.Position = new Point(InterfaceMgr.padding, Height / 2 - m_image.Height / 2);
            this.addControl(m_image);


            m_rankLbl = CSDLabel.LabelText();
            m_rankLbl.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
            m_rankLbl.Font = FontManager.GetFont("Arial", 20 *InterfaceMgr.UIScale, FontStyle.Bold);
            m_rankLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_rankLbl.Text = SK.Text("STATS_CATEGORY_TITLE_RANK", "Rank") + " " + milestoneData.Rank;
            m_rankLbl.Height = (int)((Height - InterfaceMgr.border * 4) * 0.45F);
            // The rank label is sized to its measured text so the title can take all remaining
            // width.
            m_rankLbl.Width = m_rankLbl.TextSize.Width;
            m_rankLbl.Position = new Point(Width - m_rankLbl.Width - InterfaceMgr.padding, InterfaceMgr.border);
            this.addControl(m_rankLbl);


            m_titleLbl = CSDLabel.ButtonText();
            m_titleLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            m_titleLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            m_titleLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_titleLbl.Text = this.MilestoneData.Title;
            // The title fills the space between the tick box and the rank label, minus three
            // paddings, and is shrunk to fit one line.
            m_titleLbl.Width = Width - m_image.Rectangle.Right - m_rankLbl.Width - InterfaceMgr.padding * 3;
            m_titleLbl.Height = (int)((Height - InterfaceMgr.border * 4) * 0.45F);
            m_titleLbl.Position = new Point(m_image.Rectangle.Right + InterfaceMgr.padding, InterfaceMgr.border);
            m_titleLbl.FitTextOnRow();
            
            this.addControl(m_titleLbl);

            // Divider line drawn with a graphic.
            var lineImg = new CSDImage();
            lineImg.Image =  GFXLibrary.panel_black_mid_mid;
            // The divider spans the title and rank widths and starts at the title's left edge,
            // just below it.
            lineImg.Width = m_titleLbl.Width + m_rankLbl.Width;
            lineImg.Position = new Point(m_image.Rectangle.Right + InterfaceMgr.padding,  m_titleLbl.Rectangle.Bottom);
            addControl(lineImg);

            m_unlockedAbilitiesLbl = CSDLabel.LabelText();
            m_unlockedAbilitiesLbl.Alignment =  CSD_Text_Alignment.CENTER_LEFT;
            m_unlockedAbilitiesLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Bold);
            m_unlockedAbilitiesLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_unlockedAbilitiesLbl.Text = this.MilestoneData.Abilities;
            // The abilities label fills the width right of the tick box and the lower 55% share of
            // the inner height. FitTextInSize then scales the text to that box.
            m_unlockedAbilitiesLbl.Size = new Size(Width - m_image.Rectangle.Right - (InterfaceMgr.padding *2), (int)((Height - InterfaceMgr.border * 4) * 0.55F));
            m_unlockedAbilitiesLbl.Position = new Point(m_image.Rectangle.Right + InterfaceMgr.padding, lineImg.Rectangle.Bottom + InterfaceMgr.border);
            m_unlockedAbilitiesLbl.FitTextInSize();

            this.addControl(m_unlockedAbilitiesLbl);


        }
    }

    /// <summary>
    /// Side menu listing the rank milestones, reached ones ticked; a milestone opens its popup.
    /// </summary>
    class TouchMilestoneMenu : TouchSideMenu
    {
        /// <summary>
        /// Rebuilds the whole list on each call, clearing options and content first so rows are
        /// never duplicated.
        /// </summary>
        public void PopulateMenu()
        {
            ClearOptions();
            ClearContent();
            SetTitle(SK.Text("TOUCH_Z_Milestones", "Milestones"));

            foreach (RankMilestone milestone in System.Enum.GetValues(typeof(RankMilestone)))
            {
                MilestoneData data = new MilestoneData(milestone);
                // Completion is queried once per population, so the menu shows the state as of
                // this call.
                data.IsCompleted = MilestoneManager.Instance.IsMilestoneReached(milestone);
                // Each row is as wide as the menu and two text-field heights tall.
                MilestoneItem item = new MilestoneItem(data, new Size(Width, InterfaceMgr.textFieldheight * 2));
                item.setClickDelegate(delegate
                {
                    // Each delegate captures its own iteration's data, so every row opens the
                    // popup for its own milestone.
                    InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenState_MilestonePopup(data, false));
                });
                addItem(item);
            }
        }
    }
}
