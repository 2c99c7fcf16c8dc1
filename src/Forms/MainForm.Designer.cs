using System.ComponentModel;
using System.Drawing;
using System.IO;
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
			this.exitMenuItem = new ToolStripMenuItem("Exit", null, (_sender, _e) => this.Close());
			this.fileMenuItem = new ToolStripMenuItem("File", null, this.openMenuItem, this.saveMenuItem, this.exportMenuItem, this.exitMenuItem);
			this.loadMenuItem = new ToolStripMenuItem("Load", null, (_sender, _e) => this.AskPath(new OpenFileDialog(), this.clipList.Load));
			this.saveAsMenuItem = new ToolStripMenuItem("Save As", null, (_sender, _e) => this.AskPath(new SaveFileDialog(), this.clipList.Save));
			this.projectMenuItem = new ToolStripMenuItem("Project", null, this.loadMenuItem, this.saveAsMenuItem);
			this.settingsMenuItem = new ToolStripMenuItem("Settings", null, (_sender, _e) => this.AskPath(new OpenFileDialog(), this.LoadCustomButtons));
			this.howToUseMenuItem = new ToolStripMenuItem("How to use", null, (_sender, _e) => MessageBox.Show(this, File.ReadAllText(Path.Combine(this.startupPath, this.howToUseFileName)), this.appTitle));
			this.helpMenuItem = new ToolStripMenuItem("Help", null, this.howToUseMenuItem);
			this.menuStrip = new MenuStrip();
			this.menuStrip.Items.AddRange(new ToolStripItem[] { this.fileMenuItem, this.projectMenuItem, this.settingsMenuItem, this.helpMenuItem });

			this.mediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
			this.mediaPlayer.Dock = DockStyle.Fill;
			this.mediaPlayer.MinimumSize = new Size(320, 180);

			this.controlPanel = new FlowLayoutPanel();
			this.controlPanel.Dock = DockStyle.Bottom;
			this.controlPanel.Height = 60;
			this.openButton = this.CreateButton(this.controlPanel, "Open", this.OpenButton_Click);
			this.rewindButton = this.CreateButton(this.controlPanel, "<<", (_sender, _e) => this.playerControls?.fastReverse());
			this.playPauseButton = this.CreateButton(this.controlPanel, ">/||", this.PlayPauseButton_Click);
			this.forwardButton = this.CreateButton(this.controlPanel, ">>", (_sender, _e) => this.playerControls?.fastForward());
			this.stopButton = this.CreateButton(this.controlPanel, "[]", (_sender, _e) => this.playerControls?.stop());
			this.toolTip.SetToolTip(this.rewindButton, "Rewind");
			this.toolTip.SetToolTip(this.playPauseButton, "Play/Pause");
			this.toolTip.SetToolTip(this.forwardButton, "Forward");
			this.toolTip.SetToolTip(this.stopButton, "Stop");
			this.loopCheckBox = new CheckBox();
			this.loopCheckBox.Text = "Loop";
			this.loopCheckBox.CheckedChanged += (_sender, _e) => this.mediaPlayer.settings.setMode("loop", this.loopCheckBox.Checked);
			this.offsetUpDown = new NumericUpDown();
			this.offsetUpDown.Maximum = 60;
			this.offsetUpDown.Value = 10;
			this.offsetUpDown.Width = 50;
			this.timeLabel = new Label();
			this.timeLabel.AutoSize = true;
			this.statusLabel = new Label();
			this.statusLabel.Width = 600;
			this.controlPanel.Controls.AddRange(new Control[] { this.loopCheckBox, this.offsetUpDown, this.timeLabel, this.statusLabel });

			this.tagButtonPanel = new FlowLayoutPanel();
			this.tagButtonPanel.Dock = DockStyle.Bottom;

			this.sidePanel = new FlowLayoutPanel();
			this.sidePanel.Dock = DockStyle.Right;
			this.sidePanel.Width = 330;
			this.tagComboBox = new ComboBox();
			this.tagComboBox.SelectedIndexChanged += this.FilterTags;
			this.filterCheckBox = new CheckBox();
			this.filterCheckBox.Text = "Filter";
			this.filterCheckBox.CheckedChanged += this.FilterTags;
			this.tagSelectColumn = new DataGridViewCheckBoxColumn();
			this.tagSelectColumn.HeaderText = "Select";
			this.tagSelectColumn.DataPropertyName = "IsSelected";
			this.tagNameColumn = new DataGridViewTextBoxColumn();
			this.tagNameColumn.HeaderText = "Name";
			this.tagNameColumn.DataPropertyName = "Name";
			this.tagStartColumn = new DataGridViewTextBoxColumn();
			this.tagStartColumn.HeaderText = "Start";
			this.tagStartColumn.DataPropertyName = "StartTime";
			this.tagEndColumn = new DataGridViewTextBoxColumn();
			this.tagEndColumn.HeaderText = "End";
			this.tagEndColumn.DataPropertyName = "EndTime";
			this.tagGrid = new DataGridView();
			this.tagGrid.AutoGenerateColumns = false;
			this.tagGrid.Columns.AddRange(new DataGridViewColumn[] { this.tagSelectColumn, this.tagNameColumn, this.tagStartColumn, this.tagEndColumn });
			this.tagGrid.Size = new Size(320, 180);
			this.tagGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.tagGrid.CurrentCellChanged += (_sender, _e) => this.commentTextBox.Text = this.CurrentTag()?.Comment ?? "";
			this.commentTextBox = new TextBox();
			this.commentTextBox.Width = 320;
			this.commentTextBox.TextChanged += this.CommentTextBox_TextChanged;
			this.fileListBox = new ListBox();
			this.fileListBox.Size = new Size(320, 60);
			this.fileListBox.SelectedIndexChanged += (_sender, _e) => this.OpenVideo((string)this.fileListBox.SelectedItem);
			this.sidePanel.Controls.AddRange(new Control[] { this.tagComboBox, this.filterCheckBox, this.tagGrid, this.commentTextBox, this.fileListBox });
			this.addButton = this.CreateButton(this.sidePanel, "Add", this.AddButton_Click);
			this.removeButton = this.CreateButton(this.sidePanel, "Remove", this.RemoveButton_Click);
			this.upButton = this.CreateButton(this.sidePanel, "Up", this.MoveButton_Click);
			this.downButton = this.CreateButton(this.sidePanel, "Down", this.MoveButton_Click);
			this.clipSelectColumn = new DataGridViewCheckBoxColumn();
			this.clipSelectColumn.HeaderText = "Select";
			this.clipSelectColumn.DataPropertyName = "IsSelected";
			this.clipNameColumn = new DataGridViewTextBoxColumn();
			this.clipNameColumn.HeaderText = "Name";
			this.clipNameColumn.DataPropertyName = "Name";
			this.clipTimeColumn = new DataGridViewTextBoxColumn();
			this.clipTimeColumn.HeaderText = "Time";
			this.clipTimeColumn.FillWeight = 200;
			this.clipGrid = new DataGridView();
			this.clipGrid.AutoGenerateColumns = false;
			this.clipGrid.Columns.AddRange(new DataGridViewColumn[] { this.clipSelectColumn, this.clipNameColumn, this.clipTimeColumn });
			this.clipGrid.Size = new Size(320, 150);
			this.clipGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.clipGrid.CellFormatting += this.ClipGrid_CellFormatting;
			this.sidePanel.Controls.Add(this.clipGrid);
			this.exportButton = this.CreateButton(this.sidePanel, "Export", this.ExportButton_Click);

			// Docking runs from the last control added: the menu, then the full-height side panel.
			this.Controls.AddRange(new Control[] { this.mediaPlayer, this.controlPanel, this.tagButtonPanel, this.sidePanel, this.menuStrip });
			this.ClientSize = new Size(1000, 600);
			this.FormClosing += this.MainForm_FormClosing;
		}
	}
}
