using System.Drawing;
using System.Windows.Forms;

namespace AlraVia.GUI.BaseControls
{
    /// <summary>
    /// Flat button whose back and face colours follow one of the ColorTable sets for the normal,
    /// hot and pressed states.
    /// </summary>
    public class Button : System.Windows.Forms.Button
    {
        public Button()
        {
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.Cursor = Cursors.Hand;
            this.setButtonOK();
        }

        private Color colorFace;
        private Color colorFaceHot;
        private Color colorFacePressed;

        private void setColors(Color back, Color backHot, Color backPressed, Color face, Color faceHot, Color facePressed)
        {
            this.BackColor = back;
            this.FlatAppearance.MouseOverBackColor = backHot;
            this.FlatAppearance.MouseDownBackColor = backPressed;
            this.colorFace = face;
            this.colorFaceHot = faceHot;
            this.colorFacePressed = facePressed;
            this.ForeColor = face;
        }

        public void setButtonOK()
        {
            this.setColors(ColorTable.ColorButtonOKBackDefault, ColorTable.ColorButtonOKBackHotDefault, ColorTable.ColorButtonOKBackPressedDefault,
                ColorTable.ColorButtonOKFaceDefault, ColorTable.ColorButtonOKFaceHotDefault, ColorTable.ColorButtonOKFacePressedDefault);
        }

        public void setButtonOKRisk()
        {
            this.setColors(ColorTable.ColorButtonOKBackRisk, ColorTable.ColorButtonOKBackHotRisk, ColorTable.ColorButtonOKBackPressedRisk,
                ColorTable.ColorButtonOKFaceRisk, ColorTable.ColorButtonOKFaceHotRisk, ColorTable.ColorButtonOKFacePressedRisk);
        }

        public void setButtonCancel()
        {
            this.setColors(ColorTable.ColorButtonCancelBackDefault, ColorTable.ColorButtonCancelBackHotDefault, ColorTable.ColorButtonCancelBackPressedDefault,
                ColorTable.ColorButtonCancelFaceDefault, ColorTable.ColorButtonCancelFaceHotDefault, ColorTable.ColorButtonCancelFacePressedDefault);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            this.ForeColor = this.colorFaceHot;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            this.ForeColor = this.colorFace;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            this.ForeColor = this.colorFacePressed;
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            this.ForeColor = this.colorFaceHot;
            base.OnMouseUp(mevent);
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.ForeColor = this.Enabled ? this.colorFace : ColorTable.ColorButtonFaceDisabledDefault;
        }
    }
}
