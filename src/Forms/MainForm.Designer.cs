using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Forms
{
	public partial class MainForm
	{
		private void InitializeComponent()
		{
			this.components = new Container();
			this.toolTip = new ToolTip(this.components);

			this.openMenuItem = new ToolStripMenuItem("Open", null, this.OpenButton_Click);
			this.saveMenuItem = new ToolStripMenuItem("Save", null, this.SaveMenuItem_Click);
			this.exportMenuItem = new ToolStripMenuItem("Export", null, this.ExportButton_Click);
			this.exitMenuItem = new ToolStripMenuItem("Exit", null, this.ExitMenuItem_Click);
			this.fileMenuItem = new ToolStripMenuItem("File", null, this.openMenuItem, this.saveMenuItem, this.exportMenuItem, this.exitMenuItem);
			this.loadMenuItem = new ToolStripMenuItem("Load", null, this.LoadMenuItem_Click);
			this.saveAsMenuItem = new ToolStripMenuItem("Save As", null, this.SaveAsMenuItem_Click);
			this.projectMenuItem = new ToolStripMenuItem("Project", null, this.loadMenuItem, this.saveAsMenuItem);
			this.settingsMenuItem = new ToolStripMenuItem("Settings", null, this.SettingsMenuItem_Click);
			this.howToUseMenuItem = new ToolStripMenuItem("How to use", null, this.HowToUseMenuItem_Click);
			this.helpMenuItem = new ToolStripMenuItem("Help", null, this.howToUseMenuItem);
			this.menuStrip = new MenuStrip();
			this.menuStrip.Items.AddRange(new ToolStripItem[] { this.fileMenuItem, this.projectMenuItem, this.settingsMenuItem, this.helpMenuItem });

			this.mediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
			this.mediaPlayer.Dock = DockStyle.Fill;
			this.mediaPlayer.MinimumSize = new Size(320, 180);

			this.controlPanel = new Panel();
			this.controlPanel.Dock = DockStyle.Bottom;
			this.controlPanel.Height = 60;
			this.openButton = this.CreateButton(this.controlPanel, "Open", 5, 5, 60, this.OpenButton_Click);
			this.rewindButton = this.CreateButton(this.controlPanel, "<<", 70, 5, 40, this.RewindButton_Click);
			this.playPauseButton = this.CreateButton(this.controlPanel, ">/||", 115, 5, 40, this.PlayPauseButton_Click);
			this.forwardButton = this.CreateButton(this.controlPanel, ">>", 160, 5, 40, this.ForwardButton_Click);
			this.stopButton = this.CreateButton(this.controlPanel, "[]", 205, 5, 40, this.StopButton_Click);
			this.toolTip.SetToolTip(this.rewindButton, "Rewind");
			this.toolTip.SetToolTip(this.playPauseButton, "Play/Pause");
			this.toolTip.SetToolTip(this.forwardButton, "Forward");
			this.toolTip.SetToolTip(this.stopButton, "Stop");
			this.loopCheckBox = new CheckBox();
			this.loopCheckBox.Text = "Loop";
			this.loopCheckBox.Location = new Point(255, 7);
			this.loopCheckBox.Width = 60;
			this.loopCheckBox.CheckedChanged += this.LoopCheckBox_CheckedChanged;
			this.offsetUpDown = new NumericUpDown();
			this.offsetUpDown.Maximum = 60;
			this.offsetUpDown.Value = 10;
			this.offsetUpDown.Location = new Point(320, 7);
			this.offsetUpDown.Width = 50;
			this.toolTip.SetToolTip(this.offsetUpDown, "Offset (seconds)");
			this.timeLabel = new Label();
			this.timeLabel.AutoSize = true;
			this.timeLabel.Location = new Point(380, 10);
			this.timeLabel.Text = "00:00:00/00:00:00";
			this.statusLabel = new Label();
			this.statusLabel.AutoSize = true;
			this.statusLabel.Location = new Point(5, 38);
			this.controlPanel.Controls.AddRange(new Control[] { this.loopCheckBox, this.offsetUpDown, this.timeLabel, this.statusLabel });

			this.tagButtonPanel = new FlowLayoutPanel();
			this.tagButtonPanel.Dock = DockStyle.Bottom;
			this.tagButtonPanel.Height = 130;
			this.tagButtonPanel.AutoScroll = true;

			this.sidePanel = new Panel();
			this.sidePanel.Dock = DockStyle.Right;
			this.sidePanel.Width = 320;
			this.tagComboBox = new ComboBox();
			this.tagComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.tagComboBox.Location = new Point(5, 5);
			this.tagComboBox.Width = 220;
			this.tagComboBox.SelectedIndexChanged += this.FilterTags;
			this.filterCheckBox = new CheckBox();
			this.filterCheckBox.Text = "Filter";
			this.filterCheckBox.Location = new Point(235, 5);
			this.filterCheckBox.CheckedChanged += this.FilterTags;
			this.tagSelectColumn = new DataGridViewCheckBoxColumn();
			this.tagSelectColumn.HeaderText = "Select";
			this.tagSelectColumn.DataPropertyName = "IsSelected";
			this.tagSelectColumn.Width = 45;
			this.tagNameColumn = new DataGridViewTextBoxColumn();
			this.tagNameColumn.HeaderText = "Name";
			this.tagNameColumn.DataPropertyName = "Name";
			this.tagStartColumn = new DataGridViewTextBoxColumn();
			this.tagStartColumn.HeaderText = "Start";
			this.tagStartColumn.DataPropertyName = "StartTime";
			this.tagStartColumn.Width = 70;
			this.tagEndColumn = new DataGridViewTextBoxColumn();
			this.tagEndColumn.HeaderText = "End";
			this.tagEndColumn.DataPropertyName = "EndTime";
			this.tagEndColumn.Width = 70;
			this.tagGrid = new DataGridView();
			this.tagGrid.AutoGenerateColumns = false;
			this.tagGrid.AllowUserToAddRows = false;
			this.tagGrid.RowHeadersVisible = false;
			this.tagGrid.Columns.AddRange(new DataGridViewColumn[] { this.tagSelectColumn, this.tagNameColumn, this.tagStartColumn, this.tagEndColumn });
			this.tagGrid.Location = new Point(5, 35);
			this.tagGrid.Size = new Size(310, 200);
			this.tagGrid.CurrentCellChanged += this.TagGrid_CurrentCellChanged;
			this.commentTextBox = new TextBox();
			this.commentTextBox.Location = new Point(5, 240);
			this.commentTextBox.Width = 310;
			this.commentTextBox.TextChanged += this.CommentTextBox_TextChanged;
			this.fileListBox = new ListBox();
			this.fileListBox.Location = new Point(5, 268);
			this.fileListBox.Size = new Size(310, 60);
			this.fileListBox.SelectedIndexChanged += this.FileListBox_SelectedIndexChanged;
			this.addButton = this.CreateButton(this.sidePanel, "Add", 5, 333, 70, this.AddButton_Click);
			this.removeButton = this.CreateButton(this.sidePanel, "Remove", 80, 333, 70, this.RemoveButton_Click);
			this.upButton = this.CreateButton(this.sidePanel, "Up", 155, 333, 70, this.UpButton_Click);
			this.downButton = this.CreateButton(this.sidePanel, "Down", 230, 333, 70, this.DownButton_Click);
			this.clipSelectColumn = new DataGridViewCheckBoxColumn();
			this.clipSelectColumn.HeaderText = "Select";
			this.clipSelectColumn.DataPropertyName = "IsSelected";
			this.clipSelectColumn.Width = 45;
			this.clipNameColumn = new DataGridViewTextBoxColumn();
			this.clipNameColumn.HeaderText = "Name";
			this.clipNameColumn.DataPropertyName = "Name";
			this.clipTimeColumn = new DataGridViewTextBoxColumn();
			this.clipTimeColumn.HeaderText = "Time";
			this.clipTimeColumn.Width = 140;
			this.clipGrid = new DataGridView();
			this.clipGrid.AutoGenerateColumns = false;
			this.clipGrid.AllowUserToAddRows = false;
			this.clipGrid.RowHeadersVisible = false;
			this.clipGrid.Columns.AddRange(new DataGridViewColumn[] { this.clipSelectColumn, this.clipNameColumn, this.clipTimeColumn });
			this.clipGrid.Location = new Point(5, 363);
			this.clipGrid.Size = new Size(310, 170);
			this.clipGrid.CellFormatting += this.ClipGrid_CellFormatting;
			this.exportButton = this.CreateButton(this.sidePanel, "Export", 5, 538, 70, this.ExportButton_Click);
			this.sidePanel.Controls.AddRange(new Control[] { this.tagComboBox, this.filterCheckBox, this.tagGrid, this.commentTextBox, this.fileListBox, this.clipGrid });

			// Docking runs from the last control added, so the menu spans the top and the side
			// panel the full height below it.
			this.Controls.AddRange(new Control[] { this.mediaPlayer, this.controlPanel, this.tagButtonPanel, this.sidePanel, this.menuStrip });
			this.MainMenuStrip = this.menuStrip;
			this.ClientSize = new Size(1000, 600);
			this.FormClosing += this.MainForm_FormClosing;
		}
	}
}
