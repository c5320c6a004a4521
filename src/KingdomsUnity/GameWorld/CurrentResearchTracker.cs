/*
 * Computes research timing for one display slot: the running research, the queue count, or a
 * queued entry's finish time. Update reads the user's research data and starts from the time left
 * on the running research. For queue slot n it adds the computed durations of the n entries up to
 * that slot, then sets the base class's dr, full and flashing. GetString formats dr as a
 * build-time string or as a count out of 6, and otherwise falls back to the localized Empty text.
 */
using System;
using UnityEngine;
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.GameWorld
{
    /// <summary>
    /// Tracker for the current research tasks.
    /// </summary>
    public class CurrentResearchTracker : ResourceTracker
    {
        double totalSecs = 0;
		/// <summary>
		/// Queue position chosen from m_resource; resources not in the switch keep the last value,
		/// which is 0 at start.
		/// </summary>
		int slot = 0;

        public CurrentResearchTracker()
        {
        }

        public override void Update()
        {
            ResearchData researchData = GameEngine.Instance.World.UserResearchData;
            if (researchData == null)
            {
                return;
            }
            TimeSpan completionTimeSpan;
            // A researchingType of -1 means nothing is running, so the start time is zero.
            if (researchData.researchingType == -1)
                completionTimeSpan = new TimeSpan(0);
            else
            {
                DateTime now = VillageMap.getCurrentServerTime();
                completionTimeSpan = researchData.research_completionTime - now;
            }
            int completionSecs = (int)(completionTimeSpan.TotalSeconds + 0.5);
            if (completionSecs < 0)
                completionSecs = 0;
            int m_researchCount = researchData.research_pointCount;
            switch (m_resource)
            {
                case GameResource.CURRENT_RESEARCH:
                case GameResource.RESEARCH_QUEUE:
					slot = 0;
                    break;
                case GameResource.RESEARCH_QUEUE1:
					slot = 1;
                    break;
                case GameResource.RESEARCH_QUEUE2:
					slot = 2;
                    break;
                case GameResource.RESEARCH_QUEUE3:
					slot = 3;
                    break;
                case GameResource.RESEARCH_QUEUE4:
					slot = 4;
                    break;
                case GameResource.RESEARCH_QUEUE5:
					slot = 5;
                    break;
            }

			int currRes = GameEngine.Instance.World.userResearchData.getResearchInSlot(slot);
			// Worked example: 100 s left on the running research, point count 10 and slot 2 give
			// 100 s plus the time at count 11 plus the time at count 12.
			for(int i = 0; i < slot; i++)
			{
				// Each queued entry's duration is worked out at the point count it will have then,
				// one higher for the running research and for each entry before it.
				TimeSpan timespan = researchData.calcResearchTime(m_researchCount + i + (researchData.researchingType >= 0 ? 1 : 0), GameEngine.Instance.cardsManager.UserCardData, GameEngine.Instance.LocalWorldData);
				// If alt ruleset is active, trim the research time by 1/2
				if(GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
				{
					timespan = new TimeSpan(timespan.Ticks / 2);
				}
				completionTimeSpan += timespan;
			}
			
            totalSecs = (int)completionTimeSpan.TotalSeconds;
            // Clamped to at least 1, so after any Update that gets past the null check, the
            // totalSecs > 0 test in GetString holds.
            if (totalSecs < 1.0)
                totalSecs = 1.0;
            if(totalSecs == 30.0 && GameEngine.Instance.World.getTutorialStage() != -1)
            {
                totalSecs = 11.0;
            }
            double secs = completionTimeSpan.TotalSeconds;
            if (secs < 0.0f)
                secs = 0.0f;

            if (m_resource == GameResource.CURRENT_RESEARCH)
            {
                if (researchData.researchingType >= 0)
                {
                    dr = secs;
                    // full reflects whether getResearchInSlot(0) returns an entry (a value of 0 or
                    // more), and flashing follows it.
                    full = currRes >= 0;
                    flashing = full && m_resource == GameResource.CURRENT_RESEARCH;
                }
                else
                {
                    dr = 0;
                    full = false;
                    flashing = false;
                }
            }
            else if (m_resource == GameResource.RESEARCH_QUEUE)
            {
                // Count of occupied places: one for the running research plus one per queued
                // entry, so running research with 3 queued gives 4; the count is full at 6.
                dr = researchData.researchingType < 0 ? 0 : 1; // is something being researched
                if (researchData.research_queueEntries != null)
                    dr += researchData.research_queueEntries.Length;
                full = dr == 6;
                flashing = dr > 0;
            }
            else // slot-based
            {
                dr = secs;
				// Slot n is full when the queue holds at least n entries, so with 2 queued entries
				// slots 1 and 2 are full and slot 3 is not.
				full = researchData.research_queueEntries == null ? false : slot <= researchData.research_queueEntries.Length;
			}
        }

        override public string GetString()
        {
            ResearchData researchData = GameEngine.Instance.World.UserResearchData;
            if (m_resource == GameResource.CURRENT_RESEARCH)
            {
                // When no time is left, the branches below are skipped and the Empty text is
                // returned.
                if (dr > 0)
                    return VillageMap.createBuildTimeString((int)dr);
            }
            else if (m_resource == GameResource.RESEARCH_QUEUE)
            {
                return dr + "/6";
            }
            else if (researchData.research_queueEntries != null && slot <= researchData.research_queueEntries.Length && totalSecs > 0.0)
            {
                return VillageMap.createBuildTimeString((int)dr);
            }
            return SK.Text("TOUCH_X_Empty", "Empty");
        }
    }
}
