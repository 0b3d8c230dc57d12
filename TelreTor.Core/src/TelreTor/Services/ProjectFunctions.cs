/*
 * Handles the ribbon-menu commands for a project: creating, opening and saving a database file,
 * attaching, replacing, removing and launching its PowerPoint presentation, showing file
 * properties and exporting to Excel. A single shared instance, reached through Instance, keeps two
 * pieces of state: the current designer view and a lock flag. Each command gets a file name from a
 * Windows Forms dialog, hands the work to ProjectService and reports progress through the
 * application's status message. View changes also raise ViewChanged. The lock flag is set only
 * while BackupDb copies the database, and most commands return at once while it is set.
 */
namespace TelreTor.Services
{
	public class ProjectFunctions : SysLib.Services.SynchronizeBase
	{
		#region Singleton support
		private static ProjectFunctions _instance = null;
		/// <summary>
		/// Creates the instance on a read that finds the field null, with a lock on the type around
		/// construction; later reads return the stored object.
		/// </summary>
		public static ProjectFunctions Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (typeof(ProjectFunctions))
					{
						_instance = new ProjectFunctions();
					}
				}
				return _instance;
			}
		}
		// Change constructor to be private. 
		private ProjectFunctions() { }
		#endregion

		#region Members
		/// <summary>
		/// True only while BackupDb is running. OpenDatabase, SaveDatabaseAs, the presentation
		/// commands and the property commands check it first and return when it is set, so none of
		/// them start while the database is disconnected for the copy.
		/// </summary>
		private bool _lockUpdate = false;
		/// <summary>
		/// Starts in design view and is changed only by the two Switch methods.
		/// </summary>
		private DesignerView _currentView = DesignerView.Design;
		#endregion

		#region Methods
		/// <summary>
		/// Sends a status text to the shared application manager; the commands use it to report
		/// progress or why they stopped.
		/// </summary>
		private void UpdateInfo(string message)
		{
			SysLib.ApplicationManager.Instance.UpdateMessage(message);
		}
		/// <summary>
		/// Does nothing when no handler is attached; otherwise passes this object as sender with
		/// empty event data.
		/// </summary>
		private void RaiseViewChangedEvent()
		{
			if (ViewChanged != null)
				SysLib.Reflection.DelegateInvoker.Invoke(ViewChanged, this, System.EventArgs.Empty);
		}
		private void UpdateUI()
		{
		}
		/// <summary>
		/// Returns early when design view is already current, so the status message and ViewChanged
		/// fire only on a real change. CreateDatabase, SaveDatabaseAs, AddPPT and RemovePPT call
		/// this before they change the project.
		/// </summary>
		public void SwitchToDesignMode()
		{
			if (_currentView == DesignerView.Design)
				return;
			_currentView = DesignerView.Design;
			UpdateInfo("Change current view to designer mode.");
			RaiseViewChangedEvent();
			UpdateUI();
		}
		/// <summary>
		/// Same pattern as SwitchToDesignMode for review view; a repeated call while already in
		/// review view does nothing.
		/// </summary>
		public void SwitchToReviewMode()
		{
			if (_currentView == DesignerView.Review)
				return;
			_currentView = DesignerView.Review;
			UpdateInfo("Change current view to review mode.");
			RaiseViewChangedEvent();
			UpdateUI();
		}
		// Call by main ribbon menu(Create New Project)
		public void CreateDatabase(System.Windows.Forms.IWin32Window parent)
		{
			string newFileName = string.Empty;
			// Prepare method to create new database
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.Title = "Create new database.";
saveFileDialog.Filter = "TelreTor 2010 Database File (*.mcdb2)|*.mcdb2";			

			// Only a suggested name; the user may type another one in the dialog.
			saveFileDialog.FileName = "TelreTor-1.mcdb2";
			// Only an OK result fills in the name; Cancel leaves it empty, and the else branch at
			// the end reports that no file name was assigned.
			if (saveFileDialog.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
				newFileName = saveFileDialog.FileName;
			saveFileDialog.Dispose();
			saveFileDialog = null;
			if (string.Empty != newFileName)
			{
				// Switches to design view before the new file is created, then offers two
				// follow-ups. Yes to the first question attaches a presentation through AddPPT. No
				// leads to a second question that, on Yes, calls ShellHelper.RunPPT with an empty
				// path, so no file is linked to the database.
				SwitchToDesignMode();
				TelreTor.Services.ProjectService.Instance.NewDatabaseFile(newFileName);
				UpdateInfo(string.Format("Successfully create new database file name : {0}.", newFileName));
				// Check required
				string message = string.Empty;
				message += "New TelreTor database file is created." + System.Environment.NewLine;
				message += "Do you want to match a PowerPoint file to the TelreTor database?";
				string caption = "TelreTor Manager";
				System.Windows.Forms.DialogResult dialogResult;
				dialogResult = System.Windows.Forms.MessageBox.Show(
					parent,
					message,
					caption,
					System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Question);
				if (dialogResult == System.Windows.Forms.DialogResult.Yes)
					AddPPT(parent);
				else
				{
					message = string.Empty;
					message += "Do you want to Open a new PowerPoint file?";
					caption = "TelreTor Manager";
					dialogResult = System.Windows.Forms.MessageBox.Show(
						parent,
						message, caption,
						System.Windows.Forms.MessageBoxButtons.YesNo, 
						System.Windows.Forms.MessageBoxIcon.Question);
					if (dialogResult == System.Windows.Forms.DialogResult.Yes)
					{
						// new PPT
						TelreTor.Services.ShellHelper.RunPPT(string.Empty);
					}
				}
			}
			else
			{
				UpdateInfo("No database file name assigned.");
			}

		}
		// Call by main ribbon menu(Open)
		public void OpenDatabase(System.Windows.Forms.IWin32Window parent)
		{
			// Does nothing while a backup holds the lock.
			if (_lockUpdate)
				return;
			string fileName = string.Empty;
			// Prepare method to open database.
			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
			dialog.Title = "Open TelreTor database.";
			// Lets the user pick either a .mcdb2 or a .mcdb file; the service decides afterwards
			// whether the chosen file can be used.
			dialog.Filter = "TelreTor Database File (*.mcdb2, *.mcdb)|*.mcdb2;*.mcdb";
			if (dialog.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
				fileName = dialog.FileName;
			dialog.Dispose();
			dialog = null;
			if (fileName != string.Empty)
			{
				// OpenDatabaseFile reports through isSupport whether the file's version can be
				// used, and its returned string replaces fileName, so the status message shows the
				// name the service returned.
				bool isSupport = false;
				// Call database service to open database file.
				fileName = TelreTor.Services.ProjectService.Instance.OpenDatabaseFile(fileName, out isSupport);
				// Validate database version
				if (isSupport && TelreTor.Services.ProjectService.Instance.Manager.IsConnected)
				{
					// A null CurrentPresentation is turned into an empty path, which joins the "no
					// presentation" case. Three outcomes follow: a stored path that exists is
					// opened through RunPPT; an empty path (File.Exists is false for it) leads to
					// an offer to attach one through AddPPT; a stored path with no file behind it
					// leads to an offer to pick a replacement.
					UpdateInfo(string.Format("Successfully Open database file : {0}.", fileName));
					// get PPT file name
					string PPTFileName = (TelreTor.Services.ProjectService.Instance.CurrentPresentation != null) ? TelreTor.Services.ProjectService.Instance.CurrentPresentation.PPTFullFileName : string.Empty;
					// Check File is exists and run
					if (System.IO.File.Exists(PPTFileName))
					{
						// Open PPT
						RunPPT();
					}
					else if (PPTFileName == string.Empty)
					{
						// Check required
						string message = string.Empty;
						message += "TelreTor Manager detected no PowerPoint file assigned on current database." + System.Environment.NewLine;
						message += "Do you want to match a PowerPoint file to the TelreTor database?";
						string caption = "TelreTor Manager";
						System.Windows.Forms.DialogResult dialogResult;
						dialogResult = System.Windows.Forms.MessageBox.Show(
							parent,
							message,
							caption,
							System.Windows.Forms.MessageBoxButtons.YesNo,
							System.Windows.Forms.MessageBoxIcon.Question);
						if (dialogResult == System.Windows.Forms.DialogResult.Yes)
							AddPPT(parent);
					}
					else if (!System.IO.File.Exists(PPTFileName))
					{
						// Check required
						string message = string.Empty;
						// Reached when a path is stored but no file exists there; ChangePPT is
						// offered, which backs up the database before it swaps the presentation.
						message += "TelreTor Manager detected the PowerPoint file on current database is mismatch." + System.Environment.NewLine;
						message += "Do you want to match a PowerPoint file to the TelreTor database?";
						string caption = "TelreTor Manager";
						System.Windows.Forms.DialogResult dialogResult;
						dialogResult = System.Windows.Forms.MessageBox.Show(
							parent,
							message,
							caption,
							System.Windows.Forms.MessageBoxButtons.YesNo,
							System.Windows.Forms.MessageBoxIcon.Question);
						if (dialogResult == System.Windows.Forms.DialogResult.Yes)
							ChangePPT(parent);
					}
				}
				else
				{
					// Shown both when the version is not supported and when the service is not
					// connected after opening, so both causes get this same notice, which is also
					// sent to the status line.
					string message = string.Empty;
					message += "Detected pre production database version." + System.Environment.NewLine;
					message += "The pre production database version 2.0 is not supports.";
					string caption = "TelreTor Manager";
					System.Windows.Forms.DialogResult dialogResult;
					dialogResult = System.Windows.Forms.MessageBox.Show(
						parent,
						message,
						caption,
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Asterisk);
					UpdateInfo(message);
				}
			}
			else
			{
				UpdateInfo("No database file selected.");
			}
		}
		// Call by main ribbon menu(Save As)
		public void SaveDatabaseAs(System.Windows.Forms.IWin32Window parent)
		{
			// Does nothing while locked, and also (just below) when no database is open.
			if (_lockUpdate)
				return;
			string OldFileName = TelreTor.Services.ProjectService.Instance.DatabaseFileName;
			bool isNoDb = (OldFileName == string.Empty);
			if (isNoDb)
				return;

			string newFileName = string.Empty;
			// Prepare method to create new database
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			// Set initail directories
			saveFileDialog.Filter = "TelreTor 2010 Database File (*.mcdb2)|*.mcdb2";
			// The dialog starts in the open database's folder, or on the desktop when its full
			// name is empty.
			if (TelreTor.Services.TelreTorDatabase.Instance.DatabaseFullFileName != string.Empty)
			{
				string initialDir = System.IO.Path.GetDirectoryName(TelreTor.Services.TelreTorDatabase.Instance.DatabaseFullFileName);
				saveFileDialog.InitialDirectory = initialDir;
			}
			else
				saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

			if ((TelreTor.Services.TelreTorDatabase.Instance != null)
				&& (TelreTor.Services.TelreTorDatabase.Instance.DatabaseFullFileName != string.Empty))
			{
				// Proposes the current base name with the .mcdb2 extension, so a database named
				// quiz.mcdb is offered as quiz.mcdb2; .mcdb2 is the only type in this dialog's
				// filter.
				string FileName = System.IO.Path.GetFileNameWithoutExtension(TelreTor.Services.TelreTorDatabase.Instance.DatabaseFullFileName);
				saveFileDialog.FileName = FileName + ".mcdb2";
			}
			if (saveFileDialog.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
				newFileName = saveFileDialog.FileName;
			saveFileDialog.Dispose();
			saveFileDialog = null;
			// Cancel, or choosing the path already open, changes nothing. The comparison is an
			// exact, case-sensitive string match, so the same path with different letter case
			// counts as a new name.
			if ((newFileName != string.Empty)
				&& (OldFileName != newFileName))
			{
				SwitchToDesignMode();

				TelreTor.Services.ProjectService.Instance.SaveDatabaseFileAs(newFileName);
			}
		}

		/// <summary>
		/// Copies the database to the first free "Backup N of &lt;name&gt;" in the same folder. For
		/// example, if Backup 1 and 2 exist, Backup 3 is used. The database is disconnected during
		/// the copy and reconnected afterwards. Returns whether the copy was made.
		/// </summary>
		private bool BackupDb()
		{
			if (_lockUpdate)
				return false;
			// Set before the database disconnects and cleared only after it reconnects, whether or
			// not the copy worked. A call made while it is already set returns false at once.
			_lockUpdate = true;
			bool backupSucceeded = false;
			string BackupFileName = string.Empty;
			string OriginalFileName = TelreTor.Services.ProjectService.Instance.DatabaseFileName;
			string dir = System.IO.Path.GetDirectoryName(OriginalFileName);
			string fileName = System.IO.Path.GetFileName(OriginalFileName);
			int i = 1;
			bool isFindOut = false;
			while (isFindOut == false)
			{
				// The name is joined with a backslash, e.g. folder C:\Data and file quiz.mcdb2
				// give C:\Data\Backup 1 of quiz.mcdb2; i keeps rising until a name does not exist.
				string newFileName = string.Format(@"{0}\Backup {1} of {2}", dir, i, fileName);
				if (System.IO.File.Exists(newFileName) == false)
				{
					BackupFileName = newFileName;
					isFindOut = true;
				}
				i++;
			}
			// Disconnect DB first.
			TelreTor.Services.TelreTorDatabase.Instance.Disconnect();
			// Backup operation here.
			try
			{
				// Copy is called without overwrite, so a target file that already exists makes it
				// throw, and the catch reports it.
				System.IO.File.Copy(OriginalFileName, BackupFileName);
				backupSucceeded = true;
			}
			catch (System.Exception ex)
			{
				// A copy failure is reported; the database still reconnects and the
				// presentation change that follows does not go ahead.
				SysLib.ExceptionManager.Instance.Report("Detected error during backup process", ex, SysLib.ExceptionMode.Default, GetType(), System.Reflection.MethodBase.GetCurrentMethod());
			}
			// Reconnect DB after backup.
			TelreTor.Services.TelreTorDatabase.Instance.Connect(OriginalFileName);
			// Reached on both paths, after the reconnect, so the guarded commands work again
			// whatever the copy result was.
			_lockUpdate = false;
			return backupSucceeded;
		}	
		// Call by main ribbon menu(Properties->TelreTor Database File Name)
		public void ShowDatbaseProperties()
		{
			if (_lockUpdate)
				return;
			// Returns silently when no database file is open; otherwise ProjectService shows the
			// properties of that file.
			bool isNoDb = TelreTor.Services.ProjectService.Instance.DatabaseFileName == string.Empty;
			if (isNoDb)
				return;
			string fileName = TelreTor.Services.ProjectService.Instance.DatabaseFileName;
			TelreTor.Services.ProjectService.Instance.ShowFileProperties(fileName);
		}	
		// Call by main ribbon menu(Add PPT)
		public void AddPPT(System.Windows.Forms.IWin32Window parent)
		{
			// Returns while locked or when no database is open, since a presentation can only be
			// attached to an open database.
			if (_lockUpdate)
				return;
			bool isNoDb = TelreTor.Services.ProjectService.Instance.DatabaseFileName == string.Empty;
			if (isNoDb)
				return;
			string newPPTFileName = string.Empty;
			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
			dialog.Title = "Open PowerPoint Presentation.";
			dialog.Multiselect = false;
			dialog.Filter = "Presentation Files (*.ppt, *.pptx)|*.ppt;*.pptx";
			if (dialog.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
				newPPTFileName = dialog.FileName;
			// Any error from Dispose is swallowed; the chosen name was already read.
			if (dialog != null)
			{
				try
				{
					dialog.Dispose();
				}
				catch { }
			}
			dialog = null;
			// Attaching switches to design view first, then opens the presentation through RunPPT,
			// which does nothing if the file is missing or a backup holds the lock.
			if (newPPTFileName != string.Empty)
			{
				SwitchToDesignMode();
				TelreTor.Services.ProjectService.Instance.AddPresentation(newPPTFileName);
				UpdateInfo(string.Format("PowerPoint File {0} added to database.", newPPTFileName));
				RunPPT();
			}
			else
			{
				UpdateInfo("No PowerPoint File selected.");
			}
		}
		// Call by main ribbon menu(PPT Rebuild)
		public void ChangePPT(System.Windows.Forms.IWin32Window parent)
		{
			// Unlike AddPPT, this does not check for an open database itself; the condition below
			// needs an attached presentation instead.
			if (_lockUpdate)
				return;
			string newPPTFileName = string.Empty;
			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
			dialog.Multiselect = false;
			dialog.Title = "Change PowerPoint Presentation.";
			dialog.Filter = "PowerPoint Presentation Files (*.ppt, *.pptx)|*.ppt;*.pptx";
			if (dialog.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
				newPPTFileName = dialog.FileName;
			if (dialog != null)
			{
				try
				{
					dialog.Dispose();
				}
				catch { }
			}
			dialog = null;
			// Goes ahead only when a file was chosen, that file exists and a presentation is
			// already attached; every other case returns without a message.
			if (
				(newPPTFileName != string.Empty) 
				&& (TelreTor.Services.ProjectService.Instance.CurrentPresentation != null)
				&& (System.IO.File.Exists(newPPTFileName))
				)
			{
				// Check required
				string originalFileName = TelreTor.Services.ProjectService.Instance.CurrentPresentation.PPTFullFileName;
				// The warning lists the old and new paths, and No cancels. On Yes the database
				// must first be backed up, and if BackupDb returns false the current presentation
				// is kept.
				System.Windows.Forms.DialogResult dialogResult;
				dialogResult = System.Windows.Forms.MessageBox.Show(
					parent,
					"Please check your PowerPoint file name carefully." + System.Environment.NewLine +
					"If you choose the mismatched PowerPoint file, " + System.Environment.NewLine +
					"the current opened database file will lose the setting data and answer information." + System.Environment.NewLine + 
					"Do you want to change the PowerPoint file?." + System.Environment.NewLine +
					System.Environment.NewLine +
					"Original File" + System.Environment.NewLine +
					originalFileName + System.Environment.NewLine +
					"New File" + System.Environment.NewLine +
					newPPTFileName + System.Environment.NewLine, 
					"TelreTor Manager",
					System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Exclamation);
				if (dialogResult == System.Windows.Forms.DialogResult.No)
					return;
				UpdateInfo("Start Backup database");
				if (!BackupDb())
				{
					UpdateInfo("Backup database failed. PowerPoint Presentation not changed.");
					return;
				}
				UpdateInfo("Successfully Backup database");
				// Runs only after a successful backup; afterwards the new file is opened through
				// RunPPT.
				TelreTor.Services.ProjectService.Instance.ChangePresentation(newPPTFileName);
                UpdateInfo(string.Format("Successfully changed PowerPoint Presentation to {0}.", newPPTFileName));

                RunPPT();
			}
		}	
		// Call by main ribbon menu(Remove PPT)
		public void RemovePPT(System.Windows.Forms.IWin32Window parent)
		{
			if (_lockUpdate)
				return;
			// Switches to design view and removes the presentation without asking the user and
			// without a backup.
			SwitchToDesignMode();
			TelreTor.Services.ProjectService.Instance.RemovePresentation();
		}
		// Call by main ribbon menu(Open PPT)
		public void RunPPT()
		{
			if (_lockUpdate)
				return;
			// Silently does nothing when no database is open, no presentation is attached, its
			// path is empty or the file is missing; only an existing file is opened and reported.
			bool isNoDb = TelreTor.Services.ProjectService.Instance.DatabaseFileName == string.Empty;
			if (isNoDb)
				return;
			if (TelreTor.Services.ProjectService.Instance.CurrentPresentation != null)
			{
				string pptFileName = TelreTor.Services.ProjectService.Instance.CurrentPresentation.PPTFullFileName;
				if ((pptFileName != string.Empty)
					&& (System.IO.File.Exists(pptFileName))
					)
				{
					UpdateInfo(string.Format("Open PowerPoint file : {0}", pptFileName));
					TelreTor.Services.ShellHelper.RunPPT(pptFileName);
				}
			}
		}
		// Call by main ribbon menu(Properties->PPT File Name)
		public void ShowPPTProperties()
		{
			if (_lockUpdate)
				return;
			bool isNoDb = TelreTor.Services.ProjectService.Instance.DatabaseFileName == string.Empty;
			if (isNoDb)
				return;
			// Acts only when a presentation is attached; the stored path is passed on without
			// checking that the file exists.
			if (TelreTor.Services.ProjectService.Instance.CurrentPresentation != null)
			{
				string pptFileName = TelreTor.Services.ProjectService.Instance.CurrentPresentation.PPTFullFileName;
				TelreTor.Services.ProjectService.Instance.ShowFileProperties(pptFileName);
			}
		}
		// Export to MS Excel
		private bool Export(string fileName)
		{
			// Returns true once ExcelExporter has been told to write the file. An empty name, or a
			// file that still exists after the delete attempt, leads to the warning box and false.
			bool canWriteFile = false;
			string outputFile = fileName;
			// Check file name
			if (outputFile != string.Empty)
			{
				// Kill file if exist, ignore error
				if (System.IO.File.Exists(outputFile) == true)
				{
					try
					{
						System.IO.File.Delete(outputFile);
					}
					catch
					{
						// This value is overwritten by the re-check below; what decides is whether
						// the file still exists after the delete attempt.
						canWriteFile = false;
					}
				}

				// re-check file status
				canWriteFile = (System.IO.File.Exists(outputFile) == false);
			}

			// Can write the file, do it
			if (canWriteFile == true)
			{
				TelreTor.Services.ExcelExporter excel = new TelreTor.Services.ExcelExporter();
				excel.Export(outputFile);
				return true;
			}
			else
			{
				// Cannot write the file, notify the user 
				string message = "Cannot overwrite file because file is in used.";
				System.Windows.Forms.MessageBox.Show(message,
					"TelreTor Manager",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Asterisk);
				return false;
			}
		}
		// Call by main ribbon menu(Export)
		public void Export(System.Windows.Forms.IWin32Window parent)
		{
			// Needs an attached presentation; otherwise returns without showing a dialog.
			if (TelreTor.Services.ProjectService.Instance.CurrentPresentation == null)
			{
				return;
			}
			// Open native saveas dialog.
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.Title = "Export to Excel";
			saveFileDialog.Filter = "Excel Files (*.xls)|*.xls";
			// Starts in the database folder or on the desktop, and proposes the database base name
			// with .xls, e.g. quiz.mcdb2 becomes quiz.xls.
			if (TelreTor.Services.TelreTorDatabase.Instance.DatabaseFullFileName != string.Empty)
			{
				string initialDir = System.IO.Path.GetDirectoryName(TelreTor.Services.TelreTorDatabase.Instance.DatabaseFullFileName);
				saveFileDialog.InitialDirectory = initialDir;
			}
			else
				saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

			if ((TelreTor.Services.TelreTorDatabase.Instance != null)
				&& (TelreTor.Services.TelreTorDatabase.Instance.DatabaseFullFileName != string.Empty))
			{
				string FileName = System.IO.Path.GetFileNameWithoutExtension(TelreTor.Services.TelreTorDatabase.Instance.DatabaseFullFileName);
				saveFileDialog.FileName = FileName + ".xls";
			}
			if (saveFileDialog.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
			{
				string filePath = saveFileDialog.FileName;
				if (filePath != string.Empty)
				{
                    // On success a box shows the path; on failure the helper has already shown its
                    // own warning, so nothing more is shown here.
                    bool result = Export(filePath);

					if (result == true)
					{
						string message = "Export to Excel file successfully.";
						message += System.Environment.NewLine;
						message += "Location : " + filePath;
						string caption = "TelreTor Manager";
						System.Windows.Forms.MessageBox.Show(parent, message, caption);
					}
				}
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Lets callers see the backup lock, during which most commands are ignored.
		/// </summary>
		public bool IsLock { get { return _lockUpdate; } }
		public DesignerView View { get { return _currentView; } }
		#endregion
		#region Events
		/// <summary>
		/// Raised after each actual change of view made by SwitchToDesignMode or
		/// SwitchToReviewMode.
		/// </summary>
		public event System.EventHandler ViewChanged;
		#endregion
	}
}
