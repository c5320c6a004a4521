/*
 * Base class for every touch-interface screen state: subclasses build their controls in EnterState
 * and remove them in ExitState on the panel they are given, and they can override the per-frame
 * and per-tick hooks. A state can keep a link to the state it was opened from, set with
 * SetBackState and read back with GetPreviousState. Controls registered through enableControl,
 * plus an optional docked menu, make up the area IsOverUI reports as UI. The protected helpers
 * switch the main tab bar and village tab bar, then set GameState.MainState to match the chosen
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms.Unity.Game;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.Screens
{
    public abstract class ScreenState
    {
        /// <summary>
        /// Only the protected constructor and subclasses set this; outside code reads it through
        /// isDXInputDisabled.
        /// </summary>
        protected bool ignoreDXInput = false;
        public bool ignoreEscape = false;


        /// <summary>
        /// Stays null until SetBackState is called; GetPreviousState returns it as stored.
        /// </summary>
        private ScreenState m_previousState;


        /// <summary>
        /// Null until enableDockedMenu runs, so IsOverUI checks for null before asking the menu.
        /// </summary>
        protected IDockedTouchMenu dockedMenu = null;

        /// <summary>
        /// Leaves ignoreDXInput at its default of false.
        /// </summary>
        public ScreenState()
        {
        }

        /// <summary>
        /// A state that ignores map input from the start, as a popup does.
        /// </summary>
        protected ScreenState(bool ignoreDXInput)
        {
            this.ignoreDXInput = ignoreDXInput;
        }

        /// <summary>
        /// Subclasses build and show their screen's controls on the given panel here.
        /// </summary>
        public abstract void EnterState(TouchInterfacePanel panel);

        /// <summary>
        /// Subclasses take down what EnterState set up on the same panel.
        /// </summary>
        public abstract void ExitState(TouchInterfacePanel panel);

        public bool isDXInputDisabled() { return ignoreDXInput; }

        /// <summary>
        /// Stores the reference as given, with no check, so passing null clears the back link.
        /// </summary>
        public void SetBackState(ScreenState previous)
        {
            m_previousState = previous;
        }

        /// <summary>
        /// The base version returns whatever SetBackState last stored, or null if it was never
        /// called.
        /// </summary>
        public virtual ScreenState GetPreviousState()
        {
            //if any methods are overriding this, this value better be valid!
            return m_previousState;
        }

        /// <summary>
        /// Empty by default, so overriding it is optional.
        /// </summary>
        public virtual void PerFrameUpdate(TouchInterfacePanel panel)
        {
        }

        /// <summary>
        /// Empty by default, so overriding it is optional.
        /// </summary>
        public virtual void PerTickUpdate(TouchInterfacePanel panel)
        {
        }

        /// <summary>
        /// Checks whether the mouse is over any clickable UI element. Any control added to the 'clickables' list
        /// will be checked.
        /// </summary>
        /// <param name="mousePos"></param>
        /// <returns></returns>
        public virtual bool IsOverUI(System.Drawing.Point mousePos)
        {
            // Check clickable controls
            foreach (CSDControl control in clickableControls)
            {
                // Uses each control's DrawRectangle and returns on the first hit; Visible is not
                // checked, so a control stays hit-testable while it is in the list.
                if (control.DrawRectangle.Contains(mousePos))
                    return true;
            }

            // Check the docked menu, too
            if (dockedMenu != null && dockedMenu.isOver(mousePos))
                return true;

            // Reached when no registered control and no docked menu contain the point, including
            // when the list is empty.
            return false;
        }

        /// <summary>
        /// Filled only through enableControl in this class; nothing here removes entries.
        /// </summary>
        protected List<CSDControl> clickableControls = new List<CSDControl>();

        /// <summary>
        /// Shows the control and registers it for IsOverUI; calling it twice for one control adds
        /// it twice, which does not change the any-match result.
        /// </summary>
        protected void enableControl(CSDControl control)
        {
            control.Visible = true;
            clickableControls.Add(control);
        }

        /// <summary>
        /// Replaces any earlier docked menu reference without hiding that menu; menu must be
        /// non-null because Show is called on it directly.
        /// </summary>
        protected void enableDockedMenu(IDockedTouchMenu menu, bool revealEffect)
        {
            dockedMenu = menu;
            dockedMenu.Show(revealEffect);
        }

        #region Tab Changing

        /// <summary>
        /// Plays the interface sound, selects main tab 2 and village tab 0, then sets CITY_VIEW;
        /// each tab is changed only when it is not already current.
        /// </summary>
        protected void makeSureCapitalIsShowing()
        {
            GameEngine.Instance.playInterfaceSound("WorldMapScreen_village_left");
            if (InterfaceMgr.Instance.getMainTabBar().getCurrentTab() != 2)
            {
                InterfaceMgr.Instance.getMainTabBar().changeTab(2);
            }
            if (InterfaceMgr.Instance.getVillageTabBar().getCurrentTab() != 0)
            {
                InterfaceMgr.Instance.getVillageTabBar().changeTab(0);
            }
            Kingdoms.Unity.Game.GameState.getInstance().MainState = Kingdoms.Unity.Game.GameState.MainGameState.CITY_VIEW;
        }

        /// <summary>
        /// Same steps as the capital version, but selects main tab 1, plays no sound, and sets
        /// CITY_VIEW.
        /// </summary>
        protected void makeSureVillageIsShowing()
        {
            if (InterfaceMgr.Instance.getMainTabBar().getCurrentTab() != 1)
            {
                InterfaceMgr.Instance.getMainTabBar().changeTab(1);
            }
            if(InterfaceMgr.Instance.getVillageTabBar().getCurrentTab() != 0)
            {
                InterfaceMgr.Instance.getVillageTabBar().changeTab(0);
            }
            Kingdoms.Unity.Game.GameState.getInstance().MainState = Kingdoms.Unity.Game.GameState.MainGameState.CITY_VIEW;
        }

        /// <summary>
        /// Selects main tab 1 and village tab 1, sets CASTLE_VIEW, then rebuilds the castle display
        /// if a castle is loaded.
        /// </summary>
        protected void makeSureCastleIsShowing()
        {
            if (InterfaceMgr.Instance.getMainTabBar().getCurrentTab() != 1)
            {
                InterfaceMgr.Instance.getMainTabBar().changeTab(1);
            }
            if (InterfaceMgr.Instance.getVillageTabBar().getCurrentTab() != 1)
            {
                InterfaceMgr.Instance.getVillageTabBar().changeTab(1);
            }
            Kingdoms.Unity.Game.GameState.getInstance().MainState = Kingdoms.Unity.Game.GameState.MainGameState.CASTLE_VIEW;

            if (GameEngine.Instance.Castle != null)
            {
                // Order matters here: surround sprites are created, the layout is recalculated,
                // and the map is then moved by (0, 0).
                GameEngine.Instance.Castle.createSurroundSprites();
                GameEngine.Instance.Castle.recalcCastleLayout();
                GameEngine.Instance.Castle.moveMap(0, 0);
            }
        }

        /// <summary>
        /// Same steps as makeSureCastleIsShowing, but on main tab 2.
        /// </summary>
        protected void makeSureCapitalCastleIsShowing()
        {
            if (InterfaceMgr.Instance.getMainTabBar().getCurrentTab() != 2)
            {
                InterfaceMgr.Instance.getMainTabBar().changeTab(2);
            }
            if (InterfaceMgr.Instance.getVillageTabBar().getCurrentTab() != 1)
            {
                InterfaceMgr.Instance.getVillageTabBar().changeTab(1);
            }
            Kingdoms.Unity.Game.GameState.getInstance().MainState = Kingdoms.Unity.Game.GameState.MainGameState.CASTLE_VIEW;

            if (GameEngine.Instance.Castle != null)
            {
                GameEngine.Instance.Castle.createSurroundSprites();
                GameEngine.Instance.Castle.recalcCastleLayout();
                GameEngine.Instance.Castle.moveMap(0, 0);
            }
        }

        /// <summary>
        /// Clears all sprites first. The tab change runs only when MainState is not already
        /// WORLD_VIEW, but the display mode is set on every call.
        /// </summary>
        protected void makeSureWorldIsShowing()
        {
            DXGraphics.UnitySpriteRenderer.Instance.ClearSprites();
            if (Kingdoms.Unity.Game.GameState.getInstance().MainState != Kingdoms.Unity.Game.GameState.MainGameState.WORLD_VIEW)
            {
                InterfaceMgr.Instance.getMainTabBar().changeTab(0);
                GameEngine.Instance.mainTabChange(0);
            }
            GameEngine.Instance.GameDisplayMode = GameEngine.GameDisplays.DISPLAY_WORLD;
        }

        #endregion

        /// <summary>
        /// Drops the class-name prefix, so a class named ScreenState_Store prints as "Store"; every
        /// occurrence of the prefix is removed.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name.Replace("ScreenState_", string.Empty);
        }
    }
}
