/*
 * Window for tagging moments in a video, keeping each video's tags in a tab-separated file beside
 * it, and exporting chosen clips as a .wlmp project. Opening a video sets up the player controls,
 * a MediaItem and the tag file path. Tag buttons add rows to tagList, the Add button copies
 * checked tags into clipList, and export turns checked clips into VideoClip objects written by
 * ProjectWriter. The dataChanged flag tracks unsaved tag edits and prompts for a save before
 * another video opens or the form closes. A background loop refreshes the time label every half
 * second until closing.
 */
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
		/// <summary>
		/// Holds one custom tag name per line and is read from the startup folder at construction.
		/// </summary>
		private const string MarkerItemsFileName = "MarkerItems.txt";
		/// <summary>
		/// Appended to the full video path, so the tags for clip.mp4 go to clip.mp4.tsv.
		/// </summary>
		private const string TsvExtension = ".tsv";
		private string dataFilePath;
		/// <summary>
		/// Set by tagging and by comment edits, and cleared by saving and by opening a video;
		/// AskToSave reads it.
		/// </summary>
		private bool dataChanged;
		private List<Button> tagButtons;
		private List<Button> customButtons;
		private Button[] tagButtonArray;
		private Button[] customButtonArray;
		/// <summary>
		/// Null until the first video is opened.
		/// </summary>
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
		/// <summary>
		/// Base size in pixels; each tag button is seven units wide.
		/// </summary>
		private int layoutUnit = 14;
		private string howToUseFileName = "HowToUse.txt";
		/// <summary>
		/// Each default name becomes a tag button and a filter choice in the combo box.
		/// </summary>
		private string[] defaultTags = new string[] { "キックオフ", "スクラム", "ラインアウト", "トライ", "コンバージョン", "ドロップゴール", "ペナルティゴール", "モール", "ラック", "タックル", "ターンオーバー", "ハンドリングエラー", "カウンターアタック", "反則" };
		private string mediaPath = "";
		private string markerPath = "";
		/// <summary>
		/// Cleared on closing so the position loop ends after its current wait.
		/// </summary>
		private bool isRunning = true;
		private string startupPath;

		public MainForm(string startupPath)
		{
			InitializeComponent();
			// Widens the tag panel by one button width. The minimum size then fits the side panel
			// beside it and stacks the menu, player, controls and tag panel heights plus margins.
			tagButtonPanel.Width = tagButtonPanel.Width + layoutUnit * 7;
			this.MinimumSize = new Size(tagButtonPanel.Width + sidePanel.Width + 25, this.Height - ClientSize.Height + menuStrip.Height + mediaPlayer.MinimumSize.Height + controlPanel.Height + tagButtonPanel.Height + 40 + layoutUnit * 7 / 2);
			this.Text = appTitle;
			this.startupPath = startupPath;
			// Each list feeds its grid through DataSource, so Refresh must follow every change.
			this.tagList = new BoundItemList(ref this.tagGrid);
			this.clipList = new BoundItemList(ref this.clipGrid);
			this.tagList.Refresh();
			this.clipList.Refresh();
			this.tagButtons = new List<Button>();
			foreach (string tag in this.defaultTags)
			{
				this.tagButtons.Add(this.CreateTagButton(tag));
			}
			this.tagButtonArray = this.tagButtons.ToArray();
			// Custom buttons come after the defaults, in the panel and in the combo box.
			this.LoadCustomButtons(Path.Combine(startupPath, MarkerItemsFileName));
			// Not awaited: it returns at its first await and resumes on the UI thread after each
			// wait, which lets it set timeLabel directly.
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

		private async void UpdatePositionDisplay()
		{
			while (isRunning)
			{
				try
				{
					// The sleep runs on a pool thread so the window stays responsive while
					// waiting.
					await Task.Run(new Action(WaitForNextUpdate));
					if (playerControls != null)
					{
						// Shows the position and the total length, e.g. 00:01:05/01:20:00.
						timeLabel.Text = FormatTime(playerControls.currentPosition) + "/" + FormatTime(mediaPlayer.currentMedia.duration);
					}
				}
				catch (Exception ex)
				{
					// An exception skips this update; only its message goes to the console.
					Console.WriteLine(ex.Message);
				}
			}
		}

		/// <summary>
		/// Drops fractions and days: 3725.6 gives 01:02:05, and 90000 seconds (one day and one
		/// hour) gives 01:00:00.
		/// </summary>
		public static string FormatTime(double _seconds)
		{
			return TimeSpan.FromSeconds(_seconds).ToString(@"hh\:mm\:ss");
		}

		private void WaitForNextUpdate()
		{
			System.Threading.Thread.Sleep(500);
		}

		private Button CreateButton(Control _parent, string _text, EventHandler _click)
		{
			Button button = new Button();
			button.Text = _text;
			button.Click += _click;
			_parent.Controls.Add(button);
			return button;
		}

		/// <summary>
		/// The name is also added as a filter choice, and LoadCustomButtons later removes that
		/// choice by the button's text.
		/// </summary>
		private Button CreateTagButton(string _text)
		{
			this.tagComboBox.Items.Add(_text);
			Button button = this.CreateButton(this.tagButtonPanel, _text, this.TagButton_Click);
			button.Width = this.layoutUnit * 7;
			return button;
		}

		/// <summary>
		/// Replaces any earlier custom buttons: each old one leaves the combo box and is disposed,
		/// then one button is made per line of the file. With no file there are no custom buttons.
		/// </summary>
		private void LoadCustomButtons(string _path)
		{
			this.markerPath = _path;
			// customButtons is null on the first call, so an empty list stands in.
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

		/// <summary>
		/// Runs the action with the chosen file only when the dialog returns OK, and disposes the
		/// dialog either way.
		/// </summary>
		private void AskPath(FileDialog _dialog, Action<string> _action)
		{
			using (_dialog)
			{
				if (_dialog.ShowDialog(this) == DialogResult.OK)
				{
					_action(_dialog.FileName);
				}
			}
		}

		/// <summary>
		/// Also posts a hint to the status label when no video is open.
		/// </summary>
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
			// Saves only when there are unsaved changes and the user answers Yes; after No,
			// OpenVideo goes on and replaces the unsaved tags.
			if (this.dataChanged && MessageBox.Show(this, "Save the tags?", this.appTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				this.SaveMenuItem_Click(this, EventArgs.Empty);
			}
		}

		private void OpenButton_Click(object _sender, EventArgs _e)
		{
			this.AskPath(new OpenFileDialog { InitialDirectory = this.mediaPath }, this.OpenVideo);
		}

		internal void OpenVideo(string _path)
		{
			// The prompt must run first, because saving writes to the old dataFilePath before it
			// is replaced below.
			this.AskToSave();
			this.mediaPath = Path.GetDirectoryName(_path);
			this.mediaPlayer.URL = _path;
			this.playerControls = this.mediaPlayer.Ctlcontrols;
			this.currentMediaItem = new MediaItem(_path, this.mediaPlayer.currentMedia.imageSourceWidth, this.mediaPlayer.currentMedia.imageSourceHeight, this.mediaPlayer.currentMedia.duration);
			// Each path is listed only once.
			if (!this.fileListBox.Items.Contains(_path))
			{
				this.fileListBox.Items.Add(_path);
			}
			this.dataFilePath = _path + TsvExtension;
			this.tagList.Clear();
			// With no saved file the tag list stays empty.
			if (File.Exists(this.dataFilePath))
			{
				this.tagList.Load(this.dataFilePath);
			}
			// Clips are never saved, so every open clears them.
			this.clipList.Clear();
			this.tagList.Refresh();
			this.clipList.Refresh();
			// Freshly loaded tags count as saved.
			this.dataChanged = false;
			this.statusLabel.Text = "Playing " + _path;
		}

		private void PlayPauseButton_Click(object _sender, EventArgs _e)
		{
			if (this.mediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
			{
				this.playerControls.pause();
			}
			else
			{
				// With no video opened the null check turns play into a no-op.
				this.playerControls?.play();
			}
		}

		private void MainForm_FormClosing(object _sender, FormClosingEventArgs _e)
		{
			this.AskToSave();
			// Cleared after the prompt, so the position loop stops on its next pass.
			this.isRunning = false;
		}

		/// <summary>
		/// Makes a tag from the button's text, starting the offset seconds before the current
		/// position and clamped at zero: with position 125.4 and offset 10 it stores 00:01:55 to
		/// 00:02:05.
		/// </summary>
		private void TagButton_Click(object _sender, EventArgs _e)
		{
			if (this.IsVideoOpen())
			{
				double position = this.playerControls.currentPosition;
				this.tagList.Add(new TrackRow { Name = ((Button)_sender).Text, StartTime = FormatTime(Math.Max(0, position - (double)this.offsetUpDown.Value)), EndTime = FormatTime(position) });
				this.tagList.Refresh();
				this.dataChanged = true;
				this.statusLabel.Text = "Tagged at " + FormatTime(position);
			}
		}

		private TrackRow CurrentTag()
		{
			// Null when no row is current or the row is not a TrackRow.
			return this.tagGrid.CurrentRow?.DataBoundItem as TrackRow;
		}

		private void CommentTextBox_TextChanged(object _sender, EventArgs _e)
		{
			TrackRow row = this.CurrentTag();
			// A null comment counts as empty, so text that already matches the row does not mark
			// the data changed.
			if (row != null && (row.Comment ?? "") != this.commentTextBox.Text)
			{
				row.Comment = this.commentTextBox.Text;
				this.dataChanged = true;
			}
		}

		private void FilterTags(object _sender, EventArgs _e)
		{
			// Unchecked shows every row; checked shows only rows whose name equals the combo text
			// exactly. The predicate reads both controls each time Refresh runs.
			this.tagList.Filter = _row => !this.filterCheckBox.Checked || _row.Name == this.tagComboBox.Text;
			this.tagList.Refresh();
		}

		private void SaveMenuItem_Click(object _sender, EventArgs _e)
		{
			if (this.IsVideoOpen())
			{
				// Overwrites the tag file of the open video.
				this.tagList.Save(this.dataFilePath);
				this.dataChanged = false;
				this.statusLabel.Text = "Saved " + this.dataFilePath;
			}
		}

		private void AddButton_Click(object _sender, EventArgs _e)
		{
			// Looks at every tag, including rows the filter hides. Each checked tag is copied into
			// a new checked clip row, so the same tag can be added twice and editing a clip leaves
			// its tag alone.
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
				// The grid index matches the clipList index because clipList keeps its default
				// filter, which shows every row.
				this.clipList.RemoveAt(this.clipGrid.CurrentRow.Index);
				this.clipList.Refresh();
			}
		}

		private void MoveButton_Click(object _sender, EventArgs _e)
		{
			int index = this.clipGrid.CurrentRow?.Index ?? -1;
			// upButton moves the row up; any other sender moves it down.
			int target = _sender == this.upButton ? index - 1 : index + 1;
			// Stops with no current row or at either end, e.g. index 0 moving up gives target -1.
			if (index < 0 || target < 0 || target >= this.clipList.Count)
			{
				return;
			}
			TrackRow row = this.clipList[index];
			this.clipList.RemoveAt(index);
			this.clipList.Insert(target, row);
			this.clipList.Refresh();
			// Moving the current cell onto the row lets repeated clicks keep moving the same row.
			this.clipGrid.CurrentCell = this.clipGrid.Rows[target].Cells[1];
		}

		private void ClipGrid_CellFormatting(object _sender, DataGridViewCellFormattingEventArgs _e)
		{
			TrackRow row = this.clipGrid.Rows[_e.RowIndex].DataBoundItem as TrackRow;
			if (_e.ColumnIndex == this.clipTimeColumn.Index && row != null)
			{
				// The start is parsed back to seconds and reformatted, so the column reads e.g.
				// 00:01:55-00:02:05.
				TimeDisplay display = new TimeDisplay(TimeSpan.Parse(row.StartTime).TotalSeconds);
				_e.Value = display.FormattedTime + display.Separator + row.EndTime;
			}
		}

		private void ExportButton_Click(object _sender, EventArgs _e)
		{
			this.AskPath(new SaveFileDialog { Filter = "Movie Maker project|*.wlmp" }, this.ExportProject);
		}

		internal void ExportProject(string _path)
		{
			// Only checked clips are exported, in list order, and all of them point at the one
			// open video.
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
			// Clips refer to the media item by this number.
			this.currentMediaItem.ItemNumber = 1;
			writer.MediaItems.Add(this.currentMediaItem);
			foreach (TrackRow row in rows)
			{
				// Times come back from hh:mm:ss strings, so each is a whole number of seconds.
				writer.Clips.Add(new VideoClip(ref this.currentMediaItem, TimeSpan.Parse(row.StartTime).TotalSeconds, TimeSpan.Parse(row.EndTime).TotalSeconds));
			}
			writer.Write();
			this.statusLabel.Text = "Exported to " + _path;
		}

	}
}
