using System.Drawing;
using System.Linq;
using System.Threading;

namespace VELRINIX.BLL
{
	public class ScreenPlayer
	{
		public ScreenPlayer(ScreenPlayer.FrushScreenImage frushScreenImage, ScreenPlayer.SetImageHandler setImage)
		{
			this.frushScreenImage = frushScreenImage;
			this.setImage = setImage;
		}

		public void Play()
		{
			// Play toggles: a second call while playing stops playback instead of starting another
			// thread.
			if (this.mIsPlay)
			{
				this.CancelPlay();
				return;
			}
			this.mIsPlay = true;
			this.playThread = new Thread(new ThreadStart(this.PlayLoop));
			this.playThread.Start();
		}

		public void CancelPlay()
		{
			// The loop checks this flag before each refresh, so Join waits up to one 200 ms sleep
			// plus one refresh.
			this.mIsPlay = false;
			if (this.playThread != null)
			{
				this.playThread.Join();
			}
		}

		private void PlayLoop()
		{
			while (this.mIsPlay)
			{
				this.Refresh(false);
				// One refresh per 200 ms, about five frames a second plus refresh time.
				Thread.Sleep(200);
			}
		}

		private void Refresh(bool isSync)
		{
			// True runs the refresh on its own new thread; false blocks the loop until it
			// finishes.
			if (isSync)
			{
				new Thread(new ThreadStart(this.RefreshScreen)).Start();
				return;
			}
			this.RefreshScreen();
		}

		private void RefreshScreen()
		{
			if (this.frushScreenImage != null)
			{
				this.frushScreenImage();
			}
		}

		private void SetImage(Image image)
		{
			this.mImage = image;
			if (this.setImage != null)
			{
				this.setImage(this.mImage);
			}
		}

		private ScreenPlayer.FrushScreenImage frushScreenImage;

		private ScreenPlayer.SetImageHandler setImage;

		public Image mImage;

		public bool mIsPlay;

		private Thread playThread;

		public delegate void FrushScreenImage();

		public delegate void SetImageHandler(Image image);
	}
}
