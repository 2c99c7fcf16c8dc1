// Stand-in for the Windows Media Player control: a plain panel that reads a video through ffprobe.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace WMPLib
{
	public enum WMPPlayState
	{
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
		private double position;
		private DateTime since;
		private double rate;
		private bool loop;
		public WMPLib.WMPPlayState playState;
		public double duration;
		public int imageSourceWidth;
		public int imageSourceHeight;

		public WMPLib.IWMPControls Ctlcontrols
		{
			get { return this; }
		}

		public AxWindowsMediaPlayer currentMedia
		{
			get { return this; }
		}

		public AxWindowsMediaPlayer settings
		{
			get { return this; }
		}

		/// <summary>
		/// The ffprobe call runs and is read to the end before this setter returns, unlike Windows
		/// Media Player, which opens media asynchronously.
		/// </summary>
		public string URL
		{
			set
			{
				string arguments = "-v error -select_streams v:0 -show_entries stream=width,height:format=duration -of csv=p=0 \"" + value + "\"";
				string[] values = Process.Start(new ProcessStartInfo("ffprobe", arguments) { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd().Split(',', '\n');
				this.imageSourceWidth = int.Parse(values[0]);
				this.imageSourceHeight = int.Parse(values[1]);
				this.duration = double.Parse(values[2], CultureInfo.InvariantCulture);
				this.stop();
				this.play();
			}
		}

		public double currentPosition
		{
			get
			{
				double now = this.position + this.rate * (DateTime.Now - this.since).TotalSeconds;
				if (this.loop)
				{
					now %= this.duration;
				}
				return Math.Max(0, Math.Min(now, this.duration));
			}
			set
			{
				this.position = value;
				this.since = DateTime.Now;
			}
		}

		/// <summary>
		/// In this stub any mode name switches looping, unlike Windows Media Player, where setMode
		/// changes only the named mode.
		/// </summary>
		public void setMode(string _mode, bool _on)
		{
			this.loop = _on;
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
