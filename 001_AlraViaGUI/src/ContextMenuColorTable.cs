/*
 * Supplies a fixed palette to a WinForms professional ToolStrip renderer: white backgrounds, with
 * highlight and separator colors read from ColorTable. The constructor fills the private fields
 * once through SetSideBarColor, and each overridden property returns one of them. Color is a
 * struct, so the values are copied at construction, and later changes to ColorTable's values do
 * not reach an existing instance.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AlraVia.GUI
{
    public class ContextMenuColorTable : ProfessionalColorTable
    {
        Color image_margin_gradient_begin;
        Color image_margin_gradient_end;
        Color image_margin_gradient_middle;
        Color image_margin_revealed_gradient_begin;
        Color image_margin_revealed_gradient_end;
        Color image_margin_revealed_gradient_middle;
        Color menu_border;
        Color menuitem_border;
        Color menu_item_selected;
        Color menu_gradientbegin;
        Color menu_gradientend;
        Color menu_item_selected_gradient_begin;
        Color menu_item_selected_gradient_end;
        Color separator_dark;
        Color separator_light;

        /// <summary>
        /// The fields must be filled here, before a renderer reads any override; otherwise every
        /// property would return default(Color), which is Color.Empty.
        /// </summary>
        public ContextMenuColorTable()
        {
            SetSideBarColor();
        }

        /// <summary>
        /// Selection begin and end get the same highlight color, so the selection gradient renders
        /// as a flat fill.
        /// </summary>
        private void SetSideBarColor()
        {
            menu_gradientbegin = Color.White;
            menu_gradientend = Color.White;
            menuitem_border = ColorTable.ColorHighlightDefault;
            menu_item_selected = ColorTable.ColorHighlightDefault;
            menu_border = ColorTable.ColorSeparatorDefault;
            // FromArgb(255, 255, 255) is opaque white, the same pixel value as Color.White, so the
            // image margin blends into the white menu body.
            image_margin_gradient_begin = Color.FromArgb(255, 255, 255);
            image_margin_gradient_end = Color.FromArgb(255, 255, 255);
            image_margin_gradient_middle = Color.FromArgb(255, 255, 255);
            image_margin_revealed_gradient_begin = Color.White;
            image_margin_revealed_gradient_end = Color.White;
            image_margin_revealed_gradient_middle = Color.White;
            menu_item_selected_gradient_begin = ColorTable.ColorHighlightDefault;
            menu_item_selected_gradient_end = ColorTable.ColorHighlightDefault;
            // Both separator tones share one color, so a separator draws as a single-tone line
            // rather than a two-tone groove.
            separator_dark = ColorTable.ColorSeparatorDefault;
            separator_light = ColorTable.ColorSeparatorDefault;
        }
        
        /// <summary>
        /// The image margin is the column behind item icons; its three gradient stops are all
        /// white, so it shows no visible gradient.
        /// </summary>
        public override Color ImageMarginGradientBegin
        {
            get
            {
                return image_margin_gradient_begin;
            }
        }
        public override Color ImageMarginGradientEnd
        {
            get
            {
                return image_margin_gradient_end;
            }
        }
        public override Color ImageMarginGradientMiddle
        {
            get
            {
                return image_margin_gradient_middle;
            }
        }
        /// <summary>
        /// The "revealed" margin variants are also white, so the margin looks the same in both
        /// states.
        /// </summary>
        public override Color ImageMarginRevealedGradientBegin
        {
            get
            {
                return image_margin_revealed_gradient_begin;
            }
        }
        public override Color ImageMarginRevealedGradientEnd
        {
            get
            {
                return image_margin_revealed_gradient_end;
            }
        }
        public override Color ImageMarginRevealedGradientMiddle
        {
            get
            {
                return image_margin_revealed_gradient_middle;
            }
        }
        /// <summary>
        /// MenuBorder outlines the whole dropdown with the separator color, while MenuItemBorder
        /// outlines the hovered item with the highlight color.
        /// </summary>
        public override Color MenuBorder
        {
            get
            {
                return menu_border;
            }
        }
        public override Color MenuItemBorder
        {
            get
            {
                return menuitem_border;
            }
        }
        /// <summary>
        /// The strip background is white at both ends.
        /// </summary>
        public override Color MenuStripGradientBegin
        {
            get
            {
                return menu_gradientbegin;
            }
        }
        public override Color MenuStripGradientEnd
        {
            get
            {
                return menu_gradientbegin;
            }
        }
        /// <summary>
        /// MenuItemSelected is the highlight color, matching the selected gradient stops below.
        /// </summary>
        public override Color MenuItemSelected
        {
            get
            {
                return menu_item_selected;
            }
        }
        public override Color MenuItemSelectedGradientBegin
        {
            get
            {
                return menu_item_selected_gradient_begin;
            }
        }
        public override Color MenuItemSelectedGradientEnd
        {
            get
            {
                return menu_item_selected_gradient_end;
            }
        }
        public override Color SeparatorDark
        {
            get
            {
                return separator_dark;
            }
        }
        /// <summary>
        /// SeparatorLight returns the same color as SeparatorDark.
        /// </summary>
        public override Color SeparatorLight
        {
            get
            {
                return separator_light;
            }
        }
    }
}
