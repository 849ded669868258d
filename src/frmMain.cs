using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace FixVRFilelist
{
	public partial class frmMain : Form
	{
		// log file objects
		static string logFileFolder = Application.CommonAppDataPath;
		static string logFilePath = Path.Combine(logFileFolder, "FixVRFilelist.txt");
		bool logFileCreated = false;

		// thread-safe locking object
		private object logFileLockObject = new object();

		public frmMain()
		{
			InitializeComponent();
			
			// create log file here to add startup message
			StartLogFile();
		}

		/// <summary>
		/// Switching the controls off while a run is active stops a second worker from starting
		/// over the same files.
		/// </summary>
		private void SetUIState(bool enable)
		{
			// enable or disable a bunch of UI objects
			btnFix.Enabled = enable;
			btnSelectFile.Enabled = enable;
			txtSelectedDirectory.Enabled = enable;
			chkSubdirectories.Enabled = enable;

			// if switching to the disabled state, clear the results box
			if (!enable) txtOutput.Clear();
		}

		
		// ==============
		// UI callbacks
		// ==============

		// select directory
		private void btnSelectFile_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog fdlg = new FolderBrowserDialog();
			fdlg.RootFolder = Environment.SpecialFolder.MyComputer;

			// The check runs even after a cancelled dialog, so the Fix button still reflects
			// whatever text is in the box.
			if (fdlg.ShowDialog() == DialogResult.OK) txtSelectedDirectory.Text = fdlg.SelectedPath;

			// handle validation changes
			ValidateDirectory();
		}

		// view log
		private void btnViewLog_Click(object sender, EventArgs e)
		{
			ShowLogFile();
		}

		// validation
		private void ValidateDirectory()
		{
			// enable/disable fix button based on directory being valid
			if (Directory.Exists(txtSelectedDirectory.Text))
			{
				btnFix.Enabled = true;
				lblStatus.Text = "Ready";
			}
			else
			{
				btnFix.Enabled = false;
				lblStatus.Text = "Directory is not valid";
			}
		}

		// text changing callback
		private void txtSelectedDirectory_TextChanged(object sender, EventArgs e)
		{
			ValidateDirectory();
		}


		// ===============
		// Process Results
		// ===============

		// user data structure to help with UI updating
		private struct ProgressData
		{
			public string filename_filelist;
			public string filename_xml;
			public long samples_filelist;
			public long samples_xml;
			public int filecount;
			public WorkResult result;
		};

		// thread parameter passing
		private struct WorkParams {
			public string directory;
			public bool recursive;
		};

		// convenient results enumeration
		private enum WorkResult
		{
			nochange,
			fixapplied,
			problem,
		};

		
		// ==================
		// thread management
		// ==================

		// fix the filelist file
		private void btnFix_Click(object sender, EventArgs e)
		{
			// convenience function to pass work to our function
			StartFixing(txtSelectedDirectory.Text);
		}

		// thread launched asynchronously
		private void StartFixing(string directory)
		{
			// set the UI, launch the thread
			lblStatus.Text = "Working...";
			SetUIState(false);

			// background worker thread init
			BackgroundWorker worker = new BackgroundWorker();
			worker.WorkerReportsProgress = true;
			worker.DoWork += FixingWork;
			worker.RunWorkerCompleted += FixComplete;
			worker.ProgressChanged += FixProgressReported;

			// set up thread parameter and dispatch
			WorkParams param;
			param.directory = directory;
			// The checkbox is read here on the UI thread because the worker must not touch
			// controls.
			param.recursive = chkSubdirectories.Checked;
			worker.RunWorkerAsync(param);
		}


		// =================
		// thread callbacks
		// =================

		// background thread for fixing -> DoWork
		private void FixingWork(object sender, DoWorkEventArgs e)
		{
			var worker = sender as BackgroundWorker;
			WorkParams param = (WorkParams)e.Argument;

			// fix count so far as we process directory of files...
			int fixcount = -1;

			// write value to log
			WriteToLog("Beginning to work on directory " + param.directory + (param.recursive ? " and its subdirectories" : ""));

			// check for directory existance first
			if (Directory.Exists(param.directory))
			{
				// get the list of files to process
				FileInfo[] files = null;
				try
				{
					DirectoryInfo rootDir = new DirectoryInfo(param.directory);

					// this works if we're recursing down the directory structure...
					SearchOption s = SearchOption.TopDirectoryOnly;
					if (param.recursive) s = SearchOption.AllDirectories;

					// retrieve the filelist
					files = rootDir.GetFiles("*VRFilelist.txt", s);
				}
				catch (Exception ex)
				{
					WriteToLog("An exception occurred while searching the directory structure " + Environment.NewLine
								+ ex.Message + Environment.NewLine + ex.StackTrace);
				}

				// now process
				if (files != null)
				{
					// fix count is ready to go, set it to zero (no changes applied yet)
					fixcount = 0;

					// no need to do a fix here if the array is empty
					if (files.Count() == 0)
					{
						// update the UI
						ProgressData data = default(ProgressData);
						data.filecount = 0;
						// A progress value of 0 with filecount 0 tells FixProgressReported to show
						// the "nothing found" message instead of a per-file entry.
						worker.ReportProgress(0, data); // special code indicating no fix required

						// log and exit
						WriteToLog("No VRFilelist.txt files found in the selected directory");
					}
					else
					{
						WriteToLog("Found " + files.Count() + " VRFilelist.txt files, beginning fix process");

						// go over every file in the list
						for (int i = 0; i < files.Count(); i++)
						{
							// Each file starts from a zeroed struct, so an unread count shows as 0
							// in the output when a file fails early.
							ProgressData data = default(ProgressData);

							try
							{
								// file count for the UI
								data.filecount = files.Count();

								// set the filelist filename
								data.filename_filelist = files[i].Name;

								// open the Filelist file
								FileStream filelist = File.Open(files[i].FullName, FileMode.Open);

								try
								{
									try
									{
										// read the current filelist value - value is a UINT64 in little-endian byte order at the 8th byte
										byte[] samples_filelist_bytes = new byte[8];
										// The sample count sits at bytes 8 to 15; the write
										// further down goes back to the same offset, so both must
										// change together if the layout moves.
										filelist.Position = 8;
										filelist.Read(samples_filelist_bytes, 0, 8);
										// BitConverter uses the machine's byte order, so this
										// reads the value as little-endian only on little-endian
										// hardware, which covers the x86 Windows targets this runs
										// on.
										data.samples_filelist = BitConverter.ToInt64(samples_filelist_bytes, 0);

										// read the current xml value
										string xml_filename = files[i].FullName.Replace(@"_VRFilelist.txt", @".xml");
										// This keeps just the file name for display and logs; for
										// example "C:\data\run1_VRFilelist.txt" becomes
										// "run1.xml".
										data.filename_xml = xml_filename.Substring(xml_filename.LastIndexOf(@"\") + 1);
										if (File.Exists(xml_filename))
										{
											// -1 marks "no value read", so an absent
											// SamplesAcquired element or a read failure drops
											// through to the problem branch and nothing is
											// written.
											long samples_xml = -1;

											XmlReader xmlrdr = XmlReader.Create(xml_filename);
											try
											{
												// move right to the element we're interested in...
												if (xmlrdr.ReadToFollowing(@"SamplesAcquired"))
												{
													// read the element, read as a long integer...
													samples_xml = xmlrdr.ReadElementContentAsLong();
												}
											}
											catch (Exception ex)
											{
												// flag the result and log an exception
												data.result = WorkResult.problem;
												WriteToLog("An exception occurred reading the metadata file " + data.filename_xml + Environment.NewLine
													+ ex.Message + Environment.NewLine + ex.StackTrace);
											}
											finally
											{
												xmlrdr.Close();
											}

											// now if the file has been specified correctly in the xml, we'll have a >= 0 value
											if (samples_xml >= 0)
											{
												// store the value
												data.samples_xml = samples_xml;

												// The file is written only when the two counts
												// differ, so running again over the same folder
												// leaves fixed files untouched and reports them as
												// no change.
												if (data.samples_filelist == data.samples_xml)
												{
													// we don't need to do anything
													data.result = WorkResult.nochange;

													// log it
													WriteToLog("No need to fix file " + files[i].FullName);
												}
												else
												{
													// since it's different, move back to the value and write it!
													filelist.Position = 8;
													filelist.Write(BitConverter.GetBytes(data.samples_xml), 0, 8);
													// Only files that were written to are counted; files
													// with problems or no change do not raise fixcount.
													fixcount++;

													// update the result
													data.result = WorkResult.fixapplied;

													// log it
													WriteToLog("Fixed the value in file " + files[i].FullName + Environment.NewLine
															+ "old value: " + data.samples_filelist + Environment.NewLine
															+ "new value: " + data.samples_xml);
												}
											}
											else
											{
												// unable to continue on this file!
												data.result = WorkResult.problem;

												// log it
												WriteToLog("Unable to process - no XML metadata file found for " + files[i].FullName);
											}
										}
										else
										{
											// unable to continue on this file!
											data.result = WorkResult.problem;

											// log it
											WriteToLog("Unable to process - no XML metadata file found for " + files[i].FullName);
										}
									}
									catch (Exception ex)
									{
										// flag the result and log an exception
										data.result = WorkResult.problem;
										// An exception here lands after the filelist was opened,
										// and the finally below still closes it.
										WriteToLog("An exception occurred while working with file " + data.filename_xml + Environment.NewLine
											+ ex.Message + Environment.NewLine + ex.StackTrace);
									}
								}
								finally
								{
									// close the file...
									filelist.Close();
								}
							}
							catch (Exception ex)
							{
								// flag the result and log an exception
								data.result = WorkResult.problem;
								// This catch covers a failed open as well, such as a file locked
								// by another program, and the loop goes on to the next file.
								WriteToLog("An exception occurred trying to open filelist " + files[i].Name + Environment.NewLine
												+ ex.Message + Environment.NewLine + ex.StackTrace);
							}

							// update the UI
							worker.ReportProgress(i + 1, data);
						}

						if (fixcount == -1) fixcount = 0;
					}
				}
			}

			// assign a value not equal to null so that FixComplete knows we finished everything
			e.Result = fixcount;
		}

		private void FixProgressReported(object sender, ProgressChangedEventArgs e)
		{
			// get the actual information
			var data = (ProgressData)e.UserState;
			int procno = e.ProgressPercentage;

			// display the result
			if (data.filecount == 0)
			{
				txtOutput.AppendText("No VRFilelist.txt files were found in the selected directory");
			}
			else
			{
				lblStatus.Text = @"Fixed file " + procno + " of " + data.filecount;

				StringBuilder entry = new StringBuilder();
				// A blank line goes before every entry except the first, which keeps the entries
				// apart in the output box.
				if (txtOutput.Lines.Count() > 0) entry.AppendLine().AppendLine();

				entry.AppendLine("File " + procno + " of " + data.filecount);
				entry.AppendLine("\t" + data.filename_filelist + " sample count: " + data.samples_filelist);
				entry.AppendLine("\t" + data.filename_xml + " sample count: " + data.samples_xml);
				entry.Append("\tResult: ");

				// this only for display
				switch (data.result)
				{
					case WorkResult.nochange: entry.Append("no fix required"); break;
					case WorkResult.fixapplied: entry.Append("fixed!"); break;
					case WorkResult.problem: entry.Append("An error occurred, see log for details"); break;
				}

				txtOutput.AppendText(entry.ToString());
			}
		}

		// background thread end
		private void FixComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			// e.result is an int set if the thread does what it's supposed to do
			int completion = e.Error == null ? (int)e.Result : -1;

			// The values match those set in FixingWork: -1 means no file list could be produced (or
			// the worker threw, say on a log write, and left no result), 0 means nothing was
			// written, and any positive value is the number of files fixed.
			if (completion == -1)
			{
				// something went wrong
				lblStatus.Text = "An error occurred, try selecting a different directory";
			}
			else if (completion == 0)
			{
				// no fix required (but nothing odd happened either)
				lblStatus.Text = "No files were fixed";
			}
			else
			{
				lblStatus.Text = "Fixed " + Convert.ToString(completion) + " file" + (completion == 1 ? "" : "s");
			}

			// the work is done so the UI can reenable
			SetUIState(true);
		}


		// ==========
		// Log File
		// ==========

		// used for log file writing functions
		private string LogTime()
		{
			return "[" + DateTime.Now.ToString() + "] ";
		}

		private void StartLogFile()
		{
			// lock this function to one thread at a time
			Monitor.Enter(logFileLockObject);
			try
			{
				Directory.CreateDirectory(logFileFolder);
				// The writer is opened and closed on every call so the worker thread and the UI
				// thread never keep the file open for each other.
				StreamWriter log = new StreamWriter(logFilePath, true, Encoding.ASCII);
				log.WriteLine(LogTime() + "Application started by user '" + Environment.UserName + "'");
				log.Close();
				logFileCreated = true;
			}
			finally
			{
				Monitor.Exit(logFileLockObject);
			}
		}

		private void WriteToLog(string message)
		{
			// lock this function to one thread at a time
			Monitor.Enter(logFileLockObject);

			try
			{
				// make sure the file has been created (which also appends the standard startup message)
				if (!logFileCreated) StartLogFile();

				// write to log file here
				if (logFileCreated)
				{
					StreamWriter log = new StreamWriter(logFilePath, true, Encoding.ASCII);
					log.WriteLine(LogTime() + message);
					log.Close();
				}
			}
			finally
			{
				Monitor.Exit(logFileLockObject);
			}
		}

		private void ShowLogFile()
		{
			using (Process.Start("Notepad.exe", logFilePath)) { }
		}
	}
}
