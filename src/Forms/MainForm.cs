using App.Clips.Xml;
using App.Display;
using App.Media.Lists;
using App.Media.Models;
using App.Media.Rows;
using App.Project.Writing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace App.Forms
{
	[ComVisible(true)]
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public partial class MainForm : Form
	{
		private const string MarkerItemsFileName = "MarkerItems.txt";
		private const string TsvExtension = ".tsv";
		private string dataFilePath;
		private bool dataChanged;
		private List<Button> tagButtons;
		private List<Button> customButtons;
		private Button[] tagButtonArray;
		private Button[] customButtonArray;
		private WMPLib.IWMPControls playerControls;
		private MediaItem currentMediaItem;
		private BoundItemList tagList;
		private BoundItemList clipList;
		private Dictionary<string, string> settings;
		private IContainer components;
		private AxWMPLib.AxWindowsMediaPlayer mediaPlayer;
		private Button openButton;
		private MenuStrip menuStrip;
		private ToolStripMenuItem fileMenuItem;
		private ToolStripMenuItem openMenuItem;
		private ToolStripMenuItem saveMenuItem;
		private ToolStripMenuItem exportMenuItem;
		private ToolStripMenuItem exitMenuItem;
		private ToolStripMenuItem helpMenuItem;
		private NumericUpDown offsetUpDown;
		private ToolStripMenuItem howToUseMenuItem;
		private Button rewindButton;
		private Button playPauseButton;
		private Button forwardButton;
		private Button stopButton;
		private Panel tagButtonPanel;
		private DataGridView tagGrid;
		private Panel sidePanel;
		private ComboBox tagComboBox;
		private ListBox fileListBox;
		private Button addButton;
		private Button removeButton;
		private Button upButton;
		private Button downButton;
		private TextBox commentTextBox;
		private CheckBox filterCheckBox;
		private DataGridViewCheckBoxColumn tagSelectColumn;
		private DataGridViewTextBoxColumn tagNameColumn;
		private DataGridViewTextBoxColumn tagStartColumn;
		private DataGridViewTextBoxColumn tagEndColumn;
		private Label timeLabel;
		private ToolTip toolTip;
		private Label statusLabel;
		private Button exportButton;
		private ToolStripMenuItem projectMenuItem;
		private DataGridView clipGrid;
		private ToolStripMenuItem loadMenuItem;
		private ToolStripMenuItem saveAsMenuItem;
		private DataGridViewCheckBoxColumn clipSelectColumn;
		private DataGridViewTextBoxColumn clipNameColumn;
		private DataGridViewTextBoxColumn clipTimeColumn;
		private CheckBox loopCheckBox;
		private Panel controlPanel;
		private ToolStripMenuItem settingsMenuItem;
		private string appTitle = "Rugby Video Player";
		private int layoutUnit = 14;
		private string howToUseFileName = "HowToUse.txt";
		private string[] defaultTags = new string[] { "キックオフ", "スクラム", "ラインアウト", "トライ", "コンバージョン", "ドロップゴール", "ペナルティゴール", "モール", "ラック", "タックル", "ターンオーバー", "ハンドリングエラー", "カウンターアタック", "反則" };
		private string mediaPath = "";
		private string markerPath = "";
		private bool isRunning = true;
		private string startupPath;

		public MainForm(string startupPath)
		{
			InitializeComponent();
			// Widens the tag panel by seven layout units, 14 × 7 = 98 pixels; this must run before
			// the minimum size below so the wider panel counts.
			tagButtonPanel.Width = tagButtonPanel.Width + layoutUnit * 7;
			// Height sums the window borders and caption, the menu, the player's minimum, both
			// panels, 40 and 14 × 7 / 2 = 49 in integer arithmetic; width adds 25 to the two
			// panels.
			this.MinimumSize = new Size(tagButtonPanel.Width + sidePanel.Width + 25, this.Height - ClientSize.Height + menuStrip.Height + mediaPlayer.MinimumSize.Height + controlPanel.Height + tagButtonPanel.Height + 40 + layoutUnit * 7 / 2);
			this.Text = appTitle;
			this.startupPath = startupPath;
			this.markerPath = Path.Combine(startupPath, MarkerItemsFileName);
			this.tagList = new BoundItemList(ref this.tagGrid);
			this.clipList = new BoundItemList(ref this.clipGrid);
			this.tagButtons = new List<Button>();
			foreach (string tag in this.defaultTags)
			{
				this.tagButtons.Add(this.CreateTagButton(tag));
			}
			this.tagButtonArray = this.tagButtons.ToArray();
			this.LoadCustomButtons();
			this.UpdatePositionDisplay();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Loops until isRunning is false; each pass waits on a pool thread, then resumes on the UI
		/// thread, so the label can be set directly.
		/// </summary>
		private async void UpdatePositionDisplay()
		{
			try
			{
				while (isRunning)
				{
					await Task.Run(new Action(WaitForNextUpdate));
					// There is no display update while no player controls are set.
					if (playerControls != null)
					{
						timeLabel.Text = FormatTime(playerControls.currentPosition) + "/" + FormatTime(mediaPlayer.currentMedia.duration);
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception ends the loop for good; only its message goes to the console.
				Console.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Formats seconds as hh:mm:ss.
		/// </summary>
		public static string FormatTime(double _seconds)
		{
			return TimeSpan.FromSeconds(_seconds).ToString(@"hh\:mm\:ss");
		}

		private void WaitForNextUpdate()
		{
			System.Threading.Thread.Sleep(500);
		}

		private Button CreateButton(Control _parent, string _text, int _x, int _y, int _width, EventHandler _click)
		{
			Button button = new Button();
			button.Text = _text;
			button.Location = new Point(_x, _y);
			button.Size = new Size(_width, 25);
			button.Click += _click;
			_parent.Controls.Add(button);
			return button;
		}

		private Button CreateTagButton(string _text)
		{
			this.tagComboBox.Items.Add(_text);
			return this.CreateButton(this.tagButtonPanel, _text, 0, 0, this.layoutUnit * 7, this.TagButton_Click);
		}

		/// <summary>
		/// Replaces the custom buttons with one for each line of the marker items file.
		/// </summary>
		private void LoadCustomButtons()
		{
			foreach (Button button in this.customButtons ?? new List<Button>())
			{
				this.tagComboBox.Items.Remove(button.Text);
				button.Dispose();
			}
			this.customButtons = new List<Button>();
			if (File.Exists(this.markerPath))
			{
				foreach (string line in File.ReadAllLines(this.markerPath))
				{
					this.customButtons.Add(this.CreateTagButton(line));
				}
			}
			this.customButtonArray = this.customButtons.ToArray();
		}

		private string AskPath(FileDialog _dialog, string _filter)
		{
			using (_dialog)
			{
				_dialog.Filter = _filter;
				return _dialog.ShowDialog(this) == DialogResult.OK ? _dialog.FileName : null;
			}
		}

		private bool IsVideoOpen()
		{
			if (this.currentMediaItem == null)
			{
				this.statusLabel.Text = "Open a video first.";
			}
			return this.currentMediaItem != null;
		}

		private void AskToSave()
		{
			if (this.dataChanged && MessageBox.Show(this, "Save the tags?", this.appTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				this.SaveMenuItem_Click(this, EventArgs.Empty);
			}
		}

		private void OpenButton_Click(object _sender, EventArgs _e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.InitialDirectory = this.mediaPath;
			string path = this.AskPath(dialog, "Video|*.mp4;*.wmv;*.avi;*.mpg;*.mov;*.mkv|All|*.*");
			if (path != null)
			{
				this.mediaPath = Path.GetDirectoryName(path);
				this.OpenVideo(path);
			}
		}

		private void FileListBox_SelectedIndexChanged(object _sender, EventArgs _e)
		{
			if (this.fileListBox.SelectedItem != null)
			{
				this.OpenVideo((string)this.fileListBox.SelectedItem);
			}
		}

		/// <summary>
		/// Plays the video and reads its tags from the data file beside it, when there is one.
		/// </summary>
		internal void OpenVideo(string _path)
		{
			this.AskToSave();
			this.mediaPlayer.URL = _path;
			this.playerControls = this.mediaPlayer.Ctlcontrols;
			this.currentMediaItem = new MediaItem(_path, this.mediaPlayer.currentMedia.imageSourceWidth, this.mediaPlayer.currentMedia.imageSourceHeight, this.mediaPlayer.currentMedia.duration);
			if (!this.fileListBox.Items.Contains(_path))
			{
				this.fileListBox.Items.Add(_path);
			}
			this.dataFilePath = _path + TsvExtension;
			this.tagList.Clear();
			if (File.Exists(this.dataFilePath))
			{
				this.tagList.Load(this.dataFilePath);
			}
			this.tagList.Refresh();
			this.clipList.Clear();
			this.clipList.Refresh();
			this.dataChanged = false;
			this.statusLabel.Text = "Playing " + _path;
		}

		private void PlayPauseButton_Click(object _sender, EventArgs _e)
		{
			if (this.mediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
			{
				this.playerControls?.pause();
			}
			else
			{
				this.playerControls?.play();
			}
		}

		private void StopButton_Click(object _sender, EventArgs _e)
		{
			this.playerControls?.stop();
		}

		private void RewindButton_Click(object _sender, EventArgs _e)
		{
			this.playerControls?.fastReverse();
		}

		private void ForwardButton_Click(object _sender, EventArgs _e)
		{
			this.playerControls?.fastForward();
		}

		private void LoopCheckBox_CheckedChanged(object _sender, EventArgs _e)
		{
			this.mediaPlayer.settings.setMode("loop", this.loopCheckBox.Checked);
		}

		private void ExitMenuItem_Click(object _sender, EventArgs _e)
		{
			this.Close();
		}

		private void MainForm_FormClosing(object _sender, FormClosingEventArgs _e)
		{
			this.AskToSave();
			this.isRunning = false;
		}

		/// <summary>
		/// Adds a row that starts the offset before the position, but not before 0, and ends at it.
		/// </summary>
		private void TagButton_Click(object _sender, EventArgs _e)
		{
			if (!this.IsVideoOpen())
			{
				return;
			}
			double position = this.playerControls.currentPosition;
			string name = ((Button)_sender).Text;
			this.tagList.Add(new TrackRow { Name = name, StartTime = FormatTime(Math.Max(0, position - (double)this.offsetUpDown.Value)), EndTime = FormatTime(position) });
			this.tagList.Refresh();
			this.dataChanged = true;
			this.statusLabel.Text = "Tagged " + name + " at " + FormatTime(position);
		}

		private void SettingsMenuItem_Click(object _sender, EventArgs _e)
		{
			string path = this.AskPath(new OpenFileDialog(), "Marker items|*.txt|All|*.*");
			if (path != null)
			{
				this.markerPath = path;
				this.LoadCustomButtons();
				this.statusLabel.Text = "Marker items from " + path;
			}
		}

		private TrackRow CurrentTag()
		{
			return this.tagGrid.CurrentRow?.DataBoundItem as TrackRow;
		}

		private void TagGrid_CurrentCellChanged(object _sender, EventArgs _e)
		{
			this.commentTextBox.Text = this.CurrentTag()?.Comment ?? "";
		}

		private void CommentTextBox_TextChanged(object _sender, EventArgs _e)
		{
			TrackRow row = this.CurrentTag();
			if (row != null && (row.Comment ?? "") != this.commentTextBox.Text)
			{
				row.Comment = this.commentTextBox.Text;
				this.dataChanged = true;
			}
		}

		private void FilterTags(object _sender, EventArgs _e)
		{
			string name = this.tagComboBox.Text;
			bool filter = this.filterCheckBox.Checked;
			this.tagList.Filter = _row => !filter || _row.Name == name;
			this.tagList.Refresh();
		}

		private void SaveMenuItem_Click(object _sender, EventArgs _e)
		{
			if (this.IsVideoOpen())
			{
				this.tagList.Save(this.dataFilePath);
				this.dataChanged = false;
				this.statusLabel.Text = "Saved " + this.dataFilePath;
			}
		}

		private void AddButton_Click(object _sender, EventArgs _e)
		{
			foreach (TrackRow row in this.tagList.FindAll(_row => _row.IsSelected))
			{
				this.clipList.Add(new TrackRow { IsSelected = true, Name = row.Name, StartTime = row.StartTime, EndTime = row.EndTime, Comment = row.Comment });
			}
			this.clipList.Refresh();
		}

		private void RemoveButton_Click(object _sender, EventArgs _e)
		{
			if (this.clipGrid.CurrentRow != null)
			{
				this.clipList.RemoveAt(this.clipGrid.CurrentRow.Index);
				this.clipList.Refresh();
			}
		}

		private void UpButton_Click(object _sender, EventArgs _e)
		{
			this.MoveClip(-1);
		}

		private void DownButton_Click(object _sender, EventArgs _e)
		{
			this.MoveClip(1);
		}

		/// <summary>
		/// Moves the current clip by _step places and keeps it current; nothing moves past an end.
		/// </summary>
		private void MoveClip(int _step)
		{
			int index = this.clipGrid.CurrentRow == null ? -1 : this.clipGrid.CurrentRow.Index;
			if (index < 0 || index + _step < 0 || index + _step >= this.clipList.Count)
			{
				return;
			}
			TrackRow row = this.clipList[index];
			this.clipList.RemoveAt(index);
			this.clipList.Insert(index + _step, row);
			this.clipList.Refresh();
			this.clipGrid.CurrentCell = this.clipGrid.Rows[index + _step].Cells[1];
		}

		private void ClipGrid_CellFormatting(object _sender, DataGridViewCellFormattingEventArgs _e)
		{
			TrackRow row = this.clipGrid.Rows[_e.RowIndex].DataBoundItem as TrackRow;
			if (_e.ColumnIndex == this.clipTimeColumn.Index && row != null)
			{
				TimeDisplay display = new TimeDisplay(TimeSpan.Parse(row.StartTime).TotalSeconds);
				_e.Value = display.FormattedTime + display.Separator + row.EndTime;
			}
		}

		private void SaveAsMenuItem_Click(object _sender, EventArgs _e)
		{
			string path = this.AskPath(new SaveFileDialog(), "Clip list|*.tsv");
			if (path != null)
			{
				this.clipList.Save(path);
				this.statusLabel.Text = "Saved " + path;
			}
		}

		private void LoadMenuItem_Click(object _sender, EventArgs _e)
		{
			string path = this.AskPath(new OpenFileDialog(), "Clip list|*.tsv");
			if (path != null)
			{
				this.clipList.Load(path);
				this.statusLabel.Text = "Loaded " + path;
			}
		}

		private void ExportButton_Click(object _sender, EventArgs _e)
		{
			string path = this.AskPath(new SaveFileDialog(), "Movie Maker project|*.wlmp");
			if (path != null)
			{
				this.ExportProject(path);
			}
		}

		/// <summary>
		/// Writes the open video and the checked clips, in the grid's order, as a Movie Maker project.
		/// </summary>
		internal void ExportProject(string _path)
		{
			List<TrackRow> rows = this.clipList.FindAll(_row => _row.IsSelected);
			if (!this.IsVideoOpen())
			{
				return;
			}
			if (rows.Count == 0)
			{
				this.statusLabel.Text = "Check a clip to export.";
				return;
			}
			ProjectWriter writer = new ProjectWriter(_path);
			this.currentMediaItem.ItemNumber = 1;
			writer.MediaItems.Add(this.currentMediaItem);
			foreach (TrackRow row in rows)
			{
				writer.Clips.Add(new VideoClip(ref this.currentMediaItem, TimeSpan.Parse(row.StartTime).TotalSeconds, TimeSpan.Parse(row.EndTime).TotalSeconds));
			}
			writer.Write();
			this.statusLabel.Text = "Exported to " + _path;
		}

		private void HowToUseMenuItem_Click(object _sender, EventArgs _e)
		{
			MessageBox.Show(this, File.ReadAllText(Path.Combine(this.startupPath, this.howToUseFileName)), this.appTitle);
		}

	}
}
