/*
 * Handles server replies for tutorial and quest progress, holds map-wide static settings and
 * colour tables, and defines the nested data types for armies, fireworks, map text and region
 * polygons. Quest flow: a played card is mapped to an objective, handleQuestObjectiveHappening
 * sends that objective to the server once (tracked in QuestObjectivesSent), and
 * FlagQuestObjectiveCompleteCallBack records the quest and may force the tutorial to show.
 * LocalArmyData is set up by createJourney, which moves server times onto the local DXTimer clock,
 * then is stepped by updatePosition using the shared static groupCurrentTime. WorldPointList
 * answers point-in-region queries from its border list, but only after its bounding box has been
 * grown by updateBounds or updateBoundsFromTriangles.
 */
namespace Kingdoms
{
    using CommonTypes;
    using DXGraphics;
    using WelneVan;
    using WelneVan.Unity.XMLRPC;
    using Kingdoms.Unity.Helper;
    using Kingdoms.Unity.SVG;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using UnityEngine;
    using Color = System.Drawing.Color;

    public partial class WorldMap
    {
        /// <summary>
        /// Server reply to a tutorial command. On success it stores the new tutorial info and
        /// refreshes the quest panel if that panel is on screen. Stage -1 flags tutorial army
        /// selection, asks the world for new attack armies and shows an alert. The reply also
        /// chains further steps: a non-zero targetTutorialStage calls advanceTutorialTo again, so a
        /// multi-stage advance is driven through repeated replies.
        /// </summary>
        public void TutorialCommandCallback(TutorialCommand_ReturnType returnData)
        {
            // Cleared before the success check so a failed reply does not leave the advance stuck
            // as in progress.
            this.inTutorialAdvance = false;
            if (returnData.Success)
            {
                this.setTutorialInfo(returnData.m_tutorialInfo);
                if (GameEngine.Instance.GameDisplayMode == GameEngine.GameDisplays.DISPLAY_QUESTS)
                {
                    InterfaceMgr.Instance.reloadQuestPanel();
                }
                // The null check comes first because setTutorialInfo may have been given a null
                // info object.
                if ((returnData.m_tutorialInfo != null) && (returnData.m_tutorialInfo.tutorialStage == -1))
                {
                    this.doSelectTutorialArmy = true;
                    GameEngine.Instance.World.getArmiesIfNewAttacks();
                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_AwaitingAttack", "Awaiting attack"));
                }
            }
            UniversalDebugLog.Log("TUTORIAL STAGE: " + this.getTutorialStage() + " returndata " + returnData.Success);
            if (this.targetTutorialStage != 0)
            {
                this.advanceTutorialTo(this.targetTutorialStage);
            }
        }

        /// <summary>
        /// Reports a quest objective to the server at most once per objective. It returns early if
        /// the objective maps to no quest (negative), if there is no tutorial info or active-quest
        /// list, or if the objective is already marked in QuestObjectivesSent. Otherwise the
        /// request goes out only when the objective's quest is in questsActive.
        /// </summary>
        public void handleQuestObjectiveHappening(int objective)
        {
            int questFromObjectiveFlag = Quests.getQuestFromObjectiveFlag(objective);
            if (questFromObjectiveFlag < 0)
            {
                return;
            }
            if (this.m_tutorialInfo == null || this.m_tutorialInfo.questsActive == null)
            {
                return;
            }
            // A non-null entry means the objective was already sent by an earlier call; setting it
            // to 1 below is what makes later calls stop here.
            if (QuestObjectivesSent[objective] != null)
            {
                return;
            }
            foreach (int activeQuest in this.m_tutorialInfo.questsActive)
            {
                if (activeQuest == questFromObjectiveFlag)
                {
                    // The callback is registered right before each request so the reply is routed
                    // to FlagQuestObjectiveCompleteCallBack.
                    RemoteServices.Instance.set_FlagQuestObjectiveComplete_UserCallBack(new RemoteServices.FlagQuestObjectiveComplete_UserCallBack(this.FlagQuestObjectiveCompleteCallBack));
                    RemoteServices.Instance.FlagQuestObjectiveComplete(objective);
                    this.QuestObjectivesSent[objective] = 1;
                    break;
                }
            }
            // These two objectives are also sent when their quest is not active, as long as the
            // quest is not in questsCompleted.
            if ((objective == 10005) || (objective == 10002))
            {
                bool alreadyCompleted = false;
                foreach (int completedQuest in this.m_tutorialInfo.questsCompleted)
                {
                    if (completedQuest == questFromObjectiveFlag)
                    {
                        alreadyCompleted = true;
                        break;
                    }
                }
                if (!alreadyCompleted)
                {
                    RemoteServices.Instance.set_FlagQuestObjectiveComplete_UserCallBack(new RemoteServices.FlagQuestObjectiveComplete_UserCallBack(this.FlagQuestObjectiveCompleteCallBack));
                    RemoteServices.Instance.FlagQuestObjectiveComplete(objective);
                    this.QuestObjectivesSent[objective] = 1;
                }
            }
        }

        /// <summary>
        /// Server reply to a flagged objective. Only a successful reply with a non-negative
        /// objective that maps to a quest is recorded; that quest id (not the objective id) goes
        /// into tutorialQuestsObjectivesComplete and is then checked against the current tutorial
        /// stage.
        /// </summary>
        private void FlagQuestObjectiveCompleteCallBack(FlagQuestObjectiveComplete_ReturnType returnData)
        {
            if (returnData.Success)
            {
                int objectiveCompleted = returnData.objectiveCompleted;
                if (objectiveCompleted >= 0)
                {
                    int item = Quests.getQuestFromObjectiveFlag(objectiveCompleted);
                    if (item >= 0)
                    {
                        this.tutorialQuestsObjectivesComplete.Add(item);
                        this.TutorialQuestCompleted(item);
                    }
                }
            }
        }

        /// <summary>
        /// Forces the tutorial display only when the quest belongs to the tutorial stage the player
        /// is currently on; a negative stage from Tutorials means the quest has no stage and
        /// nothing happens.
        /// </summary>
        public void TutorialQuestCompleted(int quest)
        {
            int questsTutorialStage = Tutorials.getQuestsTutorialStage(quest);
            if ((questsTutorialStage >= 0) && (questsTutorialStage == this.getTutorialStage()))
            {
                this.forceTutorialToBeShown();
            }
        }

