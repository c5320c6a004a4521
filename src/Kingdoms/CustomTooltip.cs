namespace Kingdoms
{
	/// <summary>
	/// The window of the tooltip shown over everything else. Program updates and draws it after
	/// all panels, so it is not kept in the panel lists; it holds nothing while no tooltip is up.
	/// </summary>
	public class CustomTooltip : CustomSelfDrawPanel
	{
		public CustomTooltip()
		{
			Program.GetControlsList.Remove(this);
		}

		public CustomSelfDrawPanel GetCustomTooltipPanel()
		{
			return this;
		}
	}
}
