/*
 * Holds no data; the type offers only a parameterless constructor.
 */
namespace System.Windows.Forms
{
	public class LinkLabelLinkClickedEventArgs
	{
		public LinkLabelLinkClickedEventArgs()
		{
		}
	}
}
