/*
 * Each test writes a repository text, points WMI_REPOSITORY at it, builds MainForm and reads the
 * private info_textBox by reflection. The assertions cover the report text, the box following form
 * resizes, Escape disposing the form, and error lines when no repository is set.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using HW_info;
using Xunit;

namespace HW_info.Tests
{
	/// <summary>
	/// Starts MainForm as Program does, on a WMI repository file written by each test.
	/// </summary>
	public class MainFormTests
	{
		static readonly string NL = Environment.NewLine ;
		
		/// <summary>
		/// A null repository sets the variable to null, which removes it, so queries fail with
		/// "WMI_REPOSITORY is not set". An empty string gives an empty file, whose queries find no
		/// instances. The variable is process-wide, so each test resets it here.
		/// </summary>
		static MainForm Start(string repository)
		{
			string path = null;
			if (repository != null) {
				path = Path.GetTempFileName();
				File.WriteAllText(path, repository);
			}
			Environment.SetEnvironmentVariable("WMI_REPOSITORY", path);
			return new MainForm();
		}
		
		static TextBox InfoTextBox(MainForm form)
		{
			// Renaming the private field makes GetField return null, and this line then throws a
			// NullReferenceException.
			return (TextBox)typeof(MainForm).GetField("info_textBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}
		
		[Fact]
		public void ShowsTheReport()
		{
			// The padded values check that runs of spaces collapse in the report. The second disk
			// has no SerialNumber, so the indexer yields null, which the report shows as "(null)".
			MainForm form = Start("[Win32_ComputerSystem]\nManufacturer=  Acme   Corp \nModel= Box  9 \nTotalPhysicalMemory=8589934592\n" +
				"[Win32_Processor]\nName=  Fast   CPU @ 3GHz \n" +
				"[Win32_DiskDrive]\nModel= Disk A \nSerialNumber= SN1 \nSize=500107862016\n\n" +
				"[Win32_DiskDrive]\nModel=Disk B\nSize=500107862016\n" +
				"[Win32_BaseBoard]\nSerialNumber=BOARD1\n[Win32_BIOS]\nSerialNumber=BIOS1\nSmBiosBiosVersion= V1.2 \n" +
				"[Win32_DesktopMonitor]\nName=Generic Monitor\nDeviceID=DesktopMonitor1\n");
			Assert.Equal("Model:" + NL + "Acme Corp Box 9" + NL + NL + "CPU:" + NL + "Fast CPU @ 3GHz" + NL + NL +
				"RAM:" + NL + "8.00 GB" + NL + NL + "HDD:" + NL + "Disk A; SN1; 500 GB" + NL + "Disk B; (null); 500 GB" + NL + NL +
				"SN/BIOS SN:" + NL + "BOARD1 : BIOS1" + NL + NL + "BIOS version:" + NL + "V1.2" + NL + NL +
				"Monitor:" + NL + "Generic Monitor", InfoTextBox(form).Text);
		}
		
		[Fact]
		public void TextBoxFollowsResize()
		{
			MainForm form = Start("");
			TextBox box = InfoTextBox(form);
			// The gap between the form and the box must stay the same after the resize.
			Size margin = form.Size - box.Size;
			form.Size = new Size(900, 700);
			Assert.Equal(form.Size - margin, box.Size);
		}
		
		[Fact]
		public void EscapeClosesTheForm()
		{
			MainForm form = Start("");
			form.Show();
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new KeyEventArgs(Keys.Escape) });
			Assert.True(form.IsDisposed);
		}
		
		/// <summary>
		/// Equal serials are expected once, and so is "ABC123" when the bios serial "123" is part
		/// of it. With no board serial, only the bios serial is expected.
		/// </summary>
		[Theory]
		[InlineData("S1", "S1", "S1")]
		[InlineData("ABC123", "123", "ABC123")]
		[InlineData(null, "B9", "B9")]
		public void JoinsBoardAndBiosSerials(string board, string bios, string shown)
		{
			MainForm form = Start("[Win32_BaseBoard]\n" + (board == null ? "" : "SerialNumber=" + board + "\n") +
				"[Win32_BIOS]\nSmBiosBiosVersion=1\nSerialNumber=" + bios + "\n");
			Assert.Contains("SN/BIOS SN:" + NL + shown + NL, InfoTextBox(form).Text);
		}
		
		[Fact]
		public void OpensWithErrorsWithoutWmi()
		{
			string text = InfoTextBox(Start(null)).Text;
			// Five queries fail with this message, and the RAM section stays empty.
			Assert.Equal(5, Regex.Matches(text, "error: WMI_REPOSITORY is not set").Count);
			Assert.Contains("RAM:" + NL + NL + NL, text);
		}
	}
}
