/*
 * Provides random colour helpers and the bookkeeping for modal pop-up panels. csdhelper draws
 * random floats from one shared generator and builds two-colour gradient textures from them.
 * UnityPopUps keeps a static flag that is true while any pop-up is considered open. A sub-pop-up
 * switches off its main pop-up when attached, and on closing either switches it back on or clears
 * the flag. Closing also clears the pop-up's controls and tells the forum panels to drop their
 * pop-up reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Kingdoms.Unity;
using Kingdoms.Unity.Helper;

using UnityEngine;

namespace Kingdoms
{
    public class csdhelper
    {
        /// <summary>
        /// One generator shared by every caller, so successive calls continue a single random
        /// sequence.
        /// </summary>
        static System.Random randy = new System.Random();

        private csdhelper() { }
        private static csdhelper instance;
        public static float nextFloat()
        {
            // NextDouble lies in [0, 1), which fits a colour channel directly.
            float number = (float) randy.NextDouble();
            return number;
        }

        public static Texture2D getRandomTexture(int width, int height)
        {
            try
            {
                // Sizes below 1 return null without creating a texture.
                if (width >= 1 && height >= 1)
                {
                    Texture2D temp = new Texture2D(width, height);
                    Color color1 = new Color();
                    Color color2 = new Color();

                    // Alpha is fixed at 1 so both gradient ends are opaque.
                    color1.r = nextFloat(); color1.g = nextFloat(); color1.b = nextFloat(); color1.a = 1f;
                    color2.r = nextFloat(); color2.g = nextFloat(); color2.b = nextFloat(); color2.a = 1f;

                    Color c = color1;
                    Color[] pixels = temp.GetPixels();
                    for (int i = 0; i < pixels.Length; i++)
                    {
                        // The colour is recomputed only every 500 pixels, so the gradient runs in
                        // bands. For 1000 pixels, i=0 gives color1 and i=500 gives the midpoint,
                        // which holds until the end.
                        if (i % 500 == 0)
                        {
                            c = Color.Lerp(color1, color2, ((float)i / (float) pixels.Length));
                        }
                        pixels[i] = c;
                    }
                    temp.SetPixels(pixels);
                    temp.Apply();

                    return temp;
                }
                return null;
            }
            catch (Exception ex) 
            {
                // Any failure is logged and reported as null, like invalid sizes.
                LogHelper.Log(LogHelper.LogLevel.Error, ex);
                return null;
            }
        }

        public static csdhelper Instance
        {
            get
            {
                // Created lazily on first access.
                if (instance == null)
                {
                    instance = new csdhelper();
                }
                return instance;
            }
        }
    }


    public class UnityPopUps : CustomSelfDrawPanel
    {
        private static bool popUpOpened = false;
        private bool isASubPopUp = false;
        private UnityPopUps mainPopUp = null;

        System.Collections.Generic.List<CustomSelfDrawPanel> popUpSubControls = new System.Collections.Generic.List<CustomSelfDrawPanel>();

        public UnityPopUps()
        {

            this.isPopUp = true;
            // Constructing any pop-up marks one as open, even before it is shown.
            popUpOpened = true;
        }

        public static bool PopUpOpened
        {
            get { return popUpOpened; }
            set { popUpOpened = value; }
        }

        public void SetAsSubPopUp(UnityPopUps popUpToDeactivate)
        {
            this.isASubPopUp = true;
            mainPopUp = popUpToDeactivate;
            // Requires a non-null main pop-up, which is switched off together with its
            // sub-controls.
            this.mainPopUp.PopUpActiveStatus(false);
        }

        public bool IsASubPopUp()
        {
            return this.isASubPopUp;
        }

        public void AddToPopUp(CustomSelfDrawPanel c)
        {
            // A control already added is ignored, so a control is never listed twice.
            if (!popUpSubControls.Contains(c))
            {
                popUpSubControls.Add(c);
                c.isPopUp = true;
            }
        }

        public void ClosePopup() //this is called when the popup should go.
        {
            if (!this.isASubPopUp) //this is a mainpopup, which should go, if ClosePopup is called.
            {
                popUpOpened = false;
            }
            else
            {
                // The main pop-up is reactivated only if it is still in the control list;
                // otherwise the open flag is cleared.
                if (this.mainPopUp.IsControlStillInList())
                {
                    //Activate the main pop up again
                    this.mainPopUp.PopUpActiveStatus(true);
                }
                else
                {
                    popUpOpened = false;
                }
            }

            foreach (CustomSelfDrawPanel c in popUpSubControls)
            {
                c.clearControls();
            }
            this.clearControls();
            // Runs for every close, main or sub.
            UnityPopUps.NullifyPopups();
        }

        private void PopUpActiveStatus(bool Active)
        {
            if (!Active)
            {
                this.isPopUp = false;
            }
            else
            {
                this.isPopUp = true;
            }

            //Change the other controls as well:
            foreach (CustomSelfDrawPanel c in this.popUpSubControls)
            {
                // Keeps the sub-controls' pop-up state in step with this pop-up.
                c.isPopUp = this.isPopUp;
            }

        }


        public static void NullifyPopups()
        {
            // Each forum panel is reset only if its static instance currently exists.
            if (FactionNewForumPanel.instance != null)
                FactionNewForumPanel.instance.SetPopUpToNullUnity();

            if (FactionNewForumPostsPanel.instance != null)
                FactionNewForumPostsPanel.instance.SetPopUpToNullUnity();

            if (CapitalForumPanel.instance != null)
                CapitalForumPanel.instance.SetPopUpToNullUnity();
        }
    }
}