        public int NumVacationsAvailable
        {
            get
            {
                return this.numVacationsAvailable;
            }
            set
            {
                this.numVacationsAvailable = value;
            }
        }

        /// <summary>
        /// Maps a played card type to an objective; card types not listed leave objective at -1 and
        /// the method does nothing. Example: card type 0xc82 gives objective 10005, which is passed
        /// to handleQuestObjectiveHappening. The quest panel reload runs even if the objective had
        /// already been sent before.
        /// </summary>
        public void handleQuestObjectiveHappening_PlayedCard(int cardType)
        {
            int objective = -1;
            switch (cardType)
            {
                case 0x301:
                case 770:
                case 0xb86:
                    objective = 10002;
                    break;

                case 0xc81:
                case 0xc82:
                case 0xc83:
                    objective = 10005;
                    break;
            }
            if (objective >= 0)
            {
                this.handleQuestObjectiveHappening(objective);
                if (GameEngine.Instance.GameDisplayMode == GameEngine.GameDisplays.DISPLAY_QUESTS)
                {
                    InterfaceMgr.Instance.reloadQuestPanel();
                }
            }
        }

        /// <summary>
        /// Asks the server whether a quest's objective is done; the answer arrives in
        /// CheckQuestObjectiveCompleteCallBack.
        /// </summary>
        public void checkQuestObjectiveComplete(int quest)
        {
            RemoteServices.Instance.set_CheckQuestObjectiveComplete_UserCallBack(new RemoteServices.CheckQuestObjectiveComplete_UserCallBack(this.CheckQuestObjectiveCompleteCallBack));
            RemoteServices.Instance.CheckQuestObjectiveComplete(quest);
        }

        /// <summary>
        /// Unlike FlagQuestObjectiveCompleteCallBack, the returned value is already a quest id, so
        /// it is stored without mapping and no tutorial check follows.
        /// </summary>
        private void CheckQuestObjectiveCompleteCallBack(CheckQuestObjectiveComplete_ReturnType returnData)
        {
            if (returnData.Success)
            {
                int questCompleted = returnData.questCompleted;
                if (questCompleted >= 0)
                {
                    this.tutorialQuestsObjectivesComplete.Add(questCompleted);
                }
            }
        }

        /// <summary>
        /// Records a quest locally without contacting the server.
        /// </summary>
        public void addCompletedQuestObjectives(int quest)
        {
            this.tutorialQuestsObjectivesComplete.Add(quest);
        }

        public bool VacationNot30Days
        {
            get
            {
                return this.vacationNot30Days;
            }
            set
            {
                this.vacationNot30Days = value;
            }
        }

        /// <summary>
        /// Static, so the mode is shared by every WorldMap instance; MIXED is the starting value.
        /// </summary>
        public static MapPolyMode PolyMode = MapPolyMode.MIXED;

        public static bool SHOW_CAPITAL_NAMES = true;

