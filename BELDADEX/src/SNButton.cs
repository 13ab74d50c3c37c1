/*
 * A button that paints itself entirely: it draws one of three background bitmaps chosen by mouse
 * state, then an optional icon, centered text and, when focused, a dotted rectangle. The mouse,
 * focus and text handlers update state flags and redraw at once, and OnPaint redraws through the
 * same Draw method. Draw recomputes the DPI scale fields on every call, and DrawIcon reads them,
 * so DrawIcon relies on Draw having run first. The constructor calls Initialize to load the
 * default backgrounds and the text offset.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace BELDADEX
{
    public class SNButton : Button
    {
        /// <summary>
        /// Backing value for ButtonType; with Normal no icon is loaded unless ImageSourceIcon
        /// supplies one.
        /// </summary>
        private IconType type = IconType.Normal;

        private int _iPositionX = 0;
        private int _iPositionY = 0;
        private int _iPositionMoveRight = 0;
        /// <summary>
        /// Private bitmaps that Draw paints; the setters below and Initialize fill them.
        /// </summary>
        private Image _sourceNormal;
        private Image _sourceOver;
        private Image _sourceClick;
        private Image _sourceIcon;
        /// <summary>
        /// Set by the event handlers and read by Draw to pick the background and decide on the
        /// focus rectangle.
        /// </summary>
        private bool _isMouseDown = false;
        private bool _isMouseOver = false;
        private bool _isFocused = false;
        /// <summary>
        /// Scale relative to 96 DPI, written by Draw and then read by DrawIcon.
        /// </summary>
        private float DPIx = 1;
        private float DPIy = 1;
        /// <summary>
        /// Despite its name, this scales the icon's X position only; Draw lowers it to 0.8 when
        /// horizontal DPI is over 110%.
        /// </summary>
        private float factordpiy = 1;
        private bool showIcon = true;
       


        public SNButton()
        {
            Initialize();
        }
       
        #region Public Method
        /// <summary>
        /// Write-only; each image setter stores a new Bitmap built from the given image, so the
        /// button holds its own copy apart from the caller's object, and the change shows on the
        /// next draw.
        /// </summary>
        public Image ImageSourceNormal
        {
            set { _sourceNormal = new Bitmap(value); }
        }

        public Image ImageSourceOver
        {
            set { _sourceOver = new Bitmap(value); }
        }

        public Image ImageSourceClick
        {
            set { _sourceClick = new Bitmap(value); }
        }

        /// <summary>
        /// Sets the icon directly, whatever ButtonType is; a later ButtonType assignment replaces
        /// it.
        /// </summary>
        public Image ImageSourceIcon
        {
            set { _sourceIcon = new Bitmap(value); }
        }

        /// <summary>
        /// Horizontal offset added to the text rectangle in DrawText, not DPI-scaled; Initialize
        /// sets -10, which moves centered text 10 px left.
        /// </summary>
        [Description("Sets the custom property")]
        [Category("Custom")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int PixMoveToRight
        {
            get { return _iPositionMoveRight; }
            set { _iPositionMoveRight = value; }
        }

        /// <summary>
        /// Assigning chooses the icon: Normal (also TYPE_NORMAL, the same value) clears it, and
        /// Next and Back load fresh bitmaps. BlackX matches no case and keeps the current icon. No
        /// repaint happens here.
        /// </summary>
        [Description("Sets the custom property")]
        [Category("Custom")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IconType ButtonType
        {
            get { return type; }
            set
            {
                type = value;
                switch (type)
                {
                    case IconType.Normal:
                        _sourceIcon = null;
                        break;
                    case IconType.Next:
                        _sourceIcon = new Bitmap(UserFilesResources.next_next_icon);
                        break;
                    case IconType.Back:
                        _sourceIcon = new Bitmap(UserFilesResources.previous_back_icon);
                        break;
                }
            }

        }

        /// <summary>
        /// Unscaled icon X; DrawIcon multiplies it by DPIx and factordpiy.
        /// </summary>
        [Description("Sets the custom property")]
        [Category("Custom")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int IconPositionX
        {
            get { return _iPositionX; }
            set { _iPositionX = value; }
        }

        /// <summary>
        /// Unscaled icon Y; DrawIcon multiplies it by DPIy only.
        /// </summary>
        [Description("Sets the custom property")]
        [Category("Custom")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int IconPositionY
        {
            get { return _iPositionY; }
            set { _iPositionY = value; }
        }

        /// <summary>
        /// Hides the icon without clearing it, so turning it back on shows the same image again.
        /// </summary>
        [Description("Sets the custom property")]
        [Category("Custom")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IconVisible
        {
            get { return showIcon; }
            set { showIcon = value; }
        }
     
        /// <summary>
        /// Public, so calling it again after setup overwrites any custom backgrounds and the text
        /// offset with the defaults.
        /// </summary>
        public void Initialize()
        {
            //Set default image
            _sourceNormal = new Bitmap(UserFilesResources.button);
            _sourceOver = new Bitmap(UserFilesResources.button_over);
            _sourceClick = new Bitmap(UserFilesResources.button_click);
            _iPositionMoveRight = -10;

            this.SetStyle(ControlStyles.StandardClick, true);
        }

        #endregion

        #region Protected Method
        protected override void OnCreateControl()
        {
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Invalidate followed by Update repaints synchronously, so the new text is on screen
            // before the base raises TextChanged.
            Invalidate();
            Update();

            base.OnTextChanged(e);

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics grfx = e.Graphics;

            // Clearing to the parent's color keeps transparent areas of the bitmaps from showing
            // stale pixels.
            grfx.Clear(Parent.BackColor);


            this.Draw(grfx);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            _isMouseDown = true;

            // The flag is set for any mouse button, but only the left button triggers an immediate
            // redraw.
            if (e.Button == MouseButtons.Left)
            {
                // The mouse handlers draw through CreateGraphics instead of invalidating, so a
                // state change shows without waiting for a paint message.
                Graphics grfx = CreateGraphics();
                this.Draw(grfx);
            }

        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _isMouseOver = true;
            Graphics grfx = CreateGraphics();
            this.Draw(grfx);

        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _isMouseOver = false;

            Graphics grfx = CreateGraphics();
            this.Draw(grfx);

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Clearing the flag before redrawing makes Draw pick the over or normal image.
            _isMouseDown = false;

            // CreateGraphics on a disposed control throws, so drawing is skipped then.
            if (!(this.IsDisposed))
            {
                Graphics grfx = CreateGraphics();
                this.Draw(grfx);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _isFocused = true;
            Graphics grfx = CreateGraphics();
            this.Draw(grfx);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            _isFocused = false;
            Graphics grfx = CreateGraphics();
            this.Draw(grfx);
        }
    

        protected virtual void Draw(Graphics g)
        {

            // At 144 DPI: DPIx = 144 / 96 = 1.5.
            DPIx = g.DpiX / 96f;
            DPIy = g.DpiY / 96f;

            if (DPIx > 1.1f) { this.factordpiy = 0.8f; }
            //Image
            Image img = _sourceNormal;

            // Over and down gives click, over alone gives over, and neither gives normal. Down but
            // not over (pointer dragged out while held) matches none of them and keeps the initial
            // normal image.
            if (_isMouseOver && _isMouseDown)
                img = _sourceClick;

            if (_isMouseOver && !_isMouseDown)
                img = _sourceOver;

            if (!_isMouseOver && !_isMouseDown)
                img = _sourceNormal;

            Rectangle r = new Rectangle(new Point(0, 0), this.Size);

            // Stretches the whole source bitmap over the client area, whatever its pixel size.
            g.DrawImage(img, r, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);

            //Draw Icon
            if (_sourceIcon != null && this.showIcon)
                DrawIcon(g);
            //Draw String
            DrawText(g);

            if (_isFocused)
            {
                // For a 100x30 button the dotted rectangle starts at (4,4) and is 91x22.
                short padding = 4;
                //Rectangle to draw
                Size rectSize = new Size(this.Size.Width - padding * 2 - 1, this.Size.Height - padding * 2);
                Rectangle focusR = new Rectangle(new Point(padding, padding), rectSize);
                //Draw a focus rectangle
                Pen p = new Pen(System.Drawing.Color.Gray);
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                g.DrawRectangle(p, focusR);
            }
        }

        protected virtual void DrawText(Graphics g)
        {
            float x = 0;
            float y = 0;
            float width = this.Width;

            // Full width, and 5 px taller than the control; centered alignment then places the
            // text inside it.
            RectangleF textRectangle = new RectangleF(x, y, width, this.Height + 5);

            int height = 1;

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // Moves the rectangle by PixMoveToRight horizontally and up 1 px.
            textRectangle.Offset(_iPositionMoveRight, -height);
            SolidBrush s = new SolidBrush(Color.White);

            // A disabled button draws gray text instead of white.
            if (!this.Enabled)
            {
                s = new SolidBrush(Color.Gray);

            }



            g.DrawString(this.Text, this.Font, s, textRectangle, sf);

            s.Dispose();
        }

        protected virtual void DrawIcon(Graphics g)
        {

            Image img = this._sourceIcon;

            // At 144 DPI with IconPositionX 20 and IconPositionY 20: X = 20 * 1.5 * 0.8 = 24 and Y
            // = 20 * 1.5 = 30. The icon is drawn at its own size.
            g.DrawImage(img, (_iPositionX * DPIx) * factordpiy, (_iPositionY * DPIy));
        }
        #endregion

        /// <summary>
        /// TYPE_NORMAL is an alias sharing Normal's value; BlackX has no matching case in the
        /// ButtonType setter.
        /// </summary>
        public enum IconType { Normal, Next, Back, BlackX, TYPE_NORMAL = Normal }
    }

}
