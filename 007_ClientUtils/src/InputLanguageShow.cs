/*
 * Shows the current input language in a small borderless, always-on-top popup, as an image plus a
 * caption, without taking focus from the window the user is typing in. In the constructor,
 * reflection calls the protected SetStyle on every child control to clear Selectable, while
 * WndProc and ShowWithoutActivation keep the form itself from activating when shown or clicked.
 * Callers refresh the display through ShowChangeInputLanguage, dragging the caption moves the
 * popup, and clicking the image calls InputLanguageUtil.ChangeInputLanguage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ClientUtils
{
    public class InputLanguageShow : Form
    {
        /// <summary>
        /// Grab offset of the cursor, written on MouseDown and read on every MouseMove so the popup
        /// follows the drag.
        /// </summary>
        Point formPoint;
        /// <summary>
        /// Argument array shared by every reflective SetStyle call, turning Selectable off.
        /// </summary>
        private object[] SetControlStyleArgs = { ControlStyles.Selectable, false };
        MethodInfo SetControlStyleMethod;
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int MA_NOACTIVATE = 0X0003;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_lblDescription;
        private System.Windows.Forms.PictureBox m_pbImage;
        public InputLanguageShow()
        {
            InitializeComponent();

            // SetStyle is protected, so it is looked up by reflection in order to run it on other
            // controls; this must happen before SetChildControlNoFocus, which invokes it.
            this.SetControlStyleMethod = typeof(System.Windows.Forms.Button).GetMethod("SetStyle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.InvokeMethod);
            SetChildControlNoFocus(this);

            this.DoubleBuffered = true;//设置窗体为双缓冲  
            SetStyle(ControlStyles.Selectable, false);
            this.TopMost = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
        }

        public void ShowChangeInputLanguage(InputLanguage inputLanguage)
        {
            switch (inputLanguage.Culture.Name)
            {
                case "en-US":
                    m_lblDescription.Text = "英语(美国)";
                    // Loads the embedded resource named "<assembly name>.Image.<culture>.png", for
                    // example ending in "Image.zh-CN.png"; a missing resource gives a null stream,
                    // which the Bitmap constructor rejects with an exception.
                    m_pbImage.Image = getImage(inputLanguage.Culture.Name + ".png");
                    break;
                case "zh-CN":
                    m_lblDescription.Text = "中文(简体，中国)";
                    m_pbImage.Image = getImage(inputLanguage.Culture.Name + ".png");
                    break;
                default:
                    // Other cultures show the raw culture name and keep the image already
                    // displayed.
                    m_lblDescription.Text = inputLanguage.Culture.Name;
                    break;
            }
            m_lblDescription.Refresh();
            m_pbImage.Refresh();
        }
        public Image getImage(string str)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            return new System.Drawing.Bitmap(asm.GetManifestResourceStream(asm.GetName().Name + ".Image." + str));
        }

        #region Event

        private void Form2_Load(object sender, EventArgs e)
        {
			this.Height = 26;
			// Places the form 100 px in from the bottom-right of the primary working area, e.g.
			// 1920x1040 with width 147 gives (1673, 914).
			Point formPoint = new Point();
			formPoint.X = Screen.PrimaryScreen.WorkingArea.Width - this.Width-100;
			formPoint.Y = Screen.PrimaryScreen.WorkingArea.Height - this.Height-100;
			this.Location = formPoint;
        }
        private void m_pbImage_Click(object sender, EventArgs e)
        {
            InputLanguageUtil.ChangeInputLanguage();
        }
        #endregion

        #region
        private void m_lblDescription_MouseDown(object sender, MouseEventArgs e)
        {
            if (System.Windows.Forms.MouseButtons.Left == e.Button)
            {
                Point point = PointToScreen(e.Location);
                // e.Location is in label coordinates but converted with the form's PointToScreen,
                // so the stored offset lacks the label's position; MouseMove subtracts
                // lbl.Location to make up for it.
                formPoint = new System.Drawing.Point(point.X - this.Left, point.Y - this.Top);
            } 
        }
        private void m_lblDescription_MouseMove(object sender, MouseEventArgs e)
        {
            if (System.Windows.Forms.MouseButtons.Left == e.Button)
            {
                System.Drawing.Point mousePt = System.Windows.Forms.Control.MousePosition;
                Label lbl = sender as Label;
                this.Location = new System.Drawing.Point(mousePt.X - formPoint.X - lbl.Location.X,
                                                          mousePt.Y - formPoint.Y - lbl.Location.Y);
            }
        }
        #endregion

        #region PICVIEW
        protected override void WndProc(ref Message m)
        {
            // Answering MA_NOACTIVATE lets clicks reach the controls without activating this
            // window.
            if (m.Msg == WM_MOUSEACTIVATE)
            {
                m.Result = (IntPtr)MA_NOACTIVATE;
                return;
            }
            base.WndProc(ref m);
        }
        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Walks the whole control tree together with SetControlNoFocus; the form itself is handled
        /// by the SetStyle call in the constructor.
        /// </summary>
        private void SetChildControlNoFocus(Control ctrl)
        {
            if (ctrl.HasChildren)
            {
                foreach (Control c in ctrl.Controls)
                {
                    SetControlNoFocus(c);
                }
            }
        }
        private void SetControlNoFocus(Control ctrl)
        {
            SetControlStyleMethod.Invoke(ctrl, SetControlStyleArgs);
            SetChildControlNoFocus(ctrl);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputLanguageShow));
            this.m_lblDescription = new System.Windows.Forms.Label();
            this.m_pbImage = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbImage)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblDescription
            // 
            this.m_lblDescription.BackColor = System.Drawing.Color.Transparent;
            this.m_lblDescription.Location = new System.Drawing.Point(35, 7);
            this.m_lblDescription.Name = "m_lblDescription";
            this.m_lblDescription.Size = new System.Drawing.Size(110, 12);
            this.m_lblDescription.TabIndex = 0;
            this.m_lblDescription.Text = "m_lblDescription";
            this.m_lblDescription.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_lblDescription_MouseDown);
            this.m_lblDescription.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_lblDescription_MouseMove);
            // 
            // m_pbImage
            // 
            this.m_pbImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pbImage.Image = ((System.Drawing.Image)(resources.GetObject("m_pbImage.Image")));
            this.m_pbImage.Location = new System.Drawing.Point(3, 4);
            this.m_pbImage.Margin = new System.Windows.Forms.Padding(0);
            this.m_pbImage.Name = "m_pbImage";
            this.m_pbImage.Size = new System.Drawing.Size(30, 18);
            this.m_pbImage.TabIndex = 1;
            this.m_pbImage.TabStop = false;
            this.m_pbImage.Click += new System.EventHandler(this.m_pbImage_Click);
            // 
            // InputLanguageShow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(147, 26);
            this.Controls.Add(this.m_pbImage);
            this.Controls.Add(this.m_lblDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InputLanguageShow";
            this.ShowInTaskbar = false;
            this.Text = "Form2";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