        /// <summary>
        /// Four palettes of 21 opaque colours each, so any index from 0 to 20 is valid in all four.
        /// </summary>
        private static Color[] m_paletteOriginal = new Color[] { Color.FromArgb(0xff, 0xa9, 0xca, 0x95), Color.FromArgb(0xff, 0xec, 20, 20), Color.FromArgb(0xff, 0xec, 0x80, 20), Color.FromArgb(0xff, 240, 240, 0x19), Color.FromArgb(0xff, 0x16, 0xec, 0x16), Color.FromArgb(0xff, 4, 200, 200), Color.FromArgb(0xff, 2, 2, 0xbc), Color.FromArgb(0xff, 0x9b, 0x44, 0xc4), Color.FromArgb(0xff, 0xf1, 0x7b, 0xb1), Color.FromArgb(0xff, 0xe7, 0xe7, 0xe7), Color.FromArgb(0xff, 0x29, 0x29, 0x30), Color.FromArgb(0xff, 0x7f, 0x7f, 0x7f), Color.FromArgb(0xff, 0x6d, 0x67, 3), Color.FromArgb(0xff, 2, 0x5e, 0x2e), Color.FromArgb(0xff, 3, 0x5c, 0x7d), Color.FromArgb(0xff, 0x3a, 0xa2, 230), Color.FromArgb(0xff, 0x9d, 0x2a, 0x29), Color.FromArgb(0xff, 0x86, 0x59, 0x2e), Color.FromArgb(0xff, 0xc2, 0xc2, 0x52), Color.FromArgb(0xff, 0x54, 3, 0xcf), Color.FromArgb(0xff, 210, 0xaf, 0xe2) };
        private static Color[] m_paletteAlternative = new Color[] { Color.FromArgb(0xff, 0x86, 0xc7, 0x55), Color.FromArgb(0xff, 0xb7, 0x5d, 0x35), Color.FromArgb(0xff, 0xd9, 0x83, 0x5e), Color.FromArgb(0xff, 0xff, 0xef, 0x91), Color.FromArgb(0xff, 80, 0xb5, 0x4d), Color.FromArgb(0xff, 0x98, 0xcb, 0xc7), Color.FromArgb(0xff, 0x19, 0x1c, 0x62), Color.FromArgb(0xff, 0x8a, 0x41, 0x90), Color.FromArgb(0xff, 0xff, 0xc2, 0xc2), Color.FromArgb(0xff, 0xdf, 230, 0xda), Color.FromArgb(0xff, 0x25, 0x26, 0x24), Color.FromArgb(0xff, 0x7c, 0x80, 0x79), Color.FromArgb(0xff, 0x8f, 120, 0x15), Color.FromArgb(0xff, 0, 0x5f, 0x3b), Color.FromArgb(0xff, 1, 0x49, 0x7e), Color.FromArgb(0xff, 0x6a, 120, 170), Color.FromArgb(0xff, 0x8e, 0x39, 20), Color.FromArgb(0xff, 0xb7, 0x83, 0x35), Color.FromArgb(0xff, 0xa8, 0xb7, 0x35), Color.FromArgb(0xff, 0x58, 0x2c, 0x7d), Color.FromArgb(0xff, 0xc9, 0x9c, 0xcd) };
        private static Color[] m_paletteVivid = new Color[] { Color.FromArgb(0xff, 0xc2, 0xc3, 0x34), Color.FromArgb(0xff, 0xd1, 0x38, 0x38), Color.FromArgb(0xff, 0xd1, 0x7d, 0x38), Color.FromArgb(0xff, 0xff, 0xee, 0x8f), Color.FromArgb(0xff, 0x2d, 0xa7, 0x2d), Color.FromArgb(0xff, 0x61, 0xac, 0xac), Color.FromArgb(0xff, 0x1d, 0x37, 0x75), Color.FromArgb(0xff, 0x7d, 0x44, 0x9d), Color.FromArgb(0xff, 0xff, 0xb6, 0xb6), Color.FromArgb(0xff, 0xc4, 0xcf, 0xad), Color.FromArgb(0xff, 0x1b, 40, 1), Color.FromArgb(0xff, 0x7e, 0x85, 0x6f), Color.FromArgb(0xff, 0x7e, 0x85, 0x6f), Color.FromArgb(0xff, 3, 0x6d, 3), Color.FromArgb(0xff, 0x11, 0x69, 0x69), Color.FromArgb(0xff, 0x38, 0x8d, 0x8d), Color.FromArgb(0xff, 0x88, 4, 4), Color.FromArgb(0xff, 0x88, 0x40, 4), Color.FromArgb(0xff, 0xac, 0xac, 0x1b), Color.FromArgb(0xff, 0x49, 0x33, 0x90), Color.FromArgb(0xff, 0xd4, 0xb8, 0xe3) };
        private static Color[] m_paletteMuted = new Color[] { Color.FromArgb(0xff, 0xc3, 0xbb, 0x5f), Color.FromArgb(0xff, 0xcf, 100, 100), Color.FromArgb(0xff, 0xcf, 0x94, 100), Color.FromArgb(0xff, 0xff, 0xee, 0x8f), Color.FromArgb(0xff, 0x58, 0xae, 0x58), Color.FromArgb(0xff, 0x81, 0xb5, 0xb5), Color.FromArgb(0xff, 0x48, 0x5b, 0x86), Color.FromArgb(0xff, 0x91, 0x6a, 0xa8), Color.FromArgb(0xff, 0xeb, 0xb1, 0xb3), Color.FromArgb(0xff, 0xcd, 0xd5, 0xbd), Color.FromArgb(0xff, 0x40, 0x49, 0x2e), Color.FromArgb(0xff, 0x93, 0x98, 0x88), Color.FromArgb(0xff, 0x93, 0x73, 0x36), Color.FromArgb(0xff, 0x34, 0x7f, 0x34), Color.FromArgb(0xff, 0x3e, 0x7c, 0x7c), Color.FromArgb(0xff, 0x5f, 0x9a, 0x9a), Color.FromArgb(0xff, 0x93, 0x36, 0x36), Color.FromArgb(0xff, 0x93, 0x60, 0x36), Color.FromArgb(0xff, 0xb0, 0xb0, 0x4a), Color.FromArgb(0xff, 0x6b, 0x5b, 0x9d), Color.FromArgb(0xff, 0xda, 0xc7, 0xe5) };
        /// <summary>
        /// These public static flags are shared by all instances and can be changed at runtime by
        /// any caller.
        /// </summary>
        public static bool USE_MOMENTUM = true;
        public static bool KILL_SCROLLING = false;
        public static bool FORCE_VILLAGE_SELECTION_ALWAYS = false;
        public static bool USE_QUADTREE = false;
        public static bool LOG_ARMY_ERRORS = false;
        public static int mapIconDrawCount = 0;
        /// <summary>
        /// 22 opaque colours; entries 1 to 20 are the same as entries 1 to 20 of m_paletteOriginal,
        /// while entry 0 differs and one extra entry is appended at the end.
        /// </summary>
        private static Color[] villageColorList = new Color[] { Color.FromArgb(0xff, 0xff, 0xff, 0xff), Color.FromArgb(0xff, 0xec, 20, 20), Color.FromArgb(0xff, 0xec, 0x80, 20), Color.FromArgb(0xff, 240, 240, 0x19), Color.FromArgb(0xff, 0x16, 0xec, 0x16), Color.FromArgb(0xff, 4, 200, 200), Color.FromArgb(0xff, 2, 2, 0xbc), Color.FromArgb(0xff, 0x9b, 0x44, 0xc4), Color.FromArgb(0xff, 0xf1, 0x7b, 0xb1), Color.FromArgb(0xff, 0xe7, 0xe7, 0xe7), Color.FromArgb(0xff, 0x29, 0x29, 0x30), Color.FromArgb(0xff, 0x7f, 0x7f, 0x7f), Color.FromArgb(0xff, 0x6d, 0x67, 3), Color.FromArgb(0xff, 2, 0x5e, 0x2e), Color.FromArgb(0xff, 3, 0x5c, 0x7d), Color.FromArgb(0xff, 0x3a, 0xa2, 230), Color.FromArgb(0xff, 0x9d, 0x2a, 0x29), Color.FromArgb(0xff, 0x86, 0x59, 0x2e), Color.FromArgb(0xff, 0xc2, 0xc2, 0x52), Color.FromArgb(0xff, 0x54, 3, 0xcf), Color.FromArgb(0xff, 210, 0xaf, 0xe2), Color.FromArgb(0xff, 0, 0, 0) };
        private static LeaderBoardEntryData dummyEntry = null;
        private static bool fullTickFullMode = true;
        public static int TreasureCastle_AttackGap = 0x15180;

        /// <summary>
        /// Axis-aligned rectangle in integer coordinates. GlobalScale is only stored here (default
        /// true); ContainsPoint does not read it.
        /// </summary>
        public class ExclusionArea
        {
            public bool GlobalScale;
            private System.Drawing.Point m_Max;
            private System.Drawing.Point m_Min;

            public ExclusionArea(System.Drawing.Point min, System.Drawing.Point max, bool isGlobal = true)
            {
                this.m_Min = System.Drawing.Point.Empty;
                this.m_Max = System.Drawing.Point.Empty;
                this.m_Min = min;
                this.m_Max = max;
                this.GlobalScale = isGlobal;
            }

