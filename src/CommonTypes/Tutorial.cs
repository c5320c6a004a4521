namespace CommonTypes
{
	/// <summary>
	/// The tutorial's end stages and the actions a TutorialCommand sends.
	/// </summary>
	public class Tutorial
	{
		public const int TUTORIAL_COMPLETE = Tutorials.STAGE_TUTORIAL_COMPLETE;
		/// <summary>
		/// Just past the quest stages, which stay below 255.
		/// </summary>
		public const int TUTORIAL_SKIP = 255;

		public const int TUTORIAL_ACTION_ADVANCE = Tutorials.ADVANCE_TUTORIAL;
		public const int TUTORIAL_ACTION_SKIP = Tutorials.COMPLETE_TUTORIAL;
		public const int TUTORIAL_ACTION_RESTART = Tutorials.RESTART_TUTORIAL;
		public const int TUTORIAL_ACTION_RESUME = Tutorials.RESUME_TUTORIAL;
	}
}
