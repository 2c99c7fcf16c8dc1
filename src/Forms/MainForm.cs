using App.Media.Lists;
using App.Media.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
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

	}
}
