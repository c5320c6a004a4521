namespace Stronghold.ShieldClient
{
    /// <summary>
    /// The SVG frame of a shield and the sources of its parts. The part sources hold one empty
    /// "blank" group each; the element names come from the Resources text at JSON_path.
    /// </summary>
    public static class constants
    {
        public const string JSON_path = "Shields/shieldElements";
        public const string SVG_TAG_BIG = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"796\" height=\"878\" viewBox=\"0 0 796 878\">";
        public const string SVG_TAG_CLOSE = "</svg>";
        /// <summary>
        /// The shield's ground, a plain area; "#000000" is replaced by the background colour.
        /// </summary>
        public const string BASE_SVG = "<g id=\"base\"><rect fill=\"#000000\" width=\"796\" height=\"878\"/></g>";
        public const string MASK_SVG = "<g id=\"mask\"></g>";

        public static string fieldsText = "<svg><g id=\"blank\"></g></svg>";
        public static string ordinariesText = "<svg><g id=\"blank\"></g></svg>";
        public static string subordinariesText = "<svg><g id=\"blank\"></g></svg>";
        public static string chargesText = "<svg><g id=\"blank\"></g></svg>";

        public static string GetEmptyShield()
        {
            return SVG_TAG_BIG + BASE_SVG.Replace("#000000", ShieldPalette.hash[1]) + MASK_SVG + SVG_TAG_CLOSE;
        }
    }
}
