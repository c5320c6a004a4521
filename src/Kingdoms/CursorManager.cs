/*
 * Switches the mouse cursor by type through Unity's Cursor API in software mode and records the
 * requested type in the static CurrentCursor.
 */
using UnityEngine;

namespace Kingdoms
{
    public class CursorManager
    {
        public static CursorType CurrentCursor = CursorType.Default;
        public enum CursorType : int
        {
            WaitCursor = 0,
            Default = 1,
            Hand = 2,
            SizeWE = 3,
            Cross = 4,
            VSplit = 5
        }

        public static void SetCursor(CursorType type, CustomSelfDrawPanel ParentForm)
        {
            // With no form nothing changes, not even CurrentCursor.
            if (ParentForm == null)
            {
                return;
            }

            switch(type)
            {
                case CursorType.Default:
                    // Inside the editor no cursor call is made, though CurrentCursor is still
                    // updated below. Passing a null texture restores the default cursor.
                    if(!Application.isEditor)
                        Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
                    break;
                case CursorType.WaitCursor:
                    // The hotspot is the texture's centre, taken as integer halves of its size.
                    if(!Application.isEditor)
                        Cursor.SetCursor(GFXLibrary.cursor_hour_glass.UnityTexture2D, new Vector2((float)(GFXLibrary.cursor_hour_glass.Width / 2), (float)(GFXLibrary.cursor_hour_glass.Height / 2)), CursorMode.ForceSoftware);
                    break;
                case CursorType.Hand:
                    // Hand makes no cursor call, so whichever cursor was last set stays visible
                    // while CurrentCursor reports Hand.
                    break;
                case CursorType.SizeWE:
                    if(!Application.isEditor)
                        Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
                    break;
                case CursorType.Cross:
                    if(!Application.isEditor)
                        Cursor.SetCursor(GFXLibrary.cursor_cross.UnityTexture2D, new Vector2((float)(GFXLibrary.cursor_cross.Width / 2), (float)(GFXLibrary.cursor_cross.Height / 2)), CursorMode.ForceSoftware);
                    break;
                case CursorType.VSplit:
                    if(!Application.isEditor)
                        Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
                    break;
            }
            CurrentCursor = type;
        }
    }
}
