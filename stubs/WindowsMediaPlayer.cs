// Stand-in for the Windows Media Player ActiveX control (WMPLib, AxWMPLib), which cannot run here:
// it decodes nothing and paints a plain panel. It reads a file's duration and size through ffprobe
// and moves the position with the clock, with only the members that the program calls.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace WMPLib
{
	public enum WMPPlayState
	{
		wmppsUndefined,
		wmppsStopped,
		wmppsPaused,
		wmppsPlaying
	}

	public interface IWMPControls
	{
		double currentPosition { get; set; }
		void play();
		void pause();
		void stop();
		void fastForward();
		void fastReverse();
	}
}

namespace AxWMPLib
{
	public class AxWindowsMediaPlayer : Panel, WMPLib.IWMPControls
	{
		private string url;
		private double position;
		private DateTime since = DateTime.Now;
		private double rate;
		private bool loop;
		public Media currentMedia;
		public WMPLib.WMPPlayState playState;

		public class Media
		{
			public double duration;
			public int imageSourceWidth;
			public int imageSourceHeight;
		}

		public AxWindowsMediaPlayer()
		{
			this.BackColor = Color.Black;
		}

		public WMPLib.IWMPControls Ctlcontrols
		{
			get { return this; }
		}

		public AxWindowsMediaPlayer settings
		{
			get { return this; }
		}

		public string URL
		{
			get { return this.url; }
			set
			{
				this.url = value;
				this.currentMedia = new Media();
				ProcessStartInfo start = new ProcessStartInfo("ffprobe", "-v error -select_streams v:0 -show_entries stream=width,height:format=duration -of default=nw=1 \"" + value + "\"");
				start.UseShellExecute = false;
				start.RedirectStandardOutput = true;
				foreach (string line in Process.Start(start).StandardOutput.ReadToEnd().Split('\n'))
				{
					string[] pair = line.Split('=');
					if (pair[0] == "width")
					{
						int.TryParse(pair[1], out this.currentMedia.imageSourceWidth);
					}
					else if (pair[0] == "height")
					{
						int.TryParse(pair[1], out this.currentMedia.imageSourceHeight);
					}
					else if (pair[0] == "duration")
					{
						double.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out this.currentMedia.duration);
					}
				}
				this.stop();
				this.play();
			}
		}

		public double currentPosition
		{
			get
			{
				double duration = this.currentMedia == null ? 0 : this.currentMedia.duration;
				double now = this.position + this.rate * (DateTime.Now - this.since).TotalSeconds;
				if (this.loop && duration > 0)
				{
					now %= duration;
				}
				return Math.Max(0, Math.Min(now, duration));
			}
			set
			{
				this.position = value;
				this.since = DateTime.Now;
			}
		}

		public void setMode(string _mode, bool _on)
		{
			if (_mode == "loop")
			{
				this.loop = _on;
			}
		}

		public void play()
		{
			this.Run(1, WMPLib.WMPPlayState.wmppsPlaying);
		}

		public void pause()
		{
			this.Run(0, WMPLib.WMPPlayState.wmppsPaused);
		}

		public void stop()
		{
			this.Run(0, WMPLib.WMPPlayState.wmppsStopped);
			this.position = 0;
		}

		public void fastForward()
		{
			this.Run(5, WMPLib.WMPPlayState.wmppsPlaying);
		}

		public void fastReverse()
		{
			this.Run(-5, WMPLib.WMPPlayState.wmppsPlaying);
		}

		private void Run(double _rate, WMPLib.WMPPlayState _state)
		{
			this.currentPosition = this.currentPosition;
			this.rate = _rate;
			this.playState = _state;
		}
	}
}
