/*
 * Declares a contract that hands out UI style assets through parameterless getters: fonts of one
 * family, text sizes, button and tint images, and colors. Because of this using, every Color here
 * is System.Drawing.Color, not a Unity color.
 */
using System.Drawing;

namespace AssetLoading
{
    public interface IStyleManager
    {
        #region PrimaryFontFamily

        /// <summary>
        /// Fonts are fully qualified as Unity types, since only System.Drawing is imported.
        /// </summary>
        UnityEngine.Font regular();
        UnityEngine.Font italic();
        UnityEngine.Font bold();
        UnityEngine.Font lightweight();
        UnityEngine.Font heavy();
        UnityEngine.Font ultrabold();
        UnityEngine.Font boldItalic();

        #endregion

        #region TextSize

        float BodyTextSize();
        float LabelTextSize();
        float ButtonTextSize();
        float TutorialTextSize();
        float HeaderTextSize();
        float TitleTextSize();

        #endregion TextSize

        #region ButtonStyles       

        BaseImage ButtonNormal();
        BaseImage ButtonConfirm();
        BaseImage ButtonCancel();

        /// <summary>
        /// Button colors are returned separately from the button images above.
        /// </summary>
        Color ButtonNormalColor();
        Color ButtonConfirmColor();
        Color ButtonCancelColor();

        #endregion

        #region ImageColorTints

        BaseImage DarkTint();
        BaseImage LightTint();
        BaseImage WhiteTint();
        Color LightTintColor();

        #endregion

        #region TextColor

        Color LightTextColor();
        Color DarkTextColor();

        #endregion
    }
}
