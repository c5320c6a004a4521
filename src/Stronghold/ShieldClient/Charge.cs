namespace Stronghold.ShieldClient
{
    /// <summary>
    /// Charge part, named through the charge id table, with its place, size and turn on the
    /// shield (a negative scale mirrors it).
    /// </summary>
    public class Charge : ShieldElement
    {
        public int x;
        public int y;
        public float scale = 0.25f;
        public float rotation;

        public Charge(int i)
            : base(i)
        {
            sourceElements = SVG_Source.ChargesDictionary;

            this.load(categories.charge);
        }
    }
}