            /// <summary>
            /// Inclusive on all four edges and expects Min to be no greater than Max on each axis;
            /// with reversed corners no point is inside. Example with Min (10,20) and Max (30,40):
            /// (30,40) is inside, (30.5,40) is not.
            /// </summary>
            public bool ContainsPoint(double x, double y)
            {
                return ((((x >= ((double) this.m_Min.X)) && (x <= ((double) this.m_Max.X))) && (y >= ((double) this.m_Min.Y))) && (y <= ((double) this.m_Max.Y)));
            }
        }

        /// <summary>
        /// Plain holder: the int edges and the float Left/Top/Width/Height are separate fields, and
        /// nothing here keeps them consistent.
        /// </summary>
        public class FastScreenRect
        {
            public int bottom;
            public int left;
            public int right;
            public int top;
            public float Height;
            public float Left;
            public float Top;
            public float Width;
            public double zoomLevel;
        }

        /// <summary>
        /// Settings for one firework burst type; Burst.definition points at one of these. Unset
        /// fields default to zero or false, the others to the values given here.
        /// </summary>
        public class FWData
        {
            public float acceleration = 1f;
            public int childFirework;
            public int fadeInTime;
            public float fadeRate;
            public int fadeOutTime;
            public float initialVelocity = 1f;
            public float maxVelocity = 1f;
            public int numToSpawn = 25;
            public float rotateSpeed;
            public bool rotateClockwise = true;
            public bool randomStartRotation;
            public float scaleSpeed;
            public float scaleTarget = 1f;
            public float speedVariance = 0.3f;
            public int spriteID;
            public float startScale = 1f;
            public bool symmetrical;
        }

        /// <summary>
        /// style defaults to 1, the same value as InterVillageLinesStyles.VASSAL_BLUE.
        /// </summary>
        private class InterVillageLine
        {
            public bool minLength = true;
            public int style = 1;
            public System.Drawing.PointF end;
            public System.Drawing.PointF start;
            public float widthScalar = 1.1f;
        }

        /// <summary>
        /// Values for InterVillageLine.style; no constant uses 0.
        /// </summary>
        public class InterVillageLinesStyles
        {
            public const int SELECT_GREEN_YELLOW_TAPER = 5;
            public const int SELECT_GREEN_YELLOW_TAPER_PULSE = 6;
            public const int VASSAL_BLUE = 1;
            public const int VASSAL_GREEN = 2;
            public const int VASSAL_LIGHTGREEN = 3;
            public const int VASSAL_LIGHTRED = 4;
        }

        /// <summary>
        /// Client-side state of one army on the map. It moves between its base and target display
        /// points: outbound when lootType is negative, back toward base when lootType is zero or
        /// more, and for reinforcements the direction depends on attackType. The display position
        /// is recomputed by updatePosition from the local times set in createJourney.
        /// </summary>
        public class LocalArmyData
        {
            public int aiPlayer;
            public long armyID;
            public int attackType;
            public double baseDisplayX;
            public double baseDisplayY;
            public bool carryingFlag;
            public bool dead;
            public double displayX;
            public double displayY;
            public double fakeEndTime;
            public int homeVillageID;
            public int lootType;
            public CommonTypes.ArmyLootData lootData;
            public double lootLevel;
            public double localEndTime;
            public double localStartTime;
            public bool realData = true;
            public bool reinforcements;
            public bool requestSent;
            public bool seaTravel;
            public System.DateTime serverEndTime;
            public int numPeasants;
            public int numArchers;
            public int numPikemen;
            public int numSwordsmen;
            public int numCatapults;
            public int numCaptains;
            public int numScouts;
            public int captainsCommand;
            public System.DateTime serverStartTime;
            public bool singlyAdded;
            public double targetDisplayX;
            public double targetDisplayY;
            public int targetVillageID;
            public int travelFromVillageID;
            public int userID;
            public bool visible = true;

            /// <summary>
            /// Start point of the leg the army is on, matching where updatePosition interpolates
            /// from. Outbound non-reinforcements start at base, returning ones (lootType &gt;= 0)
            /// at target; reinforcements start at base only for attackType 20. TargetPoint returns
            /// the opposite end in every case.
            /// </summary>
            public System.Drawing.PointF BasePoint()
            {
                if (!this.reinforcements)
                {
                    if (this.lootType < 0)
                    {
                        return new System.Drawing.PointF((float) this.baseDisplayX, (float) this.baseDisplayY);
                    }
                    return new System.Drawing.PointF((float) this.targetDisplayX, (float) this.targetDisplayY);
                }
                if (this.attackType == 20)
                {
                    return new System.Drawing.PointF((float) this.baseDisplayX, (float) this.baseDisplayY);
                }
                return new System.Drawing.PointF((float) this.targetDisplayX, (float) this.targetDisplayY);
            }

            /// <summary>
            /// Moves server times onto the local DXTimer clock, padding the end by 2 seconds.
            /// Example: start 10:00:00, now 10:00:30, end 10:01:00 becomes 10:01:02; with the local
            /// clock at 500 s, localStartTime is 470, localEndTime 532 and fakeEndTime 535.
            /// </summary>
            public void createJourney(DateTime startTime, DateTime curTime, DateTime endTime)
            {
                endTime = endTime.AddSeconds(2.0);
                // The server times are stored before the branch, so they are kept even when the
                // army ends up hidden, and serverEndTime holds the padded value.
                this.serverStartTime = startTime;
                this.serverEndTime = endTime;
                // Only reinforcements whose padded end has already passed are hidden without new
                // local times; every other army gets a fresh timeline.
                if ((curTime <= endTime) || !this.reinforcements)
                {
                    this.visible = true;
                    double currentSeconds = DXTimer.GetCurrentMilliseconds() / 1000.0;
                    TimeSpan span = (TimeSpan) (curTime - startTime);
                    this.localStartTime = currentSeconds - span.TotalSeconds;
                    span = (TimeSpan) (endTime - curTime);
                    this.localEndTime = currentSeconds + span.TotalSeconds;
                    // The extra 3 seconds give outbound armies a slower display timeline, so they
                    // are still short of the target when the real end passes and the result
                    // request is made (see updatePosition).
                    this.fakeEndTime = this.localEndTime + 3.0;
                    // Reset so that a rebuilt journey can request its result again.
                    this.requestSent = false;
                    // attackType 21 armies are shown only when their home village belongs to the
                    // user.
                    if ((this.attackType == 21) && !GameEngine.Instance.World.isUserVillage(this.homeVillageID))
                    {
                        this.visible = false;
                    }
                }
                else
                {
                    this.visible = false;
                }
            }

