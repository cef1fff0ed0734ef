/*
 * Queries WMI for the computer model, CPU, RAM, disks, board and BIOS serials, BIOS version and
 * monitors, and appends each as a labelled section to one read-only multiline text box. Each query
 * section has its own catch for ManagementException, which writes "error: " plus the message so
 * that later sections still run. The RAM total is computed during the model query but written only
 * after the CPU section. The resize handler keeps the text box margins fixed, using offsets
 * captured right after InitializeComponent.
 */
using System;
using System.Drawing;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace HW_info
{
	/// <summary>
	/// Description of MainForm.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Form size minus text box size, set once in the constructor; the resize handler subtracts
		/// them so the box keeps constant right and bottom margins.
		/// </summary>
		public static int deltax , deltay ;
		
		public MainForm()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			string strHW , strSM , sBoardSN , sBIOS , strNewLine ;
			long amountOfMemory ;
			float gbRAM ;
			ManagementObjectSearcher searcher ;
			strNewLine = Environment.NewLine ;
			
			InitializeComponent();
			// Must follow InitializeComponent so both sizes come from the designer layout rather
			// than defaults.
			deltax = this.Width - info_textBox.Width ;
			deltay = this.Height - info_textBox.Height ;
			
			// http://www.geekpedia.com/tutorial264_Set-Icon-for-Form-or-Window-C-Sharp.html
            // http://www.geekpedia.com/tutorial264_Set-Icon-for-Form-or-Window-C-Sharp.html
            ushort icon_index;
            // The native signature takes the path as a writable StringBuilder buffer; the icon
            // handle it returns becomes the form icon.
            StringBuilder path = new StringBuilder(260);
            path.Append(System.Windows.Forms.Application.ExecutablePath);
            IntPtr hicon = ExtractAssociatedIcon(IntPtr.Zero, path, out icon_index);
            this.Icon = Icon.FromHandle(hicon);
			// http://www.geekpedia.com/tutorial264_Set-Icon-for-Form-or-Window-C-Sharp.html
			
            strHW = "";
            strSM = "";
            info_textBox.Text += "Model:" + strNewLine ;
            try
			{
				// For 8589934592 bytes, 8589934592 / 1024 / 1024 / 1024 gives 8.00, so strSM
				// becomes "8.00 GB"; several rows would be concatenated with no separator.
				searcher = new ManagementObjectSearcher("SELECT Manufacturer,Model,TotalPhysicalMemory FROM Win32_ComputerSystem");
				foreach (ManagementObject wmi_HW in searcher.Get())
				{
					strHW += wmi_HW["Manufacturer"].ToString().Trim() + " " +
						wmi_HW["Model"].ToString().Trim();
					amountOfMemory = long.Parse(wmi_HW["TotalPhysicalMemory"].ToString());
					gbRAM = (amountOfMemory / 1024f) / 1024f / 1024f ;
					strSM +=  gbRAM.ToString("F2") + " GB";
				}
				// Collapses runs of whitespace inside padded WMI strings into single spaces.
				info_textBox.Text += Regex.Replace(strHW, @"\s+", " " ) + strNewLine + strNewLine ;
			}
			catch (ManagementException err)
			{
				info_textBox.Text += "error: " + err.Message;
			}
			
			info_textBox.Text += "CPU:" + strNewLine;
			strHW = "";
			try
			{
				searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_Processor");
				foreach (ManagementObject wmi_HW in searcher.Get())
				{
					strHW += wmi_HW["Name"].ToString().Trim();
				}
				strHW = Regex.Replace(strHW, @"\s+", " " ) ;
				info_textBox.Text += strHW + strNewLine;
			}
			catch (ManagementException err)
			{
				info_textBox.Text += "error: " + err.Message;
			}
			info_textBox.Text += strNewLine ;
			// strSM is still empty if the model query failed, so this section is left blank.
			info_textBox.Text += "RAM:" + strNewLine + strSM + strNewLine + strNewLine ;
			
			info_textBox.Text += "HDD:" + strNewLine;
			try
			{
				searcher = new ManagementObjectSearcher("SELECT Model,SerialNumber,Size FROM Win32_DiskDrive");
				foreach (ManagementObject wmi_HW in searcher.Get())
				{
					info_textBox.Text += wmi_HW["Model"].ToString().Trim() ;
					info_textBox.Text += "; " ;
					// Some drives report no serial number, so "(null)" is written instead of
					// calling ToString on a null value.
					if (wmi_HW["SerialNumber"] == null)
					{
						info_textBox.Text += "(null)" ;
					}
					else
					{
						info_textBox.Text += wmi_HW["SerialNumber"].ToString().Trim() ;
					}
					info_textBox.Text += "; " ;
					// Uses decimal units, so 500107862016 bytes gives 500.107..., which rounds to
					// 500 GB.
					info_textBox.Text += (Math.Round (Convert.ToDouble(wmi_HW["Size"]) / 1000 / 1000 / 1000)) + " GB";
					info_textBox.Text += strNewLine ;
				}
			}
			catch (ManagementException err)
			{
				info_textBox.Text += "error: " + err.Message;
			}
			info_textBox.Text += strNewLine ;
			
			// motherboard serial number; bios serial number for Latitude
			info_textBox.Text += "SN/BIOS SN:" + strNewLine;
			searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard");
			sBoardSN = "";
			try
			{
				foreach (ManagementObject wmi_HW in searcher.Get())
				{
					if (wmi_HW["SerialNumber"] != null) {
						sBoardSN += wmi_HW["SerialNumber"].ToString().Trim();
					} 
				}
				searcher = new ManagementObjectSearcher("SELECT SmBiosBiosVersion,SerialNumber FROM Win32_BIOS");
				sBIOS = "";
				foreach (ManagementObject wmi_HW in searcher.Get())
				{
					if (wmi_HW["SerialNumber"] != null) {
						sBIOS += wmi_HW["SerialNumber"].ToString().Trim();
					} 
				}
				// Drops the BIOS serial if it duplicates the board serial. Board "B1" with BIOS
				// "X1" gives "B1 : X1", board "" with "X1" gives "X1", and board "X1" with "X1"
				// gives "X1".
				if (sBoardSN.Equals(sBIOS)) {
					sBIOS = "";
				} 
				if (sBoardSN.Contains(sBIOS)) {
					sBIOS = "";
				}
				if (sBIOS.Trim().Length > 0) {
					if (sBoardSN.Length>0) {
						sBoardSN = sBoardSN + " : " + sBIOS;  
					} else {
						sBoardSN = sBIOS;
					}
				}
				info_textBox.Text += sBoardSN + strNewLine;

				sBIOS = "";
				info_textBox.Text +=  strNewLine + "BIOS version:" ;
				// Re-runs the Win32_BIOS query still held by searcher, this time reading
				// SmBiosBiosVersion, with each value on its own line.
				foreach (ManagementObject wmi_HW in searcher.Get())
				{
					sBIOS += strNewLine + wmi_HW["SmBiosBiosVersion"].ToString().Trim();
				}
				info_textBox.Text +=  sBIOS + strNewLine + strNewLine ;
			}
			catch (ManagementException err)
			{
				info_textBox.Text += "error: " + err.Message + strNewLine;
			}

			info_textBox.Text += "Monitor:";
			strHW = "";
			try
			{
				searcher = new ManagementObjectSearcher("SELECT Name,DeviceID FROM Win32_DesktopMonitor");
				foreach (ManagementObject wmi_HW in searcher.Get())
				{
					// Each monitor name is prefixed with a newline, so the names appear under the
					// label.
					strHW += strNewLine + wmi_HW["Name"].ToString().Trim();
				}
				info_textBox.Text += strHW;
			}
			catch (ManagementException err)
			{
				info_textBox.Text += strNewLine + "error: " + err.Message + strNewLine;
			}
		}
		// http://www.geekpedia.com/tutorial264_Set-Icon-for-Form-or-Window-C-Sharp.html
        [DllImport("shell32.dll", EntryPoint="ExtractAssociatedIcon", CharSet = CharSet.Unicode)]
        static extern IntPtr ExtractAssociatedIcon(IntPtr hInst, 
                       System.Text.StringBuilder lpIconPath, out ushort lpiIcon); 
        // http://www.geekpedia.com/tutorial264_Set-Icon-for-Form-or-Window-C-Sharp.html

		void MainFormResize(object sender, EventArgs e)
		{
			int x, y ;
			x = base.Size.Width;
			y = base.Size.Height ;
			// With deltax 30, widening the form to 700 makes the box 670 wide.
			info_textBox.Size = new Size (x-deltax,y-deltay);
		}
		
		void MainFormKeyDown(object sender, KeyEventArgs e)
		{
			// Because InitializeComponent sets KeyPreview, the form sees Escape even while the
			// text box has focus.
			if (e.KeyCode == Keys.Escape) {
				this.Close();
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container is released only when disposing explicitly; the base call
			// runs in both cases.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Windows Forms Designer generated code
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox info_textBox;
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			info_textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// info_textBox
			// 
	        this.info_textBox.BackColor = System.Drawing.Color.FromArgb(192,255,192);
			this.info_textBox.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
			this.info_textBox.Location = new System.Drawing.Point(9, 10);
			this.info_textBox.Multiline = true;
			this.info_textBox.Name = "info_textBox";
			this.info_textBox.ReadOnly = true;
			this.info_textBox.ScrollBars = ScrollBars.Both;
			this.info_textBox.Size = new System.Drawing.Size(550, 348);
			this.info_textBox.TabIndex = 0;
			this.info_textBox.TabStop = false;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(571, 370);
			this.Controls.Add(this.info_textBox);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(579, 330);
			this.Name = "MainForm";
			this.Text = "Hardware info";
			this.KeyDown += new KeyEventHandler(MainFormKeyDown);
			this.Resize += new System.EventHandler(MainFormResize);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
