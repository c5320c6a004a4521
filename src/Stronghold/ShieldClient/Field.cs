/*
 * A shield field: its id picks a template from the fields dictionary and gets a name through
 * ShieldEnum.
 */
namespace Stronghold.ShieldClient
{
    public class Field : ShieldElement
    {
        public Field(int i)
            : base(i)
        {
            sourceElements = SVG_Source.FieldsDictionary;

            this.load(categories.field);
        }
    }
}