            /// <summary>
            /// End point of the current leg; always the opposite end from BasePoint.
            /// </summary>
            public System.Drawing.PointF TargetPoint()
            {
                if (!this.reinforcements)
                {
                    if (this.lootType < 0)
                    {
                        return new System.Drawing.PointF((float) this.targetDisplayX, (float) this.targetDisplayY);
                    }
                    return new System.Drawing.PointF((float) this.baseDisplayX, (float) this.baseDisplayY);
                }
                if (this.attackType == 20)
                {
                    return new System.Drawing.PointF((float) this.targetDisplayX, (float) this.targetDisplayY);
                }
                return new System.Drawing.PointF((float) this.baseDisplayX, (float) this.baseDisplayY);
            }

            /// <summary>
            /// Copies six troop counts; numScouts and captainsCommand are not part of the returned
            /// count.
            /// </summary>
            public CommonTypes.TroopCount GetTroopCount()
            {
                CommonTypes.TroopCount count = new CommonTypes.TroopCount();
                count.peasants = this.numPeasants;
                count.archers = this.numArchers;
                count.pikemen = this.numPikemen;
                count.swordsmen = this.numSwordsmen;
                count.catapults = this.numCatapults;
                count.captains = this.numCaptains;
                return count;
            }

            /// <summary>
            /// Any captain on board, or attackType 18, counts as a captain attack.
            /// </summary>
            public bool isCaptainAttack()
            {
                return ((this.numCaptains > 0) || (this.attackType == 18));
            }

            public bool isScouts()
            {
                return (this.numScouts > 0);
            }

