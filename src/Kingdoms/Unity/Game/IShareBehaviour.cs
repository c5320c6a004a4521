 /*
  * Contract for sharing a title, message and URL through an implementing behaviour.
  */
 namespace Kingdoms.Unity.Game
{	
	public interface IShareBehaviour
	{
		void Share(string title, string message, string url);
	}
}
