namespace KingdomsUnity.Interface.Screens
{
    /// <summary>
    /// Tutorial stages that are ended by name; the numbers are FTUEAdvisorManager's stages.
    /// </summary>
    public enum FTUEStage
    {
        /// <summary>
        /// The incoming attack, ended once its battle report has been seen.
        /// </summary>
        TutorialReport = KingdomsUnity.GameWorld.TouchFTUE.FTUEAdvisorManager.INCOMINGATTACK
    }
}