            /// <summary>
            /// Uses a 50-unit margin around the screen rectangle so an army near an edge still
            /// counts as visible. Example with screenRect.Left 100: displayX 60 is visible, 40 is
            /// not.
            /// </summary>
            public bool isVisible(System.Drawing.RectangleF screenRect)
            {
                if ((screenRect.Top - 50f) > this.displayY)
                {
                    return false;
                }
                if ((screenRect.Left - 50f) > this.displayX)
                {
                    return false;
                }
                if ((screenRect.Bottom + 50f) < this.displayY)
                {
                    return false;
                }
                if ((screenRect.Right + 50f) < this.displayX)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// True only when the display position exactly equals the base coordinates;
            /// updatePosition sets that directly when the army has no target village or is hidden,
            /// so this compares exact floats rather than using a tolerance.
            /// </summary>
            public bool reinforcementsAtTarget
            {
                get
                {
                    return (this.reinforcements && ((this.displayX == this.baseDisplayX) && (this.displayY == this.baseDisplayY)));
                }
            }

            /// <summary>
            /// Steps the army once, using the shared groupCurrentTime for the current moment.
            /// Outbound armies move on the fake timeline, and once the real end has passed they ask
            /// the server for the result. An army that gets home adds its troops and loot to its
            /// village. An outbound army that passes its fake end with no result is turned into a
            /// return leg.
            /// </summary>
            public void updatePosition()
            {
                if ((this.targetVillageID >= 0) && this.visible)
                {
                    // groupCurrentTime is in milliseconds and must come from the same DXTimer
                    // clock that createJourney used, or progress will be off.
                    double currentTime = groupCurrentTime / 1000.0;
                    double localStartTime = this.localStartTime;
                    double localEndTime = this.localEndTime;
                    // Returning armies start and finish 3 seconds later than their stored times,
                    // so position is negative for the first 3 seconds and is clamped to 0 below.
                    if (this.lootType >= 0)
                    {
                        localStartTime += 3.0;
                        localEndTime += 3.0;
                    }
                    // progress uses the real end and fakeProgress the padded fakeEndTime. Example:
                    // start 0, end 60, fakeEnd 63; at t = 61 progress is about 1.017 and
                    // fakeProgress about 0.968, so the army is drawn just short of the target
                    // while the result is requested.
                    double progress = (currentTime - localStartTime) / (localEndTime - localStartTime);
                    double fakeProgress = (currentTime - localStartTime) / (this.fakeEndTime - localStartTime);
                    double position = progress;
                    if (!this.reinforcements)
                    {
                        if (this.lootType < 0)
                        {
                            position = fakeProgress;
                            if (progress > 1.0)
                            {
                                // Armies of attackType 30 or 31 are removed once real progress
                                // passes 1, with no result request.
                                if ((this.attackType == 30) || (this.attackType == 31))
                                {
                                    this.dead = true;
                                }
                                else if ((!this.requestSent && ((currentTime - this.localEndTime) > 1.0)) && ((currentTime - this.localEndTime) < 60.0))
                                {
                                    // Only armies the user owns, or that target one of the user's
                                    // villages, fetch results, and checkRecentRetrievalSend must
                                    // also agree.
                                    if ((RemoteServices.Instance.UserID == this.userID) || GameEngine.Instance.World.isUserVillage(this.targetVillageID))
                                    {
                                        if (GameEngine.Instance.World.checkRecentRetrievalSend(this.armyID))
                                        {
                                            if (this.attackType == 13)
                                            {
                                                GameEngine.Instance.World.tutorialArmyID = this.armyID;
                                            }
                                            RemoteServices.Instance.RetrieveAttackResult(this.armyID, GameEngine.Instance.World.StoredVillageFactionPos);
                                            ArmyRetrieveData item = new ArmyRetrieveData();
                                            item.armyID = this.armyID;
                                            // The retrieval record expires 30 seconds after it is
                                            // added.
                                            item.expiryTime = DateTime.Now.AddSeconds(30.0);
                                            GameEngine.Instance.World.requestedReturnedArmyIDs.Add(item);
                                        }
                                    }
                                    // Set even when the ownership or recent-send check fails, so
                                    // no retry is made for this leg.
                                    this.requestSent = true;
                                }
                            }
                        }
                        // For outbound armies this only happens after the fake end, because
                        // position was switched to fakeProgress above.
                        if (position > 1.0)
                        {
                            if (this.lootType >= 0)
                            {
                                this.dead = true;
                                VillageMap village = GameEngine.Instance.getVillage(this.travelFromVillageID);
                                if ((village != null) && this.realData)
                                {
                                    // Returning troops go back to the village they set out from
                                    // (travelFromVillageID), but only while realData is true.
                                    village.addTroopsArmyReturnSpecial(this.numPeasants, this.numArchers, this.numPikemen, this.numSwordsmen, this.numCatapults, this.numScouts, this.numCaptains);
                                    // Scout loot types 100 to 199 carry a resource id offset by
                                    // 100; for example lootType 105 adds resource 5, in the amount
                                    // lootLevel truncated to an int.
                                    if ((this.numScouts > 0) && ((this.lootType >= 100) && (this.lootType <= 199)))
                                    {
                                        village.addResources(this.lootType - 100, (int) this.lootLevel);
                                    }
                                    // lootType 2 carries a full ArmyLootData, and each goods level
                                    // is added under its own resource id.
                                    if ((this.lootType == 2) && (this.lootData != null))
                                    {
                                        village.addResources(6, this.lootData.woodLevel);
                                        village.addResources(7, this.lootData.stoneLevel);
                                        village.addResources(8, this.lootData.ironLevel);
                                        village.addResources(9, this.lootData.pitchLevel);
                                        village.addResources(13, this.lootData.applesLevel);
                                        village.addResources(14, this.lootData.breadLevel);
                                        village.addResources(0x11, this.lootData.cheeseLevel);
                                        village.addResources(0x10, this.lootData.meatLevel);
                                        village.addResources(0x12, this.lootData.fishLevel);
                                        village.addResources(15, this.lootData.vegLevel);
                                        village.addResources(12, this.lootData.aleLevel);
                                        village.addResources(0x15, this.lootData.furnitureLevel);
                                        village.addResources(0x13, this.lootData.clothesLevel);
                                        village.addResources(0x16, this.lootData.venisonLevel);
                                        village.addResources(0x17, this.lootData.saltLevel);
                                        village.addResources(0x21, this.lootData.wineLevel);
                                        village.addResources(0x1a, this.lootData.metalwareLevel);
                                        village.addResources(0x18, this.lootData.spicesLevel);
                                        village.addResources(0x19, this.lootData.silkLevel);
                                        village.addResources(0x1d, this.lootData.bowsLevel);
                                        village.addResources(0x1c, this.lootData.pikesLevel);
                                        village.addResources(30, this.lootData.swordsLevel);
                                        village.addResources(0x1f, this.lootData.armourLevel);
                                        village.addResources(0x20, this.lootData.catapultLevel);
                                    }
                                    else if ((((this.lootType >= 500) && (this.lootType < 0x3e8)) && (this.lootType < 700)))
                                    {
                                        // Here the loot type itself is used as the resource id.
                                        village.addResources(this.lootType, (int) this.lootLevel);
                                    }
                                }
                                else if (village != null)
                                {
                                    // Without real data the troop and loot numbers are not
                                    // applied; the village is flushed instead.
                                    GameEngine.Instance.flushVillage(village.VillageID);
                                }
                            }
                            else if (GameEngine.Instance.LocalWorldData.AIWorld && (this.attackType == 17))
                            {
                                this.dead = true;
                            }
                            else
                            {
                                // Outbound army with no server result yet: it is turned into a
                                // return leg of the same length. lootType becomes 0x2710 so later
                                // frames take the returning path, and realData false makes arrival
                                // flush the village instead of adding troops. Example: start 0,
                                // end 60, fakeEnd 63 becomes start 60, end 120, fakeEnd 123.
                                this.requestSent = false;
                                position = 0.0;
                                this.lootType = 0x2710;
                                double duration = this.localEndTime - this.localStartTime;
                                this.localStartTime = this.localEndTime;
                                this.localEndTime += duration;
                                this.fakeEndTime += duration;
                                this.realData = false;
                            }
                        }
                        if (position < 0.0)
                        {
                            position = 0.0;
                        }
                        if (this.lootType < 0)
                        {
                            // Linear interpolation from base to target. Example: base (100,200),
                            // target (300,200), position 0.25 gives (150,200).
                            this.displayX = ((this.targetDisplayX - this.baseDisplayX) * position) + this.baseDisplayX;
                            this.displayY = ((this.targetDisplayY - this.baseDisplayY) * position) + this.baseDisplayY;
                        }
                        else
                        {
                            // Returning: interpolates from target back to base.
                            this.displayX = ((this.baseDisplayX - this.targetDisplayX) * position) + this.targetDisplayX;
                            this.displayY = ((this.baseDisplayY - this.targetDisplayY) * position) + this.targetDisplayY;
                        }
                    }
                    else if (progress > 1.0)
                    {
                        this.visible = false;
                        VillageMap homeVillage = GameEngine.Instance.getVillage(this.homeVillageID);
                        // attackType 21 reinforcements that arrive home are removed, and their
                        // troops are added back to the home village.
                        if ((this.attackType == 21) && (homeVillage != null))
                        {
                            this.dead = true;
                            homeVillage.addTroops(this.numPeasants, this.numArchers, this.numPikemen, this.numSwordsmen, this.numCatapults, this.numScouts);
                            // Counts are zeroed after they are added to the village.
                            this.numPeasants = this.numArchers = this.numPikemen = this.numSwordsmen = this.numCatapults = 0;
                        }
                    }
                    else if (this.attackType == 20)
                    {
                        // attackType 20 reinforcements move from base to target and all other
                        // reinforcements move from target to base, matching BasePoint and
                        // TargetPoint.
                        this.displayX = ((this.targetDisplayX - this.baseDisplayX) * position) + this.baseDisplayX;
                        this.displayY = ((this.targetDisplayY - this.baseDisplayY) * position) + this.baseDisplayY;
                    }
                    else
                    {
                        this.displayX = ((this.baseDisplayX - this.targetDisplayX) * position) + this.targetDisplayX;
                        this.displayY = ((this.baseDisplayY - this.targetDisplayY) * position) + this.targetDisplayY;
                    }
                }
                else
                {
                    // With no target village or while hidden, the army is shown at its base point.
                    this.displayX = this.baseDisplayX;
                    this.displayY = this.baseDisplayY;
                }
            }

            /// <summary>
            /// Shared by every LocalArmyData; set it once per frame before calling updatePosition
            /// so that all armies step against the same moment.
            /// </summary>
            public static double groupCurrentTime = 0.0;
        }

