/*
 * Declares an empty borderless form type that adds nothing to its base.
 */
using System.Windows.Forms;

namespace Kingdoms
{
    public class MenuBackground : MyFormBaseNoTopBarUnity
	{
		public MenuBackground()
		{
		}
	}
}
