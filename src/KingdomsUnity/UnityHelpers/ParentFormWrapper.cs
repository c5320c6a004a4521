/*
 * Carries only a Windows Forms Cursor field.
 */
using System.Windows.Forms;

namespace KingdomsUnity.UnityHelpers
{
    public class ParentFormWrapper
    {
        public Cursor Cursor;
    }
}