        /// <summary>
        /// Text drawn on the map. col defaults to black, size to 1 and type to DEBUG; wpl links the
        /// text to a region.
        /// </summary>
        public class MapText
        {
            public bool bordered;
            public bool centered;
            public Color col = ARGBColors.Black;
            public System.Drawing.PointF loc;
            public bool preAdjustedForRetina;
            public int size = 1;
            public string text = string.Empty;
            public MapTextType type = MapTextType.DEBUG;
            public WorldPointList wpl;
        }

        /// <summary>
        /// A group of firework bursts; the list starts empty, so bursts can be added without a null
        /// check.
        /// </summary>
        private class ClusterBase
        {
            public List<Burst> bursts = new List<Burst>();
            public DateTime endTime;
            public int[] fwS;
            public bool parentVisible = true;
            public int spriteID;
            public DateTime startTime;
            public int startVillage = -1;
            public int targetX = -1;
            public int targetY = -1;
            public int type;
            public int unique;
        }

        /// <summary>
        /// State of one firework burst. definition holds its settings, and startX and startY begin
        /// at -1.
        /// </summary>
        private class Burst
        {
            public float acceleration = 0f;
            public float curRotation = 0f;
            public WorldMap.FWData definition;
            public int fadeState = 0;
            public DateTime startTime;
            public int unique;
            public float alpha = 0f;
            public float dX = 0f;
            public float dY = 0f;
            public float rotationValue = 0f;
            public float scale = 1f;
            public float scaleDiff = 0f;
            public float speed = 0.1f;
            public float startX = -1f;
            public float startY = -1f;
            public int spriteID;
        }

        public partial class WorldPointList
        {
            /// <summary>
            /// Region polygon data: regionBorderList holds the outline and triangleList the fill
            /// triangles, plus a cached bounding box and centroid.
            /// </summary>
            public int data;
            public int experimentalColourVariant;
            public int factionID;
            public int plague;
            public int userID;
            public bool rebuiltBorderList;
            public int[] borderList;
            public int[] childList;
            public System.Drawing.Point marker = new System.Drawing.Point(-1, -1);
            public WorldMap.Triangle[] triangleList;
            public WorldMap.WorldPoint[] regionBorderList;
            public string areaName = string.Empty;
            /// <summary>
            /// The bounds start inverted (max -1e8, min 1e8) so that the first point sets both min
            /// and max. If nothing is ever added, min stays greater than max and PointWithinBounds
            /// is false for every point.
            /// </summary>
            public float maxX = -1e+08f;
            public float maxY = -1e+08f;
            public float minX = 1e+08f;
            public float minY = 1e+08f;
            public int parentID = -1;
            public int visibleRegionProcessID = -1;
            public int capitalVillage = -1;
            
            /// <summary>
            /// Lazily computed area centroid of the border polygon (shoelace formula), cached in
            /// centroid. PointF.Empty means not computed yet, so a centroid exactly at (0,0) is
            /// recomputed on each read, and later changes to regionBorderList are not picked up. A
            /// null or empty border list returns PointF.Empty.
            /// </summary>
            public PointF Centroid
            {
                get
                {
                    if (this.centroid == PointF.Empty)
                    {
                        if ((this.regionBorderList != null) && (this.regionBorderList.Length > 0))
                        {
                            this.centroid = new PointF(this.regionBorderList[0].x, this.regionBorderList[0].y);
                            float centroidX = 0f;
                            float centroidY = 0f;
                            float area = 0f;
                            float x0 = 0f;
                            float y0 = 0f;
                            float x1 = 0f;
                            float y1 = 0f;
                            float cross = 0f;
                            int index = 0;
                            int length = this.regionBorderList.Length;
                            for (index = 0; index < length; index++)
                            {
                                x0 = this.regionBorderList[index].x;
                                y0 = this.regionBorderList[index].y;
                                x1 = this.regionBorderList[(index + 1) % length].x;
                                y1 = this.regionBorderList[(index + 1) % length].y;
                                // Example with the square (0,0),(2,0),(2,2),(0,2): the cross terms
                                // are 0,4,4,0, so area = 8 × 0.5 = 4, the x and y sums are 24
                                // each, and 24 / (6 × 4) gives (1,1). Either winding direction
                                // works because the sign cancels in the division.
                                cross = (x0 * y1) - (x1 * y0);
                                area += cross;
                                centroidX += (x0 + x1) * cross;
                                centroidY += (y0 + y1) * cross;
                            }
                            area *= 0.5f;
                            centroidX /= 6f * area;
                            centroidY /= 6f * area;
                            this.centroid = new PointF(centroidX, centroidY);
                        }
                    }
                    return this.centroid;
                }
            }
            private PointF centroid = PointF.Empty;

            /// <summary>
            /// Only grows the box to include the point; it never shrinks it.
            /// </summary>
            public void updateBounds(WorldMap.WorldPoint wp)
            {
                if (wp.x < this.minX)
                {
                    this.minX = wp.x;
                }
                if (wp.y < this.minY)
                {
                    this.minY = wp.y;
                }
                if (wp.x > this.maxX)
                {
                    this.maxX = wp.x;
                }
                if (wp.y > this.maxY)
                {
                    this.maxY = wp.y;
                }
            }

