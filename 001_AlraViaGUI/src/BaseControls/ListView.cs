/*
 * A Windows Forms list view that draws its own column headers in configurable colours, can stretch
 * one column to fill the leftover width, and can stop the user from resizing columns. It shows
 * hover tooltips for items, groups and column headers, taking the text from each item's
 * ToolTipText or from the Tag of a group or column. Most of the behaviour lives in WndProc, which
 * inspects raw window messages and shares the pauseticks, itemShowingTip and groupShowingTip
 * fields across calls to decide when a tooltip is shown or hidden. A nested NativeWindow attaches
 * to the header handle once the control is created, adding column tooltips and the resize lock on
 * the header itself. A set of internal helpers maps a pixel offset to a top item for callers that
 * scroll the list by position.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;
using AlraVia.GUI.HtmlRenderer;

namespace AlraVia.GUI.BaseControls
{
    /// <summary>
    /// Failures in most overrides and helpers are caught and discarded, so a bad column index or a
    /// missing handle leaves the control unchanged rather than throwing.
    /// </summary>
    public class ListView : System.Windows.Forms.ListView
    {
        /// <summary>
        /// Delegate lists behind the VScroll and MouseWheelScroll events, which have hand-written
        /// accessors.
        /// </summary>
        private EventHandler _onVScroll;
        private EventHandler _onMouseWheelScroll;
        /// <summary>
        /// Set when OnNotifyMessage intercepts message 20; nothing in this class reads it.
        /// </summary>
        private bool dummy;
        /// <summary>
        /// Wrapper around the native header window, created in OnCreateControl and released in
        /// Dispose.
        /// </summary>
        private ListView.HeaderControl hdrCtrl;
        /// <summary>
        /// Backing field of LockColumnSize, also read directly by WndProc and OnKeyDown.
        /// </summary>
        private bool locked;
        /// <summary>
        /// Tick count of the last scroll, wheel or button-down event while custom tooltips are on;
        /// 0 means no pause is in effect and a hover may show an item tooltip at once.
        /// </summary>
        private long pauseticks;
        /// <summary>
        /// Index of the group whose tooltip was last handled, or -1 for none, so moving within the
        /// same group does not show the tip again.
        /// </summary>
        private int groupShowingTip = -1;
        /// <summary>
        /// Index of the item whose tooltip is showing, or -1 for none.
        /// </summary>
        private int itemShowingTip = -1;

        /// <summary>
        /// When true, header notifications with codes -326 and -306 are answered with 1, the
        /// header's message 32 is answered with 1, and Control plus key value 107 is swallowed.
        /// </summary>
        [Description("Prevent sizing of column headers.")]
        [Category("Behavior")]
        public bool LockColumnSize
        {
            get
            {
                return this.locked;
            }
            set
            {
                this.locked = value;
            }
        }

        private ToolTip _toolTip;
        /// <summary>
        /// Created on first read, so the hide paths in WndProc test _toolTip instead to avoid
        /// creating a tooltip just to hide it.
        /// </summary>
        public ToolTip toolTip
        {
            get
            {
                if (_toolTip == null)
                {
                    _toolTip = new ToolTip();
                }
                return _toolTip;
            }
            protected set
            {
                _toolTip = value;
            }
        }



        private bool _ShowCustomTooltips;
        /// <summary>
        /// Turns on the item hover tooltips driven by message 673 in WndProc, along with the pause
        /// that scrolling and clicking start.
        /// </summary>
        [Description("Show custom tooltips.")]
        [Category("Behavior")]
        public bool ShowCustomTooltips
        {
            get
            {
                return _ShowCustomTooltips;
            }
            set
            {
                _ShowCustomTooltips = value;
            }
        }

        int _ShowCustomTooltipsXOffset;
        /// <summary>
        /// Width in pixels of a strip at the right edge of the control where no item tooltip is
        /// shown; with Width 400 and offset 50, hovering at X 360 hides the tip instead of showing
        /// it.
        /// </summary>
        public int ShowCustomTooltipsXOffset
        {
            get
            {
                return _ShowCustomTooltipsXOffset;
            }
            set
            {
                _ShowCustomTooltipsXOffset = value;
            }
        }

        int _Column0XOffset;
        /// <summary>
        /// Pixels by which the header text of column 0 is shifted right when nonzero; the text
        /// rectangle keeps its full width.
        /// </summary>
        public int Column0XOffset
        {
            get
            {
                return _Column0XOffset;
            }
            set
            {
                _Column0XOffset = value;
            }
        }

        private System.Drawing.Color _HeaderForeColor = ColorTable.ColorListHeaderFaceDefault;
        public System.Drawing.Color HeaderForeColor
        {
            get
            {
                return _HeaderForeColor;
            }
            set
            {
                _HeaderForeColor = value;
            }
        }

        private System.Drawing.Color _HeaderBackgroundColor = ColorTable.ColorListHeaderBackDefault;
        public System.Drawing.Color HeaderBackgroundColor
        {
            get
            {
                return _HeaderBackgroundColor;
            }
            set
            {
                _HeaderBackgroundColor = value;
            }
        }

        private System.Drawing.Color _GroupBackgroundColor = ColorTable.ColorListGroupBackDefault;
        public System.Drawing.Color GroupBackgroundColor
        {
            get
            {
                return _GroupBackgroundColor;
            }
            set
            {
                _GroupBackgroundColor = value;
            }
        }

        private System.Drawing.Color _GroupForeColor = ColorTable.ColorListGroupFaceDefault;
        public System.Drawing.Color GroupForeColor
        {
            get
            {
                return _GroupForeColor;
            }
            set
            {
                _GroupForeColor = value;
            }
        }

        private System.Drawing.Color _SelectionColor = ColorTable.ColorListSelectionDefault;
        public System.Drawing.Color SelectionColor
        {
            get
            {
                return _SelectionColor;
            }
            set
            {
                _SelectionColor = value;
            }
        }


        /// <summary>
        /// Index of the column stretched to fill the remaining width in resize; -1 turns the
        /// stretch off.
        /// </summary>
        private int _ColumnFill = -1;
        public int ColumnFill
        {
            get
            {
                return _ColumnFill;
            }
            set
            {
                _ColumnFill = value;
            }
        }

        /// <summary>
        /// Adds and removes handlers without a lock: each pass builds the new delegate list from a
        /// snapshot and swaps it in only if the field still holds that snapshot, retrying if
        /// another thread changed it in between.
        /// </summary>
        public event EventHandler VScroll
        {
            add
            {
                EventHandler vScroll = this._onVScroll;
                EventHandler eventHandler;
                do
                {
                    eventHandler = vScroll;
                    vScroll = Interlocked.CompareExchange<EventHandler>(ref this._onVScroll, (EventHandler)Delegate.Combine(eventHandler, value), eventHandler);
                }
                while (vScroll != eventHandler);
            }
            remove
            {
                EventHandler vScroll = this._onVScroll;
                EventHandler eventHandler;
                do
                {
                    eventHandler = vScroll;
                    vScroll = Interlocked.CompareExchange<EventHandler>(ref this._onVScroll, (EventHandler)Delegate.Remove(eventHandler, value), eventHandler);
                }
                while (vScroll != eventHandler);
            }
        }


        /// <summary>
        /// Same lock-free compare-and-swap pattern as VScroll, for the wheel event raised from
        /// WndProc.
        /// </summary>
        public event EventHandler MouseWheelScroll
        {
            add
            {
                EventHandler wheelScroll = this._onMouseWheelScroll;
                EventHandler eventHandler;
                do
                {
                    eventHandler = wheelScroll;
                    wheelScroll = Interlocked.CompareExchange<EventHandler>(ref this._onMouseWheelScroll, (EventHandler)Delegate.Combine(eventHandler, value), eventHandler);
                }
                while (wheelScroll != eventHandler);
            }
            remove
            {
                EventHandler wheelScroll = this._onMouseWheelScroll;
                EventHandler eventHandler;
                do
                {
                    eventHandler = wheelScroll;
                    wheelScroll = Interlocked.CompareExchange<EventHandler>(ref this._onMouseWheelScroll, (EventHandler)Delegate.Remove(eventHandler, value), eventHandler);
                }
                while (wheelScroll != eventHandler);
            }
        }

        private IContainer components;

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <summary>
        /// Restores the white background and the ColorTable defaults for header, group and
        /// selection colours that the fields start with.
        /// </summary>
        public void setDefaultColors()
        {
            BackColor = Color.White;
            HeaderForeColor = ColorTable.ColorListHeaderFaceDefault;
            HeaderBackgroundColor = ColorTable.ColorListHeaderBackDefault;
            GroupForeColor = ColorTable.ColorListGroupFaceDefault;
            GroupBackgroundColor = ColorTable.ColorListGroupBackDefault;
            SelectionColor = ColorTable.ColorListSelectionDefault;
        }

        /// <summary>
        /// True only while base.WndProc is handling message 15, so code that runs during that call
        /// can tell it is inside that message.
        /// </summary>
        public bool isInWmPaintEvent;

        /// <summary>
        /// OwnerDraw makes the base class raise OnDrawColumnHeader, where the header colours are
        /// applied; the style flags paint through an off-screen buffer.
        /// </summary>
        public ListView()
        {
            this.InitializeComponent();

            // ForeColor is set in code because it is inherited from the base control and has no
            // initializer here.
            ForeColor = ColorTable.ColorListFaceDefault;


            //double buffering to reduce flicker

            SetStyle(ControlStyles.EnableNotifyMessage, true);
            DoubleBuffered = true;
            OwnerDraw = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Releases the components container, the header wrapper and the tooltip in that order,
        /// ignoring any failure, and always calls base.Dispose afterwards because that call sits
        /// outside the try.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (this.components != null)
                        this.components.Dispose();
                    if (this.hdrCtrl != null)
                    {
                        this.hdrCtrl.Dispose();
                        // DestroyHandle is called after Dispose because the wrapper's Dispose only
                        // releases its tooltip and leaves the header handle attached.
                        this.hdrCtrl.DestroyHandle();
                        this.hdrCtrl = null;
                    }
                    if (this._toolTip != null)
                    {
                        this._toolTip.Dispose();
                        this._toolTip = null;
                    }
                }
                catch
                {
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Paints each header cell with HeaderBackgroundColor and draws its text in a bold form of
        /// the control font, vertically centred, on one line and cut with an ellipsis when too
        /// long.
        /// </summary>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            try
            {
                e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                // White is filled first so any transparency in HeaderBackgroundColor blends with
                // white rather than with what was drawn before.
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);

                using (SolidBrush backBrush = new SolidBrush(HeaderBackgroundColor))
                    e.Graphics.FillRectangle(backBrush, e.Bounds);

                using (SolidBrush foreBrush = new SolidBrush(HeaderForeColor))
                {
                    using (StringFormat format = new StringFormat())
                    {
                        format.Trimming = StringTrimming.EllipsisCharacter;
                        format.FormatFlags = StringFormatFlags.NoWrap;
                        format.LineAlignment = StringAlignment.Center;
                        format.Alignment = StringAlignment.Near;

                        // The using statement covers the whole if-else that follows, so the bold
                        // font is disposed after whichever branch draws the text.
                        using (Font boldFont = new Font(this.Font, FontStyle.Bold))
                        if (e.ColumnIndex == 0 && Column0XOffset != 0)
                        {
                            // For column 0 the rectangle starts Column0XOffset pixels to the
                            // right; with offset 16 and a cell at X 0 and width 100, text is laid
                            // out from X 16 across 100 pixels.
                            e.Graphics.DrawString(this.Columns[e.ColumnIndex].Text, boldFont, foreBrush,
                                new Rectangle(e.Bounds.X + Column0XOffset, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
                        }
                        else
                        {
                            e.Graphics.DrawString(this.Columns[e.ColumnIndex].Text, boldFont, foreBrush, e.Bounds, format);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The fill column is resized before the base handler runs; an exception in either is
        /// ignored.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                resize();
                base.OnResize(e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gives the ColumnFill column whatever width the other columns leave. Example: Width 500,
        /// other columns 120 and 80, vertical scrollbar visible at 17 pixels gives 500 - 200 - 17 -
        /// 1 = 282. An index past the last column throws inside the try and is ignored.
        /// </summary>
        internal void resize()
        {
            try
            {
                if (ColumnFill > -1)
                {
                    int totalWidth = 0;
                    foreach (ColumnHeader col in this.Columns)
                    {
                        if (col.Index != ColumnFill)
                            totalWidth = totalWidth + col.Width;
                    }
                    this.Columns[ColumnFill].Width = this.Width - totalWidth - (isScrollbarVerticalVisible() ? SystemInformation.VerticalScrollBarWidth : 0) - 1;
                }
            }
            catch { }
        }

        /// <summary>
        /// The header wrapper is created after base.OnCreateControl so the list view already has a
        /// handle to ask for its header.
        /// </summary>
        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();
                this.hdrCtrl = new ListView.HeaderControl(this);
            }
            catch { }
        }
        

        /// <summary>
        /// Message 20 is not passed on to the base handler; it only sets the dummy flag. The
        /// control style set in the constructor is what makes this method receive messages.
        /// </summary>
        protected override void OnNotifyMessage(Message m)
        {
            if (m.Msg == 20)
                this.dummy = true;
            else
                base.OnNotifyMessage(m);
        }

        /// <summary>
        /// Reads the window style at index -16 and tests the bit 2097152, which is set while the
        /// vertical scrollbar is shown.
        /// </summary>
        protected bool isScrollbarVerticalVisible()
        {
            return ((int)NativeMethods.GetWindowLong(this.Handle, -16) & 2097152) != 0;
        }

        /// <summary>
        /// Messages fall through to base.WndProc unless a case clears flag; any exception thrown
        /// while handling a message is swallowed, which then also skips the base call.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            try
            {
                // Cleared when a case has already called the base handler or has answered the
                // message itself.
                bool flag = true;
                switch (message.Msg)
                {
                    // The base handler runs here, wrapped by isInWmPaintEvent, so flag is cleared
                    // to keep it from running twice.
                    case 15:
                        flag = false;
                        this.isInWmPaintEvent = true;
                        base.WndProc(ref message);
                        this.isInWmPaintEvent = false;
                        break;
                    // Reads the notification header from LParam; when the column size is locked,
                    // codes -326 and -306 get result 1 and never reach the base control.
                    case 78:
                        int code = ((NativeMethods.NMHDR)message.GetLParam(typeof(NativeMethods.NMHDR))).code;
                        if (code == -326 || code == -306)
                        {
                            if (this.locked)
                            {
                                message.Result = (IntPtr)1;
                                flag = false;
                            }
                        }
                        break;
                    // Raises VScroll, starts the tooltip pause, and hides any item tooltip so it
                    // does not stay behind at the old position.
                    case 277:
                        this.OnVScroll();
                        if (this._ShowCustomTooltips)
                        {
                            this.pauseticks = DateTime.Now.Ticks;
                        }
                        if (this._ShowCustomTooltips && itemShowingTip > -1)
                        {
                            if (toolTip != null) toolTip.Hide(this);
                            itemShowingTip = -1;
                        }


                        break;
                    // Handled like 277, then also raises MouseWheelScroll with buttons, position
                    // and delta unpacked from the message parameters.
                    case 522:
                        this.OnVScroll();
                        if (this._ShowCustomTooltips)
                        {
                            this.pauseticks = DateTime.Now.Ticks;
                        }
                        if (this._ShowCustomTooltips && itemShowingTip > -1)
                        {
                            if (toolTip != null) toolTip.Hide(this);
                            itemShowingTip = -1;
                        }


                        try
                        {
                            IntPtr lParam = message.LParam;
                            MouseButtons b;
                            // The low 16 bits of WParam hold button flags; only the single values
                            // 1, 2 and 16 map to a button, so any combination gives
                            // MouseButtons.None.
                            switch (message.WParam.ToInt64() & ushort.MaxValue)
                            {
                                case 1:
                                    b = MouseButtons.Left;
                                    break;
                                case 2:
                                    b = MouseButtons.Right;
                                    break;
                                case 16:
                                    b = MouseButtons.Middle;
                                    break;
                                default:
                                    b = MouseButtons.None;
                                    break;
                            }
                            // Integer division by 65536 takes the upper 16 bits. Example: WParam
                            // 0x00780001 gives low bits 1 (Left) and delta 7864321 / 65536 = 120.
                            int delta = unchecked((int)message.WParam.ToInt64()) / 65536;
                            // X is the low 16 bits of LParam and Y its upper 16 bits, taken the
                            // same way as the delta.
                            int x = unchecked((int)lParam.ToInt64()) & ushort.MaxValue;
                            int y = unchecked((int)message.LParam.ToInt64()) / 65536;
                            OnMouseWheelScroll(new MouseEventArgs(b, 0, x, y, delta));
                        }
                        catch { }
                        break;
                    // Group tooltips are tried only when groups are shown, the OS major version is
                    // 6 or higher and at least one group exists.
                    case 512:
                        if (this.ShowGroups && Environment.OSVersion.Version.Major >= 6 && this.Groups != null && this.Groups.Count > 0)
                        {
                            Point clientPoint = this.PointToClient(System.Windows.Forms.Cursor.Position);
                            ListViewHitTestInfo hit = this.HitTest(clientPoint);
                            // A group tooltip is considered only when the pointer is over no item;
                            // otherwise the group tip is hidden and the remembered group cleared.
                            if (hit.Item == null && hit.SubItem == null)
                            {
                                for (int i = 0; i < this.Groups.Count; i++)
                                {
                                    // Group rectangles are asked for with index i + 1, and the
                                    // first group whose rectangle holds the pointer ends the loop.
                                    if (getGroupRectangle(i + 1).Contains(clientPoint))
                                    {
                                        if (i > -1 && i != groupShowingTip)
                                        {
                                            if (this.Groups[i].Tag != null && this.Groups[i].Tag.ToString().Length > 0)
                                            {
                                                // The group's Tag text is shown 20 pixels below the
                                                // pointer for 10 seconds.
                                                toolTip.Show(this.Groups[i].Tag.ToString(), this, new Point(clientPoint.X, clientPoint.Y + 20), 10000);
                                            }
                                            else
                                            {
                                                // A group with no Tag text hides any visible tip but
                                                // is still remembered in groupShowingTip, so it is
                                                // not looked at again until the pointer leaves it.
                                                if (_toolTip != null) _toolTip.Hide(this);
                                            }
                                            groupShowingTip = i;
                                        }
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                if (_toolTip != null) _toolTip.Hide(this);
                                groupShowingTip = -1;
                            }
                        }

                        break;
                    // Hover handling for item tooltips, active only when ShowCustomTooltips is
                    // set.
                    case 673:
                        if (this._ShowCustomTooltips)
                        {
                            // A tick is 100 ns, so 10,000,000 ticks is one second: a hover within
                            // a second of the last scroll, wheel or click hides the item tip
                            // instead of showing one.
                            if (this.pauseticks == 0 || DateTime.Now.Ticks - this.pauseticks > 10000000)
                            {
                                Point clientPoint = this.PointToClient(System.Windows.Forms.Cursor.Position);
                                // Positions inside the right-hand strip of
                                // ShowCustomTooltipsXOffset pixels hide the tip.
                                if (clientPoint.X < this.Width - _ShowCustomTooltipsXOffset)
                                {
                                    ListViewHitTestInfo hit = this.HitTest(clientPoint);
                                    // Nothing changes while the pointer stays on the item whose
                                    // tip is already showing.
                                    if (hit.Item != null && itemShowingTip != hit.Item.Index)
                                    {
                                        if (hit.Item.ToolTipText.Length > 0)
                                        {
                                            toolTip.Show(hit.Item.ToolTipText, this, new Point(clientPoint.X, clientPoint.Y + 20), 10000);
                                            itemShowingTip = hit.Item.Index;
                                            // Once a tip is shown the pause is cleared, so the
                                            // next hover is checked without waiting.
                                            pauseticks = 0;
                                        }
                                        else
                                        {
                                            if (itemShowingTip > -1)
                                            {
                                                if (_toolTip != null) _toolTip.Hide(this);
                                                itemShowingTip = -1;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (itemShowingTip > -1)
                                    {
                                        if (_toolTip != null) _toolTip.Hide(this);
                                        itemShowingTip = -1;
                                    }
                                }
                            }
                            else
                            {
                                if (itemShowingTip > -1)
                                {
                                    if (_toolTip != null) _toolTip.Hide(this);
                                    itemShowingTip = -1;
                                }
                            }
                        }
                        break;
                    // When the pointer leaves, the group tip is hidden if groups are shown;
                    // otherwise the item tip is hidden if custom tooltips are on.
                    case 675:
                        if (this.ShowGroups)
                        {
                            if (this.Groups != null && this.Groups.Count > 0)
                            {
                                if (_toolTip != null) _toolTip.Hide(this);
                                groupShowingTip = -1;
                            }
                        }
                        else if (this._ShowCustomTooltips)
                        {
                            if (itemShowingTip > -1)
                            {
                                if (_toolTip != null) _toolTip.Hide(this);
                                itemShowingTip = -1;
                            }
                        }
                        break;
                    // A button press starts the tooltip pause and hides the group tip, or the item
                    // tip when groups are not shown; itemShowingTip keeps its value here.
                    case 513:
                        if (this._ShowCustomTooltips)
                        {
                            this.pauseticks = DateTime.Now.Ticks;
                        }
                        if (this.ShowGroups)
                        {
                            if (this.Groups != null && this.Groups.Count > 0)
                            {
                                if (_toolTip != null) _toolTip.Hide(this);
                                groupShowingTip = -1;
                            }
                        }
                        else if (this._ShowCustomTooltips && itemShowingTip > -1)
                        {
                            if (_toolTip != null) _toolTip.Hide(this);
                        }
                        break;
                    // Handled the same way as 513.
                    case 516:
                        if (this._ShowCustomTooltips)
                        {
                            this.pauseticks = DateTime.Now.Ticks;
                        }
                        if (this.ShowGroups)
                        {
                            if (this.Groups != null && this.Groups.Count > 0)
                            {
                                if (_toolTip != null) _toolTip.Hide(this);
                                groupShowingTip = -1;
                            }
                        }
                        else if (this._ShowCustomTooltips && itemShowingTip > -1)
                        {
                            if (_toolTip != null) _toolTip.Hide(this);
                        }
                        break;
                }
                if (flag)
                {
                    base.WndProc(ref message);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// With the column size locked, the key with value 107 pressed with Control and no other
        /// modifier is marked handled and not passed to the base control.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyValue == 107 && e.Modifiers == Keys.Control && locked)
            {
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Raises VScroll using the delegate list in _onVScroll; an exception from any handler is
        /// discarded.
        /// </summary>
        protected void OnVScroll()
        {
            try
            {
                if (this._onVScroll != null)
                    this._onVScroll(this, EventArgs.Empty);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raises MouseWheelScroll from WndProc; handler exceptions are discarded in the same way.
        /// </summary>
        protected void OnMouseWheelScroll(MouseEventArgs e)
        {
            try
            {
                if (this._onMouseWheelScroll != null)
                    this._onMouseWheelScroll(this, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Asks the native control for the bounds of the group with the given index and turns the
        /// returned edges into a Rectangle in client coordinates.
        /// </summary>
        protected unsafe Rectangle getGroupRectangle(int GroupIndex)
        {
            NativeMethods.Win32Rect Win32Group = new NativeMethods.Win32Rect();
            // Top is set to 1 before the call because the native message reads it as input as well
            // as writing the rectangle back.
            Win32Group.Top = 1;
            // Passes the address of the local struct, which is why the method is unsafe; the
            // native call fills the struct in place.
            NativeMethods.SendMessage(this.Handle, 4194u, new IntPtr(GroupIndex), new IntPtr(&Win32Group));
            return new Rectangle(Win32Group.Left, Win32Group.Top, Win32Group.Right - Win32Group.Left, Win32Group.Bottom - Win32Group.Top);
        }

        //scrolling functions

        internal int getItemHeight()
        {
            // Height of the first item, used as the height of every row by the scrolling helpers;
            // 0 when the list is empty or the lookup fails.
            int height = 0;
            try
            {
                if (this.Items != null && this.Items.Count > 0)
                {
                    Rectangle firstItemRectangle = this.GetItemRect(0);
                    height = firstItemRectangle.Height;
                }
            }
            catch { }
            return height;
        }

        /// <summary>
        /// Assumes every row has the first row's height: 50 items of 20 pixels give 1000.
        /// </summary>
        internal int getContentHeight()
        {
            int height = 0;
            try
            {
                if (this.Items != null && this.Items.Count > 0)
                {
                    height = this.getItemHeight() * this.Items.Count;
                }
            }
            catch { }
            return height;
        }

        /// <summary>
        /// Pixel offset of the top visible item: TopItem at index 12 with 20-pixel rows gives 240;
        /// 0 when there is no top item.
        /// </summary>
        internal int getVerticalScrollPosition()
        {
            int height = 0;
            try
            {
                if (this.TopItem != null)
                {
                    height = this.TopItem.Index * this.getItemHeight();
                }
            }
            catch { }
            return height;
        }

        /// <summary>
        /// Turns a pixel offset into a top item: 0 selects the first item, any offset at or past
        /// the content height selects the last, and other offsets are divided by the row height.
        /// </summary>
        internal void scrollVertically(int y)
        {
            try
            {
                if (this.Items != null)
                {
                    // With an empty list, indexing item 0 throws and the catch leaves the view as
                    // it was.
                    if (y == 0)
                    {
                        this.TopItem = this.Items[0];
                    }
                    else if (y >= this.getContentHeight())
                    {
                        this.TopItem = this.Items[this.Items.Count - 1];
                    }
                    else
                    {
                        if (this.Items.Count > 0)
                        {
                            int itemheight = getItemHeight();
                            // Rounds half away from zero: y 50 with 20-pixel rows gives 2.5, so
                            // item 3 becomes the top item; the Min keeps the index within the
                            // list.
                            int index = (int)Math.Round(((double)y / (double)itemheight), 0, MidpointRounding.AwayFromZero);
                            this.TopItem = this.Items[Math.Min(index, this.Items.Count - 1)];
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Hides the scrollbar selected by code 0 through the native ShowScrollBar call; failures
        /// are ignored.
        /// </summary>
        internal void disableHorizontalScroll()
        {
            try
            {
                NativeMethods.ShowScrollBar(this.Handle, 0, false);
            }
            catch { }
        }


        #region header tooltips and item mouse events


        #region HeaderControl

        /// <summary>
        /// Subclasses the native header window of the parent list view to show HTML tooltips from
        /// column Tags and to apply LockColumnSize to the header itself.
        /// </summary>
        private class HeaderControl : NativeWindow, IDisposable
        {
            private bool disposed;
            private ListView _parentListView;
            private HtmlToolTip _htmlTooltip;

            /// <summary>
            /// Index of the column whose tooltip was last handled, or -1 for none.
            /// </summary>
            private int columnShowingTip = -1;

            protected ListView GetParentListView()
            {
                return this._parentListView;
            }

            protected void SetParentListView(ListView value)
            {
                this._parentListView = value;
            }

            /// <summary>
            /// Created on first use with a 15-second auto-pop delay; the hide paths check
            /// _htmlTooltip directly so they never create one.
            /// </summary>
            public HtmlToolTip GetHtmlTooltip()
            {
                if (this._htmlTooltip == null)
                {
                    _htmlTooltip = new HtmlToolTip();
                    _htmlTooltip.AutoPopDelay = 15000;
                }
                return _htmlTooltip;
            }

            protected void SetHtmlTooltip(HtmlToolTip value)
            {
                this._htmlTooltip = value;
            }

            /// <summary>
            /// Sends message 4127 to the parent list view to get the header handle and attaches to
            /// it, so the parent must already have a handle.
            /// </summary>
            public HeaderControl(ListView parentListView)
            {
                this.SetParentListView(parentListView);
                // The returned handle is assigned as is, with no check for zero.
                IntPtr handle = NativeMethods.SendMessage(parentListView.Handle, 4127u, IntPtr.Zero, IntPtr.Zero);
                this.AssignHandle(handle);
            }

            /// <summary>
            /// Runs the disposing path once and suppresses finalization; errors are ignored.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    this.Dispose(true);
                    GC.SuppressFinalize(this);
                }
                catch
                {
                }
            }

            /// <summary>
            /// The disposed flag makes repeated calls do nothing; only the tooltip is released, and
            /// the header handle is left to the caller.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                try
                {
                    if (!disposed)
                    {
                        if (disposing)
                        {
                            // dispose managed resources
                            if (_htmlTooltip != null)
                            {
                                _htmlTooltip.Dispose();
                                _htmlTooltip = null;
                            }
                        }
                        disposed = true;
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Messages reach the header's normal handling unless baseInvoke is cleared; if
            /// handling throws, the catch still passes the message to the base handler.
            /// </summary>
            protected override void WndProc(ref Message message)
            {
                try
                {
                    bool baseInvoke = true;
                    switch (message.Msg)
                    {
                        // With the column size locked, message 32 is answered with 1 and not
                        // passed on.
                        case 32:
                            if (this.GetParentListView().LockColumnSize)
                            {
                                message.Result = (IntPtr)1;
                                baseInvoke = false;
                            }
                            break;
                        // Shows the column's Tag as an HTML tip 20 pixels below the pointer for 10
                        // seconds when the pointer moves onto a new column, and hides it when the
                        // pointer is over no column.
                        case 512:
                            int column = this.GetHeaderHitColumn();
                            if (column > -1 && column != this.columnShowingTip)
                            {
                                // Columns with no Tag text still update columnShowingTip, so the
                                // tip stays hidden until another column is reached.
                                object tag = this.GetParentListView().Columns[column].Tag;
                                if (tag != null && tag.ToString().Length > 0)
                                {
                                    Point clientPoint = this.GetParentListView().PointToClient(System.Windows.Forms.Cursor.Position);
                                    this.GetHtmlTooltip().Show(tag.ToString(), this.GetParentListView(), new Point(clientPoint.X, clientPoint.Y + 20), 10000);
                                }
                                else if (this._htmlTooltip != null)
                                {
                                    this._htmlTooltip.Hide(this.GetParentListView());
                                }
                                this.columnShowingTip = column;
                            }
                            else if (column == -1 && this._htmlTooltip != null)
                            {
                                this._htmlTooltip.Hide(this.GetParentListView());
                            }
                            break;
                        // On leaving the header the tip is hidden and the column is forgotten, so
                        // coming back to the same column shows it again.
                        case 675:
                            if (this._htmlTooltip != null)
                                this._htmlTooltip.Hide(this.GetParentListView());
                            this.columnShowingTip = -1;
                            break;
                    }
                    if (baseInvoke)
                        base.WndProc(ref message);
                }
                catch
                {
                    // The base handler is called again here so a failure in the tooltip code does
                    // not stop the header from getting the message.
                    base.WndProc(ref message);
                }
            }

            /// <summary>
            /// Takes the cursor position in the parent's client coordinates, shifts it by the
            /// horizontal scroll position, and hit-tests the header.
            /// </summary>
            public int GetHeaderHitColumn()
            {
                Point clientPoint = this.GetParentListView().PointToClient(System.Windows.Forms.Cursor.Position);
                // Example: pointer at X 40 with the list scrolled 100 pixels gives a header test
                // point at X 140.
                clientPoint.X = clientPoint.X + this.GetHorizontalScrollPosition();
                return HitTestColumn(this.Handle, clientPoint);
            }

            /// <summary>
            /// Reads the horizontal scroll position of the parent with mask 4; returns -1 when the
            /// call fails or throws.
            /// </summary>
            public int GetHorizontalScrollPosition()
            {
                int pos = 0;
                try
                {
                    NativeMethods.SCROLLINFO scrollInfo = new NativeMethods.SCROLLINFO();
                    // Mask 4 selects which SCROLLINFO field the call fills; only nPos is read.
                    scrollInfo.fMask = 4;
                    if (NativeMethods.GetScrollInfo(this.GetParentListView().Handle, 0, scrollInfo))
                    {
                        pos = scrollInfo.nPos;
                    }
                    else
                    {
                        pos = -1;
                    }
                }
                catch
                {
                    pos = -1;
                }
                return pos;
            }

            /// <summary>
            /// Hit-tests the header with flag mask 2, the test that returns a column index.
            /// </summary>
            public int HitTestColumn(IntPtr hwnd, Point point)
            {
                return HitTestHeader(hwnd, point, 2);
            }

            /// <summary>
            /// Sends message 0x1206 with the point; the column index returned is used only when the
            /// hit flags share a bit with testType, and -1 is returned otherwise or on any
            /// exception.
            /// </summary>
            private static int HitTestHeader(IntPtr hwnd, Point point, int testType)
            {
                int index = -1;
                try
                {
                    NativeMethods.HDHITTESTINFO hti = new NativeMethods.HDHITTESTINFO();

                    hti.pt_x = point.X;
                    hti.pt_y = point.Y;

                    IntPtr ret = NativeMethods.SendMessageHDHITTESTINFO(hwnd, 0x1206, IntPtr.Zero, hti);

                    // A point the header reports with none of the tested flags, such as one past
                    // the last column, gives -1 even if the call returned an index.
                    if ((hti.flags & testType) != 0)
                    {
                        index = ret.ToInt32();
                    }
                }
                catch
                {
                    index = -1;
                }
                return index;
            }
        }

        #endregion
        #endregion
    }
}
