using System.Drawing.Drawing2D;
using CSD = Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// State that holds the house ID passed in for a leadership vote. Its enter and exit do nothing
	/// to the panel.
	/// </summary>
	class ScreenState_LeadershipVote : ScreenState
	{
		private int m_HouseID;
		
		public ScreenState_LeadershipVote (int houseID) : base()
		{
			m_HouseID = houseID;
		}

		/// <summary>
		///  Called when we enter this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void EnterState (TouchInterfacePanel panel)
		{
			
		}

		/// <summary>
		///  Called when we exit this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void ExitState (TouchInterfacePanel panel)
		{
			
		}
	}
}
