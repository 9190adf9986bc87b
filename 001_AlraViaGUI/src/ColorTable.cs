/*
 * Holds the application's fixed palette as static System.Drawing colors, grouped by surface: text
 * on white, accents, window header, buttons, lists, control borders, tooltips, message box and
 * progress bar. A few entries also carry the same color as a six-digit hex string with no leading
 * '#'. Role colors such as button backgrounds are set by reading the base accent fields, so each
 * accent family's three shades are defined once. All fields are static and are set once, in
 * declaration order, the first time the class is used.
 */
using System;
using System.Drawing;

namespace AlraVia.GUI {
    /// <summary>
    /// Every three-argument Color.FromArgb call here yields a fully opaque color with alpha 255,
    /// and any component outside 0 to 255 would throw ArgumentException while the type initializes.
    /// </summary>
    internal class ColorTable {
        internal static Color ColorFaceOnWhiteDefault =
            Color.FromArgb(40, 48, 46);
        /// <summary>
        /// Must spell the same RGB as the Color above it: 40, 48 and 46 are 28, 30 and 2E in hex.
        /// Nothing links the pair, so changing one leaves the other stale; the same holds for each
        /// HTML field below.
        /// </summary>
        internal static String HTMLFaceOnWhiteDefault =
            "28302E";
        internal static Color ColorFaceOnWhiteLight =
            Color.FromArgb(146, 150, 159);
        internal static String HTMLFaceOnWhiteLight =
            "92969F";
        internal static Color ColorFaceOnWhiteMedium =
            Color.FromArgb(104, 110, 108);
        internal static String HTMLFaceOnWhiteMedium =
            "686E6C";
        /// <summary>
        /// Repeats the accent literal 2, 204, 131 rather than reading ColorAccentDefault, so a
        /// change to the accent does not reach this field. The active navigation color further down
        /// does the same.
        /// </summary>
        internal static Color ColorFaceOnWhiteStrong =
            Color.FromArgb(2, 204, 131);
        internal static String HTMLFaceOnWhiteStrong =
            "02CC83";
        internal static Color ColorFaceLinkDefault =
            Color.FromArgb(39, 120, 230);
        internal static String HTMLFaceLinkDefault =
            "2778E6";
        /// <summary>
        /// Heads a three-step family where Dark and DarkDark lower each channel, for example green
        /// 204 to 187 to 179. The OK button fields use these steps for the normal, hot and pressed
        /// backgrounds.
        /// </summary>
        internal static Color ColorAccentDefault =
            Color.FromArgb(2, 204, 131);
        internal static String HTMLAccentDefault =
            "02CC83";
        internal static Color ColorAccentDefaultDark =
            Color.FromArgb(0, 187, 119);
        internal static Color ColorAccentDefaultDarkDark =
            Color.FromArgb(0, 179, 114);
        internal static Color ColorAccentDefaultLight =
            Color.FromArgb(242, 255, 249);
        internal static Color ColorAccentDark =
            Color.FromArgb(184, 187, 186);
        /// <summary>
        /// Risk and Medium follow the same three-step darkening as the default accent: red goes
        /// 244, 233, 208 and the medium orange goes 255/144, 230/131, 208/120.
        /// </summary>
        internal static Color ColorAccentRisk =
            Color.FromArgb(244, 44, 44);
        internal static Color ColorAccentRiskDark =
            Color.FromArgb(233, 34, 34);
        internal static Color ColorAccentRiskDarkDark =
            Color.FromArgb(208, 9, 9);
        internal static Color ColorAccentMedium =
            Color.FromArgb(255, 144, 0);
        internal static Color ColorAccentMediumDark =
            Color.FromArgb(230, 131, 0);
        internal static Color ColorAccentMediumDarkDark =
            Color.FromArgb(208, 120, 0);
        internal static Color ColorWindowFrameHeaderDefault =
            Color.FromArgb(41, 45, 49);
        internal static Color ColorWindowFrameHeaderDefaultSeparator =
            Color.FromArgb(58, 61, 64);
        /// <summary>
        /// Hover on the header goes darker than the header itself, 41, 45, 49 down to 32, 36, 39.
        /// </summary>
        internal static Color ColorWindowFrameHeaderDefaultHover =
            Color.FromArgb(32, 36, 39);
        internal static Color ColorWindowFrameHeaderForeColorNav =
            Color.FromArgb(187, 187, 187);
        internal static Color ColorWindowFrameHeaderForeColorNavActive =
            Color.FromArgb(2, 204, 131);
        internal static Color ColorWindowFrameHeaderForeColorNavOver =
            Color.FromArgb(255, 255, 255);
        internal static Color ColorWindowFrameHeaderControlForeColorDefault =
            Color.FromArgb(187, 187, 187);
        internal static Color ColorWindowFrameHeaderControlForeColorHotDefault =
            Color.FromArgb(255, 255, 255);
        internal static Color ColorWindowFrameHeaderControlForeColorPressedDefault =
            Color.FromArgb(187, 187, 187);
        internal static Color ColorWindowFrameHeaderControlForeColorOnWhite =
            Color.FromArgb(9, 37, 68);
        internal static Color ColorWindowFrameHeaderControlForeColorHotOnWhite =
            Color.FromArgb(40, 48, 46);
        internal static Color ColorWindowFrameHeaderControlForeColorPressedOnWhite =
            Color.FromArgb(9, 37, 68);
        internal static Color ColorFooterBackDefault =
            Color.FromArgb(242, 244, 243);
        internal static Color ColorSeparatorDefault =
            Color.FromArgb(215, 215, 215);
        internal static Color ColorSeparatorLightDefault =
            Color.FromArgb(229, 229, 229);
        internal static Color ColorHighlightDefault =
            Color.FromArgb(229, 229, 229);
        internal static Color ColorButtonBackDisabledDefault =
            Color.FromArgb(220, 220, 220);
        internal static Color ColorButtonFaceDisabledDefault =
            Color.FromArgb(180, 180, 180);
        /// <summary>
        /// Color is a struct, so this field holds a copy of ColorAccentDefault taken when the type
        /// initializes; reassigning the accent later does not update it. Static initializers run in
        /// textual order, so if this line moved above its source it would read Color.Empty.
        /// </summary>
        internal static Color ColorButtonOKBackDefault =
            ColorAccentDefault;
        internal static Color ColorButtonOKBackHotDefault =
            ColorAccentDefaultDark;
        internal static Color ColorButtonOKBackPressedDefault =
            ColorAccentDefaultDarkDark;
        internal static Color ColorButtonOKFaceDefault =
            Color.FromArgb(255, 255, 255);
        internal static Color ColorButtonOKFaceHotDefault =
            Color.FromArgb(255, 255, 255);
        internal static Color ColorButtonOKFacePressedDefault =
            Color.FromArgb(255, 255, 255);
        /// <summary>
        /// Only the background changes across normal, hot and pressed states for the risk button;
        /// its face stays white in every state, as with the default and medium buttons.
        /// </summary>
        internal static Color ColorButtonOKBackRisk =
            ColorAccentRisk;
        internal static Color ColorButtonOKBackHotRisk =
            ColorAccentRiskDark;
        internal static Color ColorButtonOKBackPressedRisk =
            ColorAccentRiskDarkDark;
        internal static Color ColorButtonOKFaceRisk =
            Color.FromArgb(255, 255, 255);
        internal static Color ColorButtonOKFaceHotRisk =
            Color.FromArgb(255, 255, 255);
        internal static Color ColorButtonOKFacePressedRisk =
            Color.FromArgb(255, 255, 255);
        internal static Color ColorButtonOKBackMedium =
            ColorAccentMedium;
        internal static Color ColorButtonOKBackHotMedium =
            ColorAccentMediumDark;
        internal static Color ColorButtonOKBackPressedMedium =
            ColorAccentMediumDarkDark;
        internal static Color ColorButtonOKFaceMedium =
            Color.FromArgb(255, 255, 255);
        internal static Color ColorButtonOKFaceHotMedium =
            Color.FromArgb(255, 255, 255);
        internal static Color ColorButtonOKFacePressedMedium =
            Color.FromArgb(255, 255, 255);
        /// <summary>
        /// The cancel background darkens by 10 per channel per state, 240 to 230 to 220, while its
        /// face keeps one gray in all three states.
        /// </summary>
        internal static Color ColorButtonCancelBackDefault =
            Color.FromArgb(240, 240, 240);
        internal static Color ColorButtonCancelBackHotDefault =
            Color.FromArgb(230, 230, 230);
        internal static Color ColorButtonCancelBackPressedDefault =
            Color.FromArgb(220, 220, 220);
        internal static Color ColorButtonCancelFaceDefault =
            Color.FromArgb(101, 104, 107);
        internal static Color ColorButtonCancelFaceHotDefault =
            Color.FromArgb(101, 104, 107);
        internal static Color ColorButtonCancelFacePressedDefault =
            Color.FromArgb(101, 104, 107);
        internal static Color ColorListFaceDefault =
            Color.FromArgb(40, 48, 46);
        /// <summary>
        /// Paired with ColorListEvenDefault at the end of the class, giving rows alternating
        /// between 245 gray and white.
        /// </summary>
        internal static Color ColorListOddDefault =
            Color.FromArgb(245, 245, 245);
        /// <summary>
        /// Reads ColorSeparatorDefault, which is declared earlier, so it gets 215, 215, 215; the
        /// header separator and list selection below follow the same rule.
        /// </summary>
        internal static Color ColorListGroupSeparatorDefault =
            ColorSeparatorDefault;
        internal static Color ColorListGroupBackDefault =
            Color.FromArgb(242, 244, 243);
        internal static Color ColorListGroupFaceDefault =
            Color.FromArgb(40, 48, 46);
        internal static Color ColorListGroupFaceLight =
            Color.FromArgb(146, 150, 159);
        internal static Color ColorListHeaderBackDefault =
            Color.FromArgb(239, 239, 239);
        internal static Color ColorListHeaderFaceDefault =
            Color.FromArgb(40, 48, 46);
        internal static Color ColorListHeaderSeparatorDefault =
            ColorSeparatorDefault;
        internal static Color ColorListSelectionDefault =
            ColorHighlightDefault;
        internal static Color ColorControlBorderDefault =
            Color.FromArgb(215, 215, 215);
        internal static Color ColorControlBorderPressedDefault =
            Color.FromArgb(147, 147, 147);
        internal static Color ColorControlBorderDisabled =
            Color.FromArgb(215, 215, 215);
        internal static Color ColorControlBorderHighlight =
            Color.FromArgb(240, 240, 240);
        internal static Color ColorControlFaceDisabled =
            Color.FromArgb(180, 180, 180);
        internal static Color ColorControlFilled =
            ColorAccentDefault;
        internal static Color ColorControlFilledDisabled =
            Color.FromArgb(180, 180, 180);
        internal static Color ColorTooltipFaceDefault =
            Color.FromArgb(41, 45, 49);
        /// <summary>
        /// 41, 45 and 49 are 29, 2D and 31 in hex, matching ColorTooltipFaceDefault.
        /// </summary>
        internal static String HTMLTooltipFaceDefault =
            "292D31";
        internal static Color ColorTooltipBackDefault =
            Color.FromArgb(229, 229, 229);
        internal static Color ColorWindowFrameHeaderForeColorMessageBox =
            ColorFaceOnWhiteDefault;
        /// <summary>
        /// Uses the same 242, 244, 243 as ColorFooterBackDefault, but as its own literal, so the
        /// two do not move together.
        /// </summary>
        internal static Color ColorWindowFrameHeaderBackMessageBoxDefault =
            Color.FromArgb(242, 244, 243);
        internal static Color ColorWindowFrameHeaderControlForeColorMessageBox =
            Color.FromArgb(40, 48, 46);
        /// <summary>
        /// Hover on a message box header control darkens the face by 30 per channel, from 40, 48,
        /// 46 to 10, 18, 16, whereas on the main dark header the hot color becomes white.
        /// </summary>
        internal static Color ColorWindowFrameHeaderControlForeColorHotMessageBox =
            Color.FromArgb(10, 18, 16);
        internal static Color ColorWindowFrameHeaderControlForeColorPressedMessageBox =
            Color.FromArgb(40, 48, 46);
        internal static Color ColorProgressBarDefault =
            Color.FromArgb(51, 65, 61);
        internal static Color ColorSelectionBackDefult =
            Color.FromArgb(247, 247, 247);
        /// <summary>
        /// Copies ColorControlBorderDefault, which must stay declared above this line for the copy
        /// to hold 215, 215, 215.
        /// </summary>
        internal static Color ColorProgressBarBorder =
            ColorControlBorderDefault;
        /// <summary>
        /// Color.White is a named known color, so == against Color.FromArgb(255, 255, 255) is false
        /// even though the ARGB values are equal; compare with ToArgb when matching it against the
        /// white faces above.
        /// </summary>
        internal static Color ColorListEvenDefault =
            Color.White;

    }
}
