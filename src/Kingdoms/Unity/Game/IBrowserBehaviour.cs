/*
 * Contract for opening a web page from a URL.
 */
namespace Kingdoms.Unity.Game
{
	public interface IBrowserBehaviour
	{
		void openBrowserPage(string url);
	}
}
