/*
 * Builds the filter strings that Windows Forms file dialogs take, and shows open and save dialogs
 * that use them. A FileType turns a description and one or more semicolon-separated extensions
 * into a "Description (patterns)|patterns" pair. A ListFileType joins the pairs of its members
 * with '|', and a GroupFileType puts one extra entry in front that matches every member's
 * extensions at once. The | operators combine these into new list or group objects without
 * changing their operands. The nested classes hold shared ready-made instances, and the static
 * OpenFile, OpenFiles and SaveFile methods read a DialogOptions object, set the filter and return
 * the chosen path or paths.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SysLib.IO
{
	/// <summary>
	/// Only a container for the nested types and the static helpers; it holds no state of its own.
	/// </summary>
	public sealed class FileTypes
	{
		#region FileType

		/// <summary>
		/// One dialog filter entry. Its constructors are protected, so instances come from Create
		/// or from the list and group subclasses.
		/// </summary>
		public class FileType
		{
			/// <summary>
			/// Both fields start empty rather than null; only Create or the two-argument
			/// constructor can set them to null, and GetFilter then returns an empty filter.
			/// </summary>
			private string _description = string.Empty;
			private string _extenstion = string.Empty;

			protected FileType()
				: base()
			{
			}
			
			protected FileType(string description, string extenstion)
				: this()
			{
				this._description = description;
				this._extenstion = extenstion;
			}

			/// <summary>
			/// Returns one filter pair, with one pattern per extension. A single extension such as
			/// "sql" gives "Sql Files (*.sql)|*.sql". The list and group subclasses override this
			/// to join several entries.
			/// </summary>
			protected virtual string GetFilter()
			{
				string filter = string.Empty;

				// A missing description or extension yields an empty string instead of an
				// exception, so a list holding such an entry gets an empty segment between its
				// separators.
				if (Description == null || Extenstion == null)
				{
					return filter;
				}

				string delimiter = ";";
				if (Extenstion.Contains(delimiter))
				{
					// RemoveEmptyEntries drops blanks from doubled or trailing separators, so
					// "a;;b;" yields only "a" and "b".
					string[] extenstions = Extenstion.Split(new string[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);
					if (extenstions != null)
					{
						string extenstion;
						int i = 0, len = extenstions.Length;
						string strextenstions = string.Empty;
						for (; i < len; i++)
						{
							extenstion = extenstions[i];
							strextenstions += string.Format("*.{0}", extenstion);
							// The separator goes only between patterns, never after the last one.
							if (i < len - 1)
							{
								
								strextenstions += ";";
							}
						}

						filter = string.Format("{0} ({1})|{1}", Description, strextenstions);
					}
				}
				else
				{
					filter = string.Format("{0} (*.{1})|*.{1}", Description, Extenstion);
				}

				return filter;
			}

			public string Description
			{
				get { return this._description; }
				// Only subclasses can change the description after creation; GroupFileType
				// re-exposes this setter publicly.
				protected set { this._description = value; }
			}

			/// <summary>
			/// protected internal lets GroupFileType read its members' extensions and lets other
			/// code in the same assembly change them.
			/// </summary>
			protected internal string Extenstion
			{
				get { return this._extenstion; }
				set { this._extenstion = value; }
			}

			public string Filter
			{
				// Computed on every read, so later changes to the extension, or to a list's or
				// group's FileTypes, show up in the next read.
				get { return this.GetFilter(); }
			}

			public static FileType Create(string description, string extenstion)
			{
				FileType fileType = new FileType();

				fileType.Description = description;
				fileType.Extenstion = extenstion;

				return fileType;
			}

			/// <summary>
			/// Combining two single entries gives a new two-item list in operand order: Text.Sql |
			/// Text.Txt has the filter "Sql Files (*.sql)|*.sql|Text Files (*.txt)|*.txt".
			/// </summary>
			public static ListFileType operator |(FileType lhl, FileType rhl)
			{
				ListFileType fileType = ListFileType.Create(lhl, rhl);

				return fileType;
			}
		}

		#endregion

		#region ListType

		/// <summary>
		/// An ordered set of entries, each shown as a separate choice in the dialog. It keeps no
		/// extension of its own, so its Extenstion stays empty.
		/// </summary>
		public sealed class ListFileType : FileType
		{
			private System.Collections.Generic.List<FileType> _fileTypes = new System.Collections.Generic.List<FileType>();

			private ListFileType()
				: base()
			{
			}

			private ListFileType(params FileType[] fileTypes)
				: this()
			{
				// A null params array, as in Create((FileType[])null), leaves the list empty, and
				// an empty list's filter is the empty string.
				if (fileTypes != null)
				{
					this._fileTypes.AddRange(fileTypes);
				}
			}

			/// <summary>
			/// Concatenates each member's Filter with '|' between members, so member order is
			/// dialog order. Members can themselves be lists or groups, because Filter calls their
			/// override.
			/// </summary>
			protected override string GetFilter()
			{
				string filter = string.Empty;
				int i = 0, len = this._fileTypes.Count;

				foreach (FileType fileType in this._fileTypes)
				{
					filter += fileType.Filter;

					// i counts the members so that no separator follows the last one.
					if (i < len - 1)
					{
						filter += "|";
					}

					i++;
				}

				return filter;
			}

			/// <summary>
			/// Inside this class Description reads as empty. Outside it this private member is not
			/// visible, so callers see the base property.
			/// </summary>
			private new string Description
			{
				get { return string.Empty; }
			}

			/// <summary>
			/// Returns the internal list itself, so adding to or removing from it changes this
			/// object's filter.
			/// </summary>
			public System.Collections.Generic.List<FileType> FileTypes
			{
				get { return this._fileTypes; }
			}

			public static ListFileType Create(params FileType[] fileTypes)
			{
				ListFileType fileType = new ListFileType(fileTypes);

				return fileType;
			}

			/// <summary>
			/// Copies the members into a new list, so the left operand is left unchanged and stays
			/// usable, for example when it is a shared static field.
			/// </summary>
			public static ListFileType operator |(ListFileType lhl, FileType rhl)
			{
				System.Collections.Generic.List<FileType> fileTypes = new System.Collections.Generic.List<FileType>();
				fileTypes.AddRange(lhl.FileTypes.ToArray());
				fileTypes.Add(rhl);

				ListFileType fileType = ListFileType.Create(fileTypes.ToArray());

				return fileType;
			}

			/// <summary>
			/// Both lists are flattened into one, with the left operand's members first.
			/// </summary>
			public static ListFileType operator |(ListFileType lhl, ListFileType rhl)
			{
				System.Collections.Generic.List<FileType> fileTypes = new System.Collections.Generic.List<FileType>();
				fileTypes.AddRange(lhl.FileTypes.ToArray());
				fileTypes.AddRange(rhl.FileTypes.ToArray());

				ListFileType fileType = ListFileType.Create(fileTypes.ToArray());

				return fileType;
			}
		}

		#endregion

		#region GroupType

		/// <summary>
		/// An entry whose first choice matches the extensions of all its members together, followed
		/// by each member as its own choice.
		/// </summary>
		public sealed class GroupFileType : FileType
		{
			private System.Collections.Generic.List<FileType> _fileTypes = new System.Collections.Generic.List<FileType>();

			private GroupFileType()
				: base()
			{
			}

			private GroupFileType(string description, params FileType[] fileTypes)
				: this()
			{
				// Goes through the public Description declared below, which writes the base
				// property.
				this.Description = description;

				if (fileTypes != null)
				{
					this._fileTypes.AddRange(fileTypes);
				}
			}

			/// <summary>
			/// Builds "description|all patterns|member filters". For Create("Pictures", Png, Jpg)
			/// this gives "Pictures|*.png;*.jpg;*.jpeg|PNG Portable Network Graphic Files
			/// (*.png)|*.png|Jpeg Files (*.jpg;*.jpeg)|*.jpg;*.jpeg". The leading entry shows the
			/// description alone, with no pattern list in parentheses. With no members the result
			/// is "Pictures||".
			/// </summary>
			protected override string GetFilter()
			{
				string filter = string.Empty;
				string delimiter = this.Description;
				string groups = string.Empty;
				int i = 0, len = this._fileTypes.Count;

				foreach (FileType fileType in this._fileTypes)
				{
					filter += fileType.Filter;
					// Replace expands a multi-extension member, so "jpg;jpeg" becomes
					// "*.jpg;*.jpeg". A null extension contributes "*.".
					groups += string.Format("*.{0}", (fileType.Extenstion ?? string.Empty).Replace(";", ";*."));

					if (i < len - 1)
					{
						groups += ";";
						filter += "|";
					}

					i++;
				}

				return string.Concat(delimiter, "|", groups, "|", filter);
			}

			/// <summary>
			/// The public setter lets callers rename a group after creation.
			/// </summary>
			public new string Description
			{
				get { return base.Description; }
				set { base.Description = value; }
			}

			public System.Collections.Generic.List<FileType> FileTypes
			{
				get { return this._fileTypes; }
			}

			public static GroupFileType Create(string description, params FileType[] fileTypes)
			{
				GroupFileType fileType = new GroupFileType(description, fileTypes);

				return fileType;
			}

			/// <summary>
			/// Every group operator labels its result "All Files", so the left group's own
			/// description is not carried over. Members are copied into a new group and both
			/// operands stay unchanged.
			/// </summary>
			public static GroupFileType operator |(GroupFileType lhl, FileType rhl)
			{
				System.Collections.Generic.List<FileType> fileTypes = new System.Collections.Generic.List<FileType>();
				fileTypes.AddRange(lhl.FileTypes.ToArray());
				fileTypes.Add(rhl);

				GroupFileType fileType = GroupFileType.Create("All Files", fileTypes.ToArray());

				return fileType;
			}

			/// <summary>
			/// A list on the right is flattened: its members join the group, not the list object
			/// itself.
			/// </summary>
			public static GroupFileType operator |(GroupFileType lhl, ListFileType rhl)
			{
				System.Collections.Generic.List<FileType> fileTypes = new System.Collections.Generic.List<FileType>();
				fileTypes.AddRange(lhl.FileTypes.ToArray());
				fileTypes.AddRange(rhl.FileTypes.ToArray());

				GroupFileType fileType = GroupFileType.Create("All Files", fileTypes.ToArray());

				return fileType;
			}

			public static GroupFileType operator |(GroupFileType lhl, GroupFileType rhl)
			{
				System.Collections.Generic.List<FileType> fileTypes = new System.Collections.Generic.List<FileType>();
				fileTypes.AddRange(lhl.FileTypes.ToArray());
				fileTypes.AddRange(rhl.FileTypes.ToArray());

				GroupFileType fileType = GroupFileType.Create("All Files", fileTypes.ToArray());

				return fileType;
			}
		}

		#endregion

		#region Generals

		public class General
		{
			/// <summary>
			/// "*" as the extension gives "All Files (*.*)|*.*". The dialog methods fall back to
			/// this entry when they are given a null filter object.
			/// </summary>
			public static readonly FileTypes.FileType All = FileTypes.FileType.Create("All Files", "*");
			public static readonly FileTypes.FileType Bak = FileTypes.FileType.Create("Backup Files", "bak");
		}

		#endregion

		#region Text

		public class Text
		{
			public static readonly FileType Sql = FileType.Create("Sql Files", "sql");
			public static readonly FileType Txt = FileType.Create("Text Files", "txt");
			public static readonly FileType Cs = FileType.Create("C# Files", "cs");
			public static readonly FileType Log = FileType.Create("Log Files", "log");
			/// <summary>
			/// Gives "Configuration Files (*.config;*.conf;*.cfg)|*.config;*.conf;*.cfg".
			/// </summary>
			public static readonly FileType Config = FileType.Create("Configuration Files", "config;conf;cfg");
			public static readonly FileType Xml = FileType.Create("Xml Files", "Xml");
		}

		#endregion

		#region Image

		public class Image
		{
			public static readonly FileType Jpg = FileType.Create("Jpeg Files", "jpg;jpeg");
			public static readonly FileType Gif = FileType.Create("GIF CompuServ Files", "gif");
			public static readonly FileType Png = FileType.Create("PNG Portable Network Graphic Files", "png");
			public static readonly FileType Ico = FileType.Create("ICO Window Icon Files", "ico");
			public static readonly FileType Bmp = FileType.Create("BMP Window Bitmap Files", "bmp");
			public static readonly FileType Wmf = FileType.Create("WMF Window Meta Files", "wmf");
			public static readonly FileType Emf = FileType.Create("EMF Window Enhance Meta Files", "emf");
			/// <summary>
			/// Static initializers run in textual order, so All must stay below the entries it
			/// lists. Moved above them, it would capture nulls, and reading its Filter would throw.
			/// </summary>
			public static readonly GroupFileType All = GroupFileType.Create("All Images", Bmp, Emf, Gif, Ico, Jpg, Png, Wmf);
		}

		#endregion

		#region Video

		public class Video
		{
			public static readonly FileType Avi = FileType.Create("Avi Files", "avi");
			public static readonly FileType Mkv = FileType.Create("Mkv Files", "mkv");
			public static readonly FileType Ogg = FileType.Create("Ogg Files", "ogg");
			public static readonly FileType Wmv = FileType.Create("Wmv Files", "wmv");
			public static readonly FileType Mov = FileType.Create("Mov Files", "mov");
			public static readonly FileType Rm = FileType.Create("Real Media Files", "rm");
			public static readonly FileType DAT = FileType.Create("DAT Files", "dat");
			/// <summary>
			/// The argument order here is the order of the individual choices in the dialog.
			/// </summary>
			public static readonly GroupFileType All = GroupFileType.Create("All Videos", Avi, DAT, Mkv, Mov, Ogg, Rm, Wmv);
		}

		#endregion

		#region Database

		public class Database
		{
			public static readonly FileType UDL = FileType.Create("UDL Universal Data Link Files", "udl");
			public static readonly FileType MDF = FileType.Create("Sql Server Data Files", "mdf");
			public static readonly FileType LDF = FileType.Create("Sql Server Log Files", "ldf");
			public static readonly FileType Mdb = FileType.Create("MS Access Files", "mdb");
		}

		#endregion

		#region Document

		public class Document
		{
			public static readonly FileType Doc = FileType.Create("MS Word document Files", "doc;docx");
			public static readonly FileType Xls = FileType.Create("MS Excel workbook Files", "xls;xlsx");
			public static readonly FileType Ppt = FileType.Create("MS PowerPoint presentation Files", "ppt;pptx");
		}

		#endregion

		// prevent direct instantiation
		private FileTypes()
		{
		}

		/// <summary>
		/// These three Create overloads forward to the nested factories unchanged.
		/// </summary>
		public static FileType Create(string description, string extenstion)
		{
			return FileType.Create(description, extenstion);
		}

		public static ListFileType Create(params FileType[] fileTypes)
		{
			return ListFileType.Create(fileTypes);
		}

		public static GroupFileType Create(string description, params FileType[] fileTypes)
		{
			return GroupFileType.Create(description, fileTypes);
		}

		/// <summary>
		/// Builds a temporary list and returns only its string. FilterBy(Text.Sql, Text.Log) gives
		/// "Sql Files (*.sql)|*.sql|Log Files (*.log)|*.log".
		/// </summary>
		public static string FilterBy(params FileType[] fileTypes)
		{
			ListFileType fileType = ListFileType.Create(fileTypes);
			return fileType.Filter;
		}

		/// <summary>
		/// Same as above, but with a combined first entry named by description, as
		/// GroupFileType.GetFilter builds it.
		/// </summary>
		public static string FilterBy(string description, params FileType[] fileTypes)
		{
			GroupFileType fileType = GroupFileType.Create(description, fileTypes);
			return fileType.Filter;
		}

		#region OpenFile

		/// <summary>
		/// the method must be called on an STA thread
		/// </summary>
		public static string OpenFile(DialogOptions options, GroupFileType fileType)
		{
			OpenFileDialog open = new OpenFileDialog();
			IWin32Window owner = null;
			string filename = string.Empty;
			// options may be null. Each option is applied only when it is set and non-empty;
			// otherwise the dialog keeps its own default.
			if (options != null)
			{
				if (options.Title != null && options.Title != string.Empty)
				{
					open.Title = options.Title;
				}

				if (options.InitialDirectory != null && options.InitialDirectory != string.Empty)
				{
					open.InitialDirectory = options.InitialDirectory;
				}

				if (options.DefaultExt != null && options.DefaultExt != string.Empty)
				{
					open.DefaultExt = options.DefaultExt;
				}

				if (options.Owner != null)
				{
					owner = options.Owner;
				}
			}

			open.Multiselect = false;
			// A null filter object falls back to General.All, "All Files (*.*)|*.*".
			open.Filter = fileType == null ? FileTypes.General.All.Filter : fileType.Filter;
			// With an owner, the dialog is modal to that window.
			if (owner != null)
			{
				if (DialogResult.OK == open.ShowDialog(owner))
				{
					// filename stays empty when the user cancels, so callers test for an empty
					// string.
					filename = open.FileName;
				}
			}
			else
			{
				if (DialogResult.OK == open.ShowDialog())
				{
					filename = open.FileName;
				}
			}

			// Exceptions thrown by Dispose are ignored, so the chosen name is still returned.
			try
			{
				if (open != null)
				{
					open.Dispose();
				}
			}
			catch
			{
			}
			finally
			{
				open = null;
			}

			return filename;
		}

		/// <summary>
		/// Same steps as the group overload; only the filter source differs.
		/// </summary>
		public static string OpenFile(DialogOptions options, ListFileType fileType)
		{
			OpenFileDialog open = new OpenFileDialog();
			IWin32Window owner = null;
			string filename = string.Empty;
			if (options != null)
			{
				if (options.Title != null && options.Title != string.Empty)
				{
					open.Title = options.Title;
				}

				if (options.InitialDirectory != null && options.InitialDirectory != string.Empty)
				{
					open.InitialDirectory = options.InitialDirectory;
				}

				if (options.DefaultExt != null && options.DefaultExt != string.Empty)
				{
					open.DefaultExt = options.DefaultExt;
				}

				if (options.Owner != null)
				{
					owner = options.Owner;
				}
			}

			open.Multiselect = false;
			open.Filter = fileType == null ? FileTypes.General.All.Filter : fileType.Filter;
			if (owner != null)
			{
				if (DialogResult.OK == open.ShowDialog(owner))
				{
					filename = open.FileName;
				}
			}
			else
			{
				if (DialogResult.OK == open.ShowDialog())
				{
					filename = open.FileName;
				}
			}

			try
			{
				if (open != null)
				{
					open.Dispose();
				}
			}
			catch
			{
			}
			finally
			{
				open = null;
			}

			return filename;
		}

		public static string OpenFile(DialogOptions options, params FileType[] fileTypes)
		{
			// ListFileType.Create never returns null, so the All Files fallback is not reached
			// here. With no file types the dialog gets an empty filter.
			return OpenFile(options, ListFileType.Create(fileTypes));
		}

		#endregion

		#region OpenFiles

		/// <summary>
		/// the method must be called on an STA thread
		/// </summary>
		public static string[] OpenFiles(DialogOptions options, GroupFileType fileType)
		{
			// Stays null, not an empty array, when the user cancels.
			string[] filenames = null;

			OpenFileDialog open = new OpenFileDialog();
			IWin32Window owner = null;
			if (options != null)
			{
				if (options.Title != null && options.Title != string.Empty)
				{
					open.Title = options.Title;
				}

				if (options.InitialDirectory != null && options.InitialDirectory != string.Empty)
				{
					open.InitialDirectory = options.InitialDirectory;
				}

				if (options.DefaultExt != null && options.DefaultExt != string.Empty)
				{
					open.DefaultExt = options.DefaultExt;
				}

				if (options.Owner != null)
				{
					owner = options.Owner;
				}
			}

			// With Multiselect on, FileNames holds every chosen path.
			open.Multiselect = true;
			open.Filter = fileType == null ? FileTypes.General.All.Filter : fileType.Filter;
			if (owner != null)
			{
				if (DialogResult.OK == open.ShowDialog(owner))
				{
					filenames = open.FileNames;
				}
			}
			else
			{
				if (DialogResult.OK == open.ShowDialog())
				{
					filenames = open.FileNames;
				}
			}

			try
			{
				if (open != null)
				{
					open.Dispose();
				}
			}
			catch
			{
			}
			finally
			{
				open = null;
			}

			return filenames;
		}

		public static string[] OpenFiles(DialogOptions options, ListFileType fileType)
		{
			string[] filenames = null;

			OpenFileDialog open = new OpenFileDialog();
			IWin32Window owner = null;
			if (options != null)
			{
				if (options.Title != null && options.Title != string.Empty)
				{
					open.Title = options.Title;
				}

				if (options.InitialDirectory != null && options.InitialDirectory != string.Empty)
				{
					open.InitialDirectory = options.InitialDirectory;
				}

				if (options.DefaultExt != null && options.DefaultExt != string.Empty)
				{
					open.DefaultExt = options.DefaultExt;
				}

				if (options.Owner != null)
				{
					owner = options.Owner;
				}
			}

			open.Multiselect = true;
			open.Filter = fileType == null ? FileTypes.General.All.Filter : fileType.Filter;
			if (owner != null)
			{
				if (DialogResult.OK == open.ShowDialog(owner))
				{
					filenames = open.FileNames;
				}
			}
			else
			{
				if (DialogResult.OK == open.ShowDialog())
				{
					filenames = open.FileNames;
				}
			}

			try
			{
				if (open != null)
				{
					open.Dispose();
				}
			}
			catch
			{
			}
			finally
			{
				open = null;
			}

			return filenames;
		}

		/// <summary>
		/// As with OpenFile, with no file types the dialog gets an empty filter, not the All Files
		/// one.
		/// </summary>
		public static string[] OpenFiles(DialogOptions options, params FileType[] fileTypes)
		{
			return OpenFiles(options, ListFileType.Create(fileTypes));
		}

		#endregion

		#region SaveFile

		/// <summary>
		/// Uses the same option handling and cleanup as OpenFile and returns an empty string on
		/// cancel. It also shows a Windows Forms common dialog, so it needs an STA thread like the
		/// open methods.
		/// </summary>
		public static string SaveFile(DialogOptions options, GroupFileType fileType)
		{
			string filename = string.Empty;

			SaveFileDialog save = new SaveFileDialog();
			IWin32Window owner = null;
			if (options != null)
			{
				if (options.Title != null && options.Title != string.Empty)
				{
					save.Title = options.Title;
				}

				if (options.InitialDirectory != null && options.InitialDirectory != string.Empty)
				{
					save.InitialDirectory = options.InitialDirectory;
				}

				if (options.DefaultExt != null && options.DefaultExt != string.Empty)
				{
					save.DefaultExt = options.DefaultExt;
				}

				if (options.Owner != null)
				{
					owner = options.Owner;
				}
			}

			// A null filter object again falls back to General.All.
			save.Filter = fileType == null ? FileTypes.General.All.Filter : fileType.Filter;
			if (owner != null)
			{
				if (DialogResult.OK == save.ShowDialog(owner))
				{
					filename = save.FileName;
				}
			}
			else
			{
				if (DialogResult.OK == save.ShowDialog())
				{
					filename = save.FileName;
				}
			}

			try
			{
				if (save != null)
				{
					save.Dispose();
				}
			}
			catch
			{
			}
			finally
			{
				save = null;
			}

			return filename;
		}

		public static string SaveFile(DialogOptions options, ListFileType fileType)
		{
			string filename = string.Empty;

			SaveFileDialog save = new SaveFileDialog();
			IWin32Window owner = null;
			if (options != null)
			{
				if (options.Title != null && options.Title != string.Empty)
				{
					save.Title = options.Title;
				}

				if (options.InitialDirectory != null && options.InitialDirectory != string.Empty)
				{
					save.InitialDirectory = options.InitialDirectory;
				}

				if (options.DefaultExt != null && options.DefaultExt != string.Empty)
				{
					save.DefaultExt = options.DefaultExt;
				}

				if (options.Owner != null)
				{
					owner = options.Owner;
				}
			}

			save.Filter = fileType == null ? FileTypes.General.All.Filter : fileType.Filter;
			if (owner != null)
			{
				if (DialogResult.OK == save.ShowDialog(owner))
				{
					filename = save.FileName;
				}
			}
			else
			{
				if (DialogResult.OK == save.ShowDialog())
				{
					filename = save.FileName;
				}
			}

			try
			{
				if (save != null)
				{
					save.Dispose();
				}
			}
			catch
			{
			}
			finally
			{
				save = null;
			}

			return filename;
		}

		/// <summary>
		/// The list built here is never null, so no file types means an empty filter.
		/// </summary>
		public static string SaveFile(DialogOptions options, params FileType[] fileTypes)
		{
			return SaveFile(options, ListFileType.Create(fileTypes));
		}

		#endregion
	}
}
