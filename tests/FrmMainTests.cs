/*
 * Exercises the main form end to end. Each test builds its own temporary folder of VRFilelist
 * files and matching XML files, opens the form, and reads and sets its private controls by
 * reflection. The tests then check the rewritten file bytes, the status label, the output box and
 * the log file that all tests share. Fix stands in for a user run: it clicks the button and pumps
 * messages until the form enables its controls again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FixVRFilelist.Tests
{
	// Drives the real form as Program builds it. All form tests stay in this one class, since
	// xunit runs classes in parallel and Mono's Windows Forms wants one UI thread.
	public class FrmMainTests : IDisposable
	{
		/// <summary>
		/// A random name under the temp directory, so each test instance works in a folder of its
		/// own; Dispose deletes it with everything inside.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		frmMain form;

		public FrmMainTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			if (form != null) form.Dispose();
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// The log path is a private static field, so every test writes to the same log; tests
		/// count its lines first and look only at what follows.
		/// </summary>
		static string LogFilePath
		{
			get { return (string)typeof(frmMain).GetField("logFilePath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
		}

		/// <summary>
		/// A missing log reads as zero lines, so a count taken before the first entry is still
		/// valid.
		/// </summary>
		static string[] LogLines()
		{
			return File.Exists(LogFilePath) ? File.ReadAllLines(LogFilePath) : new string[0];
		}

		/// <summary>
		/// The field name must match a private instance field of frmMain exactly; an unknown name
		/// makes GetField return null, and the call then throws.
		/// </summary>
		T Get<T>(string name)
		{
			return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		void Open()
		{
			// Application.Run installs this context in the program; the worker reports through it.
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			form = new frmMain();
			form.Show();
			// Mono's X11 queue of posted messages loses their order when it grows while wrapped
			// around, so a progress report could land after the run's end: grow it now, on no-ops.
			Application.DoEvents();
			for (int i = 0; i < 100; i++) form.BeginInvoke(new MethodInvoker(delegate { }));
			Application.DoEvents();
		}

		// Types the folder, presses Fix! and pumps messages until the worker hands the controls back.
		void Fix(string directory, bool recursive)
		{
			Get<TextBox>("txtSelectedDirectory").Text = directory;
			Get<CheckBox>("chkSubdirectories").Checked = recursive;
			Get<TextBox>("txtOutput").Clear();
			Get<Button>("btnFix").PerformClick();
			var timer = Stopwatch.StartNew();
			// The directory box turning enabled again marks the end of the run; after 20 seconds
			// the loop stops and the assert below fails with its message.
			while (!Get<TextBox>("txtSelectedDirectory").Enabled && timer.Elapsed.TotalSeconds < 20)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.True(Get<TextBox>("txtSelectedDirectory").Enabled, "the fix run did not finish");
		}

		/// <summary>
		/// Eight header bytes, the count as eight bytes in the machine's byte order, then four tail
		/// bytes, 20 in all; a correct fix changes only the middle eight.
		/// </summary>
		static byte[] FilelistBytes(long count)
		{
			return Encoding.ASCII.GetBytes("HEADER01").Concat(BitConverter.GetBytes(count)).Concat(Encoding.ASCII.GetBytes("TAIL")).ToArray();
		}

		string Filelist(string name, long count)
		{
			// The name may carry a subfolder, such as "sub/run3", so that folder is created before
			// writing.
			string path = Path.Combine(folder, name + "_VRFilelist.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, FilelistBytes(count));
			return path;
		}

		/// <summary>
		/// The XML shares the filelist's prefix, so run1_VRFilelist.txt pairs with run1.xml; the
		/// sample text is written unchecked, which lets a test pass a non-number.
		/// </summary>
		void Xml(string name, string samples)
		{
			File.WriteAllText(Path.Combine(folder, name + ".xml"),
				"<?xml version=\"1.0\"?>\n<VRecSessionEntry><SamplesAcquired>" + samples + "</SamplesAcquired></VRecSessionEntry>\n");
		}

		[Fact]
		public void StartingLogsTheUser()
		{
			// The count is taken before Open, so Single checks that starting the form adds exactly
			// one log line.
			int before = LogLines().Length;
			Open();
			Assert.Contains("Application started by user '" + Environment.UserName + "'", LogLines().Skip(before).Single());
		}

		[Fact]
		public void ChoosingAFolderEnablesFixOnlyWhenItExists()
		{
			Open();
			Get<TextBox>("txtSelectedDirectory").Text = folder;
			Assert.Equal("Ready", Get<Label>("lblStatus").Text);
			Assert.True(Get<Button>("btnFix").Enabled);

			Get<TextBox>("txtSelectedDirectory").Text = Path.Combine(folder, "missing");
			Assert.Equal("Directory is not valid", Get<Label>("lblStatus").Text);
			Assert.False(Get<Button>("btnFix").Enabled);
		}

		[Fact]
		public void FixRewritesWrongCountsAndLogsThem()
		{
			// run1 claims 5 against 1000 and the nested run3 claims 1 against 2, while run2
			// already matches, so a recursive run fixes two files.
			string wrong = Filelist("run1", 5);
			Xml("run1", "1000");
			string right = Filelist("run2", 7);
			Xml("run2", "7");
			string nested = Filelist(Path.Combine("sub", "run3"), 1);
			Xml(Path.Combine("sub", "run3"), "2");
			Open();
			int before = LogLines().Length;

			Fix(folder, true);

			Assert.Equal(FilelistBytes(1000), File.ReadAllBytes(wrong));
			Assert.Equal(FilelistBytes(7), File.ReadAllBytes(right));
			Assert.Equal(FilelistBytes(2), File.ReadAllBytes(nested));
			Assert.Equal("Fixed 2 files", Get<Label>("lblStatus").Text);
			string output = Get<TextBox>("txtOutput").Text;
			Assert.Contains("run2_VRFilelist.txt sample count: 7" + Environment.NewLine + "\t" + Path.Combine(folder, "run2.xml") + " sample count: 7" + Environment.NewLine + "\tResult: no fix required", output);
			// Splitting on a phrase and subtracting one counts how often it occurs.
			Assert.Equal(2, output.Split(new[] { "Result: fixed!" }, StringSplitOptions.None).Length - 1);
			Assert.Equal(2, output.Split(new[] { Environment.NewLine + Environment.NewLine + "File " }, StringSplitOptions.None).Length - 1);
			string log = string.Join("\n", LogLines().Skip(before));
			Assert.Contains("Fixed the value in file " + wrong + "\nold value: 5\nnew value: 1000", log);
		}

		[Fact]
		public void FixLeavesBadFilesAndUncheckedSubfoldersAlone()
		{
			// run1 has no XML and run2's count is not a number, so both should report an error and
			// keep their bytes; run3 sits in a subfolder and stays unchanged until recursion is
			// on.
			string noXml = Filelist("run1", 3);
			string badXml = Filelist("run2", 4);
			Xml("run2", "many");
			string nested = Filelist(Path.Combine("sub", "run3"), 1);
			Xml(Path.Combine("sub", "run3"), "2");
			Open();

			Fix(folder, false);
			Assert.Equal(FilelistBytes(3), File.ReadAllBytes(noXml));
			Assert.Equal(FilelistBytes(4), File.ReadAllBytes(badXml));
			Assert.Equal(FilelistBytes(1), File.ReadAllBytes(nested));
			Assert.Equal(2, Get<TextBox>("txtOutput").Lines.Count(l => l == "\tResult: An error occurred, see log for details"));
			Assert.Equal("No files were fixed", Get<Label>("lblStatus").Text);

			Fix(folder, true);
			Assert.Equal(FilelistBytes(2), File.ReadAllBytes(nested));
			Assert.Equal("Fixed 1 file", Get<Label>("lblStatus").Text);

			// An empty subfolder holds no filelists, so the output box shows only the not-found
			// message.
			Fix(Directory.CreateDirectory(Path.Combine(folder, "empty")).FullName, true);
			Assert.Equal("No VRFilelist.txt files were found in the selected directory", Get<TextBox>("txtOutput").Text);
			Assert.Equal("No files were fixed", Get<Label>("lblStatus").Text);

			// a log that another program holds open fails the run, which must still hand the controls back
			using (new FileStream(LogFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)) Fix(folder, true);
			Assert.Equal("An error occurred, try selecting a different directory", Get<Label>("lblStatus").Text);
		}

		[Fact]
		public void ViewLogOpensTheLogInNotepad()
		{
			// a Notepad.exe of the test's own, first on PATH, that records its command line as Notepad reads it
			string notepad = Path.Combine(folder, "Notepad.exe");
			// A shell script that writes its arguments to Notepad.exe.arg; it needs chmod and a
			// Unix shell.
			File.WriteAllText(notepad, "#!/bin/sh\necho \"$*\" > \"$0.arg\"\n");
			Process.Start("chmod", "+x " + notepad).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
			try
			{
				Open();
				Get<Button>("btnViewLog").PerformClick();
				var timer = Stopwatch.StartNew();
				while (!File.Exists(notepad + ".arg") && timer.Elapsed.TotalSeconds < 10) Thread.Sleep(50);
				// The .arg file can exist before the script finishes writing it, so the test waits
				// briefly before reading.
				Thread.Sleep(100);
				Assert.Equal(LogFilePath, File.ReadAllText(notepad + ".arg").Trim());
			}
			finally
			{
				// PATH is process-wide, so it is restored even when the assert fails.
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}
	}
}
