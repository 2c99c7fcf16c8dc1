/*
 * xUnit tests that drive MainForm through its private controls, which are fetched by reflection.
 * Each test gets its own temporary folder, passed to the form in place of the startup folder.
 * Tests make short videos with ffmpeg, open them, then set positions, click buttons and read the
 * grid text or the exported project XML. Dispose clicks the save menu item before it closes the
 * form and deletes the folder.
 */
using App.Forms;
using App.Media.Lists;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace App.Tests
{
	public class MainFormTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets a folder of its own.
		/// </summary>
		private string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private MainForm form;

		public MainFormTests()
		{
			Directory.CreateDirectory(this.folder);
			// Written before the form is built; the first test expects this text on the fifteenth
			// control of tagButtonPanel.
			File.WriteAllText(Path.Combine(this.folder, "MarkerItems.txt"), "Custom");
			// Posts made through SynchronizationContext.Current then run through the Windows Forms
			// message loop on this test thread.
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			this.form = new MainForm(this.folder);
			this.form.Show();
		}

		public void Dispose()
		{
			Get<ToolStripMenuItem>("saveMenuItem").PerformClick();
			this.form.Close();
			Directory.Delete(this.folder, true);
		}

		private T Get<T>(string _name)
		{
			// An unknown field name makes GetField return null, so the GetValue call throws
			// NullReferenceException.
			return (T)typeof(MainForm).GetField(_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.form);
		}

		private string Open(string _size)
		{
			string path = Path.Combine(this.folder, _size + ".mp4");
			// Renders a 5 second test pattern of the given size, for example "160x90" gives
			// 160x90.mp4. WaitForExit makes sure the file is finished before the form opens it.
			Process.Start("ffmpeg", "-v error -f lavfi -i testsrc=size=" + _size + " -t 5 " + path).WaitForExit();
			this.form.OpenVideo(path);
			return path;
		}

		private void Tag(params double[] _positions)
		{
			// Each position is paired with the tag button at the same index: Tag(4, 1) seeks to 4
			// s and clicks button 0, then seeks to 1 s and clicks button 1.
			for (int i = 0; i < _positions.Length; i++)
			{
				Get<AxWMPLib.AxWindowsMediaPlayer>("mediaPlayer").Ctlcontrols.currentPosition = _positions[i];
				Get<Button[]>("tagButtonArray")[i].PerformClick();
			}
		}

		private string Cells(string _grid, int _column)
		{
			string text = "";
			foreach (DataGridViewRow row in Get<DataGridView>(_grid).Rows)
			{
				// FormattedValue is the text the grid shows after any CellFormatting handler, so
				// the clip time column, which has no bound property, is read too.
				text += row.Cells[_column].FormattedValue + " ";
			}
			return text;
		}

		private void GatherClips()
		{
			Tag(1, 2, 3);
			Get<BoundItemList>("tagList").ForEach(_row => _row.IsSelected = true);
			Get<Button>("addButton").PerformClick();
		}

		private string Export(string _name, string _xpath)
		{
			// For attribute nodes, node.Value is the attribute text, and each value is followed by
			// a space.
			this.form.ExportProject(Path.Combine(this.folder, _name));
			XmlDocument project = new XmlDocument();
			project.Load(Path.Combine(this.folder, _name));
			string text = "";
			foreach (XmlNode node in project.SelectNodes(_xpath))
			{
				text += node.Value + " ";
			}
			return text;
		}

		[Fact]
		public void WindowOpensWithTagButtonsAndMarkerItems()
		{
			Assert.Equal("Rugby Video Player", this.form.Text);
			Assert.Equal("Custom", Get<Panel>("tagButtonPanel").Controls[14].Text);
		}

		[Fact]
		public void OpenedVideoPlaysAndShowsItsDuration()
		{
			Open("160x90");
			Get<Button>("forwardButton").PerformClick();
			Label time = Get<Label>("timeLabel");
			// Polls up to 50 times at 100 ms, pumping messages so the form can update the label
			// before the final check.
			for (int i = 0; i < 50 && time.Text != "00:00:05/00:00:05"; i++)
			{
				Application.DoEvents();
				Thread.Sleep(100);
			}
			Assert.Equal("00:00:05/00:00:05", time.Text);
		}

		[Fact]
		public void TagsKeepOffsetAndCommentComeBackFromTheDataFileAndAreFiltered()
		{
			Get<NumericUpDown>("offsetUpDown").Value = 2;
			string path = Open("160x90");
			Tag(4, 1);
			Get<TextBox>("commentTextBox").Text = "note";
			Get<ToolStripMenuItem>("saveMenuItem").PerformClick();
			this.form.OpenVideo(path);
			// With an offset of 2, the tag at 4 s starts at 2 s, and the tag at 1 s starts at 0 s
			// rather than -1 s. Each end is the tag's position.
			Assert.Equal("00:00:02 00:00:00 ", Cells("tagGrid", 2));
			Assert.Equal("00:00:04 00:00:01 ", Cells("tagGrid", 3));
			Assert.Equal("note", Get<TextBox>("commentTextBox").Text);
			Get<ComboBox>("tagComboBox").SelectedIndex = 1;
			Get<CheckBox>("filterCheckBox").Checked = true;
			Assert.Equal("スクラム ", Cells("tagGrid", 1));
		}

		[Fact]
		public void ClipsMoveAndAreRemoved()
		{
			Open("160x90");
			GatherClips();
			foreach (string button in new[] { "downButton", "downButton", "downButton", "upButton", "removeButton" })
			{
				Get<Button>(button).PerformClick();
			}
			// With the default offset of 10, every start clamps to 0, so the clips run 0-1, 0-2
			// and 0-3. After the moves and the removal, the 1 s clip is gone.
			Assert.Equal("00:00:00-00:00:02 00:00:00-00:00:03 ", Cells("clipGrid", 2));
		}

		[Fact]
		public void ExportWritesTheCheckedClipsInOrder()
		{
			Get<NumericUpDown>("offsetUpDown").Value = 1;
			string video = Open("320x180");
			GatherClips();
			Get<BoundItemList>("clipList")[1].IsSelected = false;
			string xpath = "//MediaItem/@*[position() > 1 and position() < 6]|//VideoClip/@*[position() != 2 and position() < 6]|//ExtentSelector[@primaryTrack='true']/@extentID|//ExtentRef/@id|//BoundPropertyFloatElement/@Value";
			// The last value is just below 320/180. In the next test it is just below 160/120.
			Assert.Equal(video + " 320 180 5 5 1 0 1 6 1 2 3 1 5 6 1.7777776718139648 ", Export("wide.wlmp", xpath));
		}

		[Fact]
		public void StandardExportNeedsACheckedClip()
		{
			Open("160x120");
			GatherClips();
			Assert.Equal("1.3333332538604736 ", Export("standard.wlmp", "//BoundPropertyFloatElement/@Value"));
			Get<BoundItemList>("clipList").ForEach(_row => _row.IsSelected = false);
			// With every clip unchecked, Export must throw FileNotFoundException, whether from
			// ExportProject or from loading a file that was never written.
			Assert.Throws<FileNotFoundException>(() => Export("none.wlmp", "/"));
		}
	}
}
