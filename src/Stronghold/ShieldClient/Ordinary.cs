/*
 * A shield ordinary: its id picks a template from the ordinaries dictionary and gets a name
 * through ShieldEnum.
 */
namespace Stronghold.ShieldClient
{
    public class Ordinary : ShieldElement
    {
        public Ordinary(int i)
            : base(i)
        {
            sourceElements = SVG_Source.OrdinariesDictionary;

            this.load(categories.ordinary);
        }
    }
}