            /// <summary>
            /// Grows the box to cover every triangle vertex without resetting it first; a null
            /// triangleList throws.
            /// </summary>
            public void updateBoundsFromTriangles()
            {
                foreach (WorldMap.Triangle triangle in this.triangleList)
                {
                    if (triangle.x1 < this.minX)
                    {
                        this.minX = triangle.x1;
                    }
                    if (triangle.x2 < this.minX)
                    {
                        this.minX = triangle.x2;
                    }
                    if (triangle.x3 < this.minX)
                    {
                        this.minX = triangle.x3;
                    }
                    if (triangle.y1 < this.minY)
                    {
                        this.minY = triangle.y1;
                    }
                    if (triangle.y2 < this.minY)
                    {
                        this.minY = triangle.y2;
                    }
                    if (triangle.y3 < this.minY)
                    {
                        this.minY = triangle.y3;
                    }
                    if (triangle.x1 > this.maxX)
                    {
                        this.maxX = triangle.x1;
                    }
                    if (triangle.x2 > this.maxX)
                    {
                        this.maxX = triangle.x2;
                    }
                    if (triangle.x3 > this.maxX)
                    {
                        this.maxX = triangle.x3;
                    }
                    if (triangle.y1 > this.maxY)
                    {
                        this.maxY = triangle.y1;
                    }
                    if (triangle.y2 > this.maxY)
                    {
                        this.maxY = triangle.y2;
                    }
                    if (triangle.y3 > this.maxY)
                    {
                        this.maxY = triangle.y3;
                    }
                }
            }

            /// <summary>
            /// Inclusive on all edges.
            /// </summary>
            public bool PointWithinBounds(WorldMap.WorldPoint candidate)
            {
                return ((((candidate.x >= this.minX) && (candidate.x <= this.maxX)) && (candidate.y >= this.minY)) && (candidate.y <= this.maxY));
            }

            /// <summary>
            /// Ray casting toward +x: it counts the border edges that cross the horizontal line
            /// through the point at or to the right of it, and an odd count means inside. The
            /// bounding box test comes first, so the bounds must already be built. Example with the
            /// square above and the point (1,1): only the edge at x = 2 is counted, which gives 1
            /// crossing, so the point is inside.
            /// </summary>
            public bool PointWithinRegion(WorldMap.WorldPoint candidate)
            {
                if (this.PointWithinBounds(candidate))
                {
                    int crossings = 0;
                    for (int i = 0; i < this.regionBorderList.Length; i++)
                    {
                        WorldMap.WorldPoint worldPoint = this.regionBorderList[i];
                        WorldMap.WorldPoint nextPoint;
                        if (i < (this.regionBorderList.Length - 1))
                        {
                            nextPoint = this.regionBorderList[i + 1];
                        }
                        else
                        {
                            nextPoint = this.regionBorderList[0];
                        }
                        float lowY = Math.Min(worldPoint.y, nextPoint.y);
                        float highY = Math.Max(worldPoint.y, nextPoint.y);
                        if ((candidate.y >= lowY) && (candidate.y <= highY))
                        {
                            // Skips edges lying wholly to the left of the point.
                            if ((worldPoint.x >= candidate.x) || (nextPoint.x >= candidate.x))
                            {
                                float slope = (nextPoint.y - worldPoint.y) / (nextPoint.x - worldPoint.x);
                                float intercept = worldPoint.y - (slope * worldPoint.x);
                                // A vertical edge has infinite slope, so its crossing x is taken
                                // straight from the edge.
                                float crossX = (nextPoint.x == worldPoint.x) ? worldPoint.x : ((candidate.y - intercept) / slope);
                                if (crossX >= candidate.x)
                                {
                                    crossings++;
                                }
                            }
                        }
                    }
                    return ((crossings % 2) == 1);
                }
                return false;
            }
        }

        /// <summary>
        /// Stores its vertices as shorts. The float setters drop the fractional part (12.7 is
        /// stored as 12), and values outside the short range are not kept.
        /// </summary>
        public class Triangle
        {
            public short mx1;
            public short my1;
            public short mx2;
            public short my2;
            public short mx3;
            public short my3;

            public float x1
            {
                get
                {
                    return this.mx1;
                }
                set
                {
                    this.mx1 = (short) value;
                }
            }

            public float y1
            {
                get
                {
                    return this.my1;
                }
                set
                {
                    this.my1 = (short) value;
                }
            }

            public float x2
            {
                get
                {
                    return this.mx2;
                }
                set
                {
                    this.mx2 = (short) value;
                }
            }

            public float y2
            {
                get
                {
                    return this.my2;
                }
                set
                {
                    this.my2 = (short) value;
                }
            }

            public float x3
            {
                get
                {
                    return this.mx3;
                }
                set
                {
                    this.mx3 = (short) value;
                }
            }

            public float y3
            {
                get
                {
                    return this.my3;
                }
                set
                {
                    this.my3 = (short) value;
                }
            }

            /// <summary>
            /// Barycentric test with vertex 2 as the origin; the 0.0001 tolerance counts points on
            /// the edges as inside. Example with v1 (10,0), v2 (0,0), v3 (0,10) and point (2,3): u
            /// = 0.2 and v = 0.3, and u + v = 0.5 &lt; 1.0001, so the point is inside.
            /// </summary>
            public bool Contains(float x, float y)
            {
                Vector2 edge1 = new Vector2((float) (this.mx1 - this.mx2), (float) (this.my1 - this.my2));
                Vector2 edge2 = new Vector2((float) (this.mx3 - this.mx2), (float) (this.my3 - this.my2));
                Vector2 offset = new Vector2((float) (x - this.mx2), (float) (y - this.my2));
                float dot11 = Vector2.Dot(edge1, edge1);
                float dot12 = Vector2.Dot(edge1, edge2);
                float dot1p = Vector2.Dot(edge1, offset);
                float dot22 = Vector2.Dot(edge2, edge2);
                float dot2p = Vector2.Dot(edge2, offset);
                float invDenom = 1f / ((dot11 * dot22) - (dot12 * dot12));
                float u = ((dot22 * dot1p) - (dot12 * dot2p)) * invDenom;
                float v = ((dot11 * dot2p) - (dot12 * dot1p)) * invDenom;
                return (((u >= -0.0001f) && (v >= -0.0001f)) && ((u + v) < 1.0001f));
            }
        }

        /// <summary>
        /// Map point stored as shorts; the float setters truncate the same way as Triangle.
        /// </summary>
        public class WorldPoint
        {
            public short mx;
            public short my;

            public float x
            {
                get
                {
                    return (float) this.mx;
                }
                set
                {
                    this.mx = (short) value;
                }
            }

            public float y
            {
                get
                {
                    return (float) this.my;
                }
                set
                {
                    this.my = (short) value;
                }
            }
        }
    }
}
