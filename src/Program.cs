/*
 * Runs the main form, handing it the folder the application started from.
 */
using App.Forms;
using System;
using System.Windows.Forms;

namespace App
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm(Application.StartupPath));
		}
	}
}
