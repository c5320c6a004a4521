 /*
  * Contract for generating friend invites, returned through a callback, and listing invite tokens.
  */
 namespace Kingdoms.Unity.Game
{    
	public interface IFriendInviteBehaviour
	{
		bool IsInitialised();
		
		void GenerateInvite(string inviteToken, UnityEngine.Events.UnityAction<string> onInviteGeneratedCallback);

		System.Collections.Generic.List<string> GetInviteTokens();
	}
}
