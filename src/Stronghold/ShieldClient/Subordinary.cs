namespace Stronghold.ShieldClient
{
    /// <summary>
    /// Subordinary part, named through the subordinary id table.
    /// </summary>
    public class Subordinary : ShieldElement
    {
        public Subordinary(int i)
            : base(i)
        {
            sourceElements = SVG_Source.SubordinariesDictionary;

            this.load(categories.subordinary);
        }
    }
}
