/*
 * A borderless, maximized window that shows a phone's screen. Each image arrives as a file path
 * from the FetchMobileScreen callback, is loaded, turned to match the user's rotation count and
 * placed in the picture box. update_screen_shot runs once on Load, and again whenever
 * mScreenPlayer invokes the delegate it was given; that delegate uses BeginInvoke, so each update
 * runs on the window's thread. mRotateAngle is shared by the turn buttons and ProcessScreenShot,
 * so new frames keep the chosen orientation. A 500 ms timer hides the cursor and the four control
 * labels after 2 s with no input, and shows them again when input resumes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Logger;
using System.IO;
using System.Reflection;
using VELRINIX.BLL;

namespace VELRINIX.UI
{
    /// <summary>
    /// Summary description for Screen_Shot_FullSreen.
    /// </summary>
    public class Screen_Shot_FullSreen : System.Windows.Forms.Form
    {
        //鼠标隐藏的次数
        private int mCountMouseHideShow = 0;
        //旋转多少次
        private int mRotateAngle = 0;
        //目前显示的图片
        private System.Drawing.Image mCurImage;
        //当前显示图片用的是哪个旋转方案
        private RotateFlipType mCurRotateFlip;
        //管理着当前的播放
        ScreenPlayer mScreenPlayer;

        /// <summary>
        /// Returns the path of the image file to show; a null or empty path means there is no new
        /// frame.
        /// </summary>
        public delegate string FetchMobileScreen();

        /// <summary>
        /// When this is null, update_screen_shot does nothing and the window keeps its current
        /// image.
        /// </summary>
        private FetchMobileScreen mFetchCaptureFileCallback;

        /// <summary>
        /// Source of the embedded play and stop icons for btnPlay.
        /// </summary>
        private Assembly aExeassembly;

        /// <summary>
        /// The full-screen view of the phone's screen: the first image comes from fetchCaptureFile
        /// when the window loads, and each frame of the player fetches a new one.
        /// </summary>
        public Screen_Shot_FullSreen(FetchMobileScreen fetchCaptureFile)
        {
            InitializeComponent();
            mFetchCaptureFileCallback = fetchCaptureFile;
            aExeassembly = Assembly.GetExecutingAssembly();
            // Frames are fetched on the player's thread and shown on the window's own.
            mScreenPlayer = new ScreenPlayer(() => BeginInvoke(new MethodInvoker(update_screen_shot)), null);
            // InitializeComponent never creates components, so it is created here; the timer is
            // added to it so that Dispose releases the timer along with the form.
            components = new Container();
            Timer refreshTimer = new Timer(components);
            // The idle check runs twice a second, so the controls hide between about 2 and 2.5 s
            // after the last input.
            refreshTimer.Interval = 500;
            refreshTimer.Tick += new EventHandler(RefreshTimer_Tick);
            refreshTimer.Start();
            WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Fills dwTime with the tick count of the last input event; cbSize must be set before the
        /// call.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetLastInputInfo")]
        public static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        /// <summary>
        /// Moves the system cursor display counter up or down by one and returns the new value; the
        /// cursor is visible only while that value is 0 or more.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowCursor", CharSet = CharSet.Auto)]
        public static extern int ShowCursor(bool bShow);


        private void Screen_Shot_FullSreen_Load(object sender, System.EventArgs e)
        {
            // The first frame is loaded before the button icon is chosen.
            update_screen_shot();
            Stream ShowPlayButtonStream;

            if (!mScreenPlayer.mIsPlay)
            {
                ShowPlayButtonStream = aExeassembly.GetManifestResourceStream("VELRINIX.img.SSstop.gif");
            }
            else
            {
                ShowPlayButtonStream = aExeassembly.GetManifestResourceStream("VELRINIX.img.SSplay.gif");
            }

            btnPlay.Image = new Bitmap(ShowPlayButtonStream);
        }

        /// <summary>
        /// 旋转90度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTurnleft_Click(object sender, System.EventArgs e)
        {
            // Turns only the image now on screen; the count goes up by 1, which ProcessScreenShot
            // maps to Rotate270FlipNone, so later frames get the same turn.
            mCurImage = rotateImage(mCurImage as Bitmap, RotateFlipType.Rotate270FlipNone);
            p_screenImg.Image = mCurImage;
            mRotateAngle++;
        }

        private void btnTurnRight_Click(object sender, System.EventArgs e)
        {
            mCurImage = rotateImage(mCurImage as Bitmap, RotateFlipType.Rotate90FlipNone);
            p_screenImg.Image = mCurImage;
            // A right turn counts as -1, which ProcessScreenShot maps to Rotate90FlipNone.
            mRotateAngle--;
        }

        /// <summary>
        /// 按下关闭按钮，
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScrClose_Click(object sender, System.EventArgs e)
        {
            // Playback stops before the form hides; the form is not closed, so it can be shown
            // again with its rotation intact.
            mScreenPlayer.CancelPlay();
            this.Hide();
        }

        private void btnPlay_Click(object sender, System.EventArgs e)
        {
            Stream ShowPlayButtonStream;

            if (!mScreenPlayer.mIsPlay)
            {
                mScreenPlayer.Play();
                ShowPlayButtonStream = aExeassembly.GetManifestResourceStream("VELRINIX.img.SSplay.gif");

            }
            else
            {
                mScreenPlayer.Play();
                ShowPlayButtonStream = aExeassembly.GetManifestResourceStream("VELRINIX.img.SSstop.gif");
            }

            btnPlay.Image = new Bitmap(ShowPlayButtonStream);
        }
        
        /// <summary>
        /// 按ESC键退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Screen_Shot_FullSreen_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // This only hides the form; the player's state is left as it is.
                this.Hide();
            }
        }

        //更新当前图片
        private void update_screen_shot()
        {
            System.Drawing.Image newScreenShot = null;

            if (mFetchCaptureFileCallback != null)
            {
                try
                {
                    // The callback runs on the window's thread, because both Load and the player's
                    // BeginInvoke call this method there.
                    string fileName = mFetchCaptureFileCallback();

                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // Image.FromFile keeps the file open until the image is disposed, which
                        // ProcessScreenShot does right away when it rotates and otherwise when the
                        // next frame replaces it.
                        newScreenShot = System.Drawing.Image.FromFile(fileName);
                    }
                }
                catch (Exception exp)
                {
                    // A failed load, such as one on a locked file, is logged and the current image
                    // stays on screen.
                    newScreenShot = null;
                    Logger.Logger.GetLogger(this).Error("Fetch Screen Image not successful occur exception , might occur image or file locked", exp);
                }
                if (newScreenShot != null)
                {
                    //设置当前的图片
                    ProcessScreenShot(newScreenShot);
                }
            }
        }

        private void ProcessScreenShot(System.Drawing.Image newScreenShot)
        {
            if (newScreenShot == null)
            {
                return;
            }
            // Folds the turn count back into -3..3, e.g. 5 becomes 1 and -6 becomes -2.
            int nRotateAngle = mRotateAngle % 4;
            // % 4 yields only -3 to 3, so every case is covered and default never runs. For
            // example, mRotateAngle 5 gives 1, one net left turn, which maps to Rotate270; -3 is
            // three right turns, which also equal one left turn.
            switch (nRotateAngle)
            {
                case -1:
                    mCurRotateFlip = RotateFlipType.Rotate90FlipNone;
                    break;
                case -2:
                    mCurRotateFlip = RotateFlipType.Rotate180FlipNone;
                    break;
                case -3:
                    mCurRotateFlip = RotateFlipType.Rotate270FlipNone;
                    break;
                case 0:
                    mCurRotateFlip = RotateFlipType.RotateNoneFlipNone;
                    break;
                case 1:
                    mCurRotateFlip = RotateFlipType.Rotate270FlipNone;
                    break;
                case 2:
                    mCurRotateFlip = RotateFlipType.Rotate180FlipNone;
                    break;
                case 3:
                    mCurRotateFlip = RotateFlipType.Rotate90FlipNone;
                    break;
                default:
                    break;
            }
            // Rotating produces an independent copy, so the loaded frame can be disposed at once.
            if (mCurRotateFlip != RotateFlipType.RotateNoneFlipNone)
            {
                // The previous image is disposed only after the picture box points at the new one.
                System.Drawing.Image oldRotated = mCurImage;
                mCurImage = rotateImage(newScreenShot as Bitmap, mCurRotateFlip);
                p_screenImg.Image = mCurImage;
                newScreenShot.Dispose();
                if (oldRotated != null)
                {
                    oldRotated.Dispose();
                }
            }
            else
            {
                // With no rotation, the loaded frame itself is displayed and kept until the next
                // frame replaces it.
                System.Drawing.Image oldImage = mCurImage;
                mCurImage = newScreenShot;
                p_screenImg.Image = mCurImage;
                if (oldImage != null)
                {
                    oldImage.Dispose();
                    oldImage = null;
                }
            }
        }

        /// <summary>
        /// Returns a new 24bpp copy turned as asked, which the caller then owns and must dispose; a
        /// null input, such as a non-Bitmap image, gives null.
        /// </summary>
        private System.Drawing.Bitmap rotateImage(System.Drawing.Bitmap b, System.Drawing.RotateFlipType rotateFlip)
        {
            if (b != null)
            {
                Rectangle tempRectangle = new Rectangle(0, 0, b.Width, b.Height);
                System.Drawing.Bitmap NewPicture = (System.Drawing.Bitmap)b.Clone(tempRectangle, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                NewPicture.RotateFlip(rotateFlip);
                return NewPicture;
            }
            return null;
        }

        /// <summary>
        /// Shows or hides the play, turn and close labels together.
        /// </summary>
        private void setToggleButtonStatus(bool show)
        {
            if (show)
            {
                this.btnPlay.Visible = true;
                this.btnTurnleft.Visible = true;
                this.ButtonToggleRight.Visible = true;
                this.btnScrClose.Visible = true;
            }
            else
            {
                this.btnPlay.Visible = false;
                this.btnTurnleft.Visible = false;
                this.ButtonToggleRight.Visible = false;
                this.btnScrClose.Visible = false;
            }
        }

        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            // IdleTime gives 0 when the query fails, so in that case the controls stay visible.
            long durationInMilSeconds = IdleTime();

            if (durationInMilSeconds > 2000)
            {
                // Calls continue until the counter is negative, because each call lowers it by
                // only one; for example, a counter of 1 goes to 0 and then -1 in two calls.
                while (mCountMouseHideShow >= 0)
                {
                    mCountMouseHideShow = ShowCursor(false);
                    setToggleButtonStatus(false);
                }
            }
            else
            {
                // Calls continue until the counter is back to 0 or more, so the cursor becomes
                // visible.
                while (mCountMouseHideShow < 0)
                {
                    mCountMouseHideShow = ShowCursor(true);
                    setToggleButtonStatus(true);
                }
            }
            return;
        }
        private long IdleTime()
        {
            LASTINPUTINFO vLastInputInfo = new LASTINPUTINFO();
            // GetLastInputInfo requires cbSize to hold the structure's size.
            vLastInputInfo.cbSize = Marshal.SizeOf(vLastInputInfo);

            if (!GetLastInputInfo(ref vLastInputInfo))
            {
                return 0;
            }
            else
            {
                // Both values are system tick counts in milliseconds, so the difference is the
                // idle time.
                return System.Environment.TickCount - (long)vLastInputInfo.dwTime;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the refresh timer created in the constructor.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox p_screenImg;
        private System.Windows.Forms.Label btnScrClose;
        private System.Windows.Forms.Label btnPlay;
        private System.Windows.Forms.Label ButtonToggleRight;
        private System.Windows.Forms.Label btnTurnleft;

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnPlay = new System.Windows.Forms.Label();
            this.btnScrClose = new System.Windows.Forms.Label();
            this.ButtonToggleRight = new System.Windows.Forms.Label();
            this.btnTurnleft = new System.Windows.Forms.Label();
            this.p_screenImg = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.p_screenImg)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPlay
            // 
            this.btnPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPlay.BackColor = System.Drawing.Color.Transparent;
            this.btnPlay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPlay.Location = new System.Drawing.Point(10, 299);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(29, 28);
            this.btnPlay.TabIndex = 7;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnScrClose
            // 
            this.btnScrClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrClose.BackColor = System.Drawing.Color.Transparent;
            this.btnScrClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnScrClose.Location = new System.Drawing.Point(395, 7);
            this.btnScrClose.Name = "btnScrClose";
            this.btnScrClose.Size = new System.Drawing.Size(35, 35);
            this.btnScrClose.TabIndex = 6;
            this.btnScrClose.Click += new System.EventHandler(this.btnScrClose_Click);
            // 
            // ButtonToggleRight
            // 
            this.ButtonToggleRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonToggleRight.BackColor = System.Drawing.Color.Transparent;
            this.ButtonToggleRight.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonToggleRight.Location = new System.Drawing.Point(397, 299);
            this.ButtonToggleRight.Name = "ButtonToggleRight";
            this.ButtonToggleRight.Size = new System.Drawing.Size(30, 27);
            this.ButtonToggleRight.TabIndex = 5;
            this.ButtonToggleRight.Click += new System.EventHandler(this.btnTurnRight_Click);
            // 
            // btnTurnleft
            // 
            this.btnTurnleft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTurnleft.BackColor = System.Drawing.Color.Transparent;
            this.btnTurnleft.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTurnleft.Location = new System.Drawing.Point(353, 299);
            this.btnTurnleft.Name = "btnTurnleft";
            this.btnTurnleft.Size = new System.Drawing.Size(30, 27);
            this.btnTurnleft.TabIndex = 4;
            this.btnTurnleft.Click += new System.EventHandler(this.btnTurnleft_Click);
            // 
            // p_screenImg
            // 
            this.p_screenImg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_screenImg.Location = new System.Drawing.Point(0, 0);
            this.p_screenImg.Name = "p_screenImg";
            this.p_screenImg.Size = new System.Drawing.Size(439, 339);
            this.p_screenImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.p_screenImg.TabIndex = 3;
            this.p_screenImg.TabStop = false;
            // 
            // Screen_Shot_FullSreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(439, 339);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.btnScrClose);
            this.Controls.Add(this.ButtonToggleRight);
            this.Controls.Add(this.btnTurnleft);
            this.Controls.Add(this.p_screenImg);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Screen_Shot_FullSreen";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Screen_Shot_FullSreen";
            this.Load += new System.EventHandler(this.Screen_Shot_FullSreen_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Screen_Shot_FullSreen_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.p_screenImg)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
