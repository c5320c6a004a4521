using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// Sends monks from the player's selected village to the selected target with a command.
	/// </summary>
	public class MonksManager
	{
		public void sendMonks(RemoteServices.SendPeople_UserCallBack callback, int numToSend, int command, int data)
		{
			RemoteServices.Instance.set_SendPeople_UserCallBack(delegate(SendPeople_ReturnType returnData)
			{
				if (returnData.Success)
				{
					GameEngine.Instance.World.importOrphanedPeople(returnData.people, returnData.currentTime, returnData.villageID);
					GameEngine.Instance.World.setFaithPointsData(returnData.currentFaithPointsLevel, returnData.currentFaithPointsRate);
				}
				callback(returnData);
			});
			RemoteServices.Instance.SendPeople(InterfaceMgr.Instance.OwnSelectedVillage, InterfaceMgr.Instance.SelectedVillage, TADGame.PERSON_MONK, numToSend, command, data);
		}

		/// <summary>
		/// How long, in seconds, the command's effect lasts. The server sets the length when the
		/// monks arrive; none is known before.
		/// </summary>
		public double getEffectDuration(int command, int numMonks)
		{
			return 0;
		}

		public string getDescription(int command, double duration, int numMonks)
		{
			string description = numMonks + " x " + MonkCommands.getName(command);
			if (duration > 0)
			{
				description += " (" + VillageMap.createBuildTimeString((int)duration) + ")";
			}
			return description;
		}
	}
}
