/*
 * A dialog window that forwards its photo-count, JPEG-only, debug and user settings to
 * FolderViewModel, BrowserViewModel and the fbc control. The constructors work out a hidden
 * per-user XML file. Window_Loaded reads that file into the shared NotAccessDirectory list, and
 * Window_Closing writes the list back. Window_ContentRendered then starts fbc's data load once the
 * window has drawn.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace FolderBrowser
{
    /// <summary>
    /// Interaction logic for FolderBrowserDialog.xaml
    /// </summary>
    public partial class FolderBrowserDialog : System.Windows.Window
    {
        /// <summary>
        /// Static, so every dialog instance shares one list. It is filled in Window_Loaded and
        /// serialized in Window_Closing.
        /// </summary>
        public static List<string> NotAccessDirectory;
        /// <summary>
        /// When this is false at close time, Window_Closing clears FotoSelezionate.
        /// </summary>
        public bool SelectOk { get; set; }

		 string FilePathNotAccessDirectory = "";

		 /// <summary>
		 /// Missing folders are created hidden. The file name is "_" plus the user's display name,
		 /// e.g. "_Guest.xml". Any exception, such as a null User, falls back to "nad.xml" in the
		 /// same folder.
		 /// </summary>
		 public FolderBrowserDialog(System.DirectoryServices.AccountManagement.UserPrincipal User, string pathNotAccessDirectory)
        {
            InitializeComponent();
			this.User = User;
			DEBUG = false;
			OnlyJpeg = false;

			try
			{
				if (!Directory.Exists(pathNotAccessDirectory))
				{
					Directory.CreateDirectory(pathNotAccessDirectory).Attributes = FileAttributes.Directory | FileAttributes.Hidden;
				}
				FilePathNotAccessDirectory =  Path.Combine(pathNotAccessDirectory, "_" + this.User.DisplayName + ".xml" );
			}
			catch
			{
				FilePathNotAccessDirectory = Path.Combine(pathNotAccessDirectory, "nad.xml");
			}
        }

		/// <summary>
		/// If UserPrincipal.Current throws, User keeps its earlier value. A null User then makes
		/// DisplayName throw, which selects nad.xml.
		/// </summary>
		public FolderBrowserDialog(string pathNotAccessDirectory)
		{
			InitializeComponent();

			try
			{
				this.User = System.DirectoryServices.AccountManagement.UserPrincipal.Current;
			}
			catch
			{ }
			DEBUG = false;

			try
			{
				if (!Directory.Exists(pathNotAccessDirectory))
				{
					Directory.CreateDirectory(pathNotAccessDirectory).Attributes = FileAttributes.Directory | FileAttributes.Hidden;
				}
				FilePathNotAccessDirectory = Path.Combine(pathNotAccessDirectory, "_" + User.DisplayName + ".xml");
			}
			catch
			{
				FilePathNotAccessDirectory = Path.Combine(pathNotAccessDirectory, "nad.xml");
			}
		}

		/// <summary>
		/// The setter always hides brdInfoTipoFoto first, so the border ends up visible only when
		/// the value is true.
		/// </summary>
		public bool OnlyJpeg
		{
			get
			{
				return FolderViewModel.OnlyJpeg;
			}
			set
			{
				fbc.brdInfoTipoFoto.Visibility = Visibility.Hidden;
				FolderViewModel.OnlyJpeg = value;
				if (FolderViewModel.OnlyJpeg == true)
				{
					fbc.brdInfoTipoFoto.Visibility = Visibility.Visible; 
				}
			}
		}

		public int NumFotoCount { 
			get
			{
				return FolderViewModel.NumFotoCount;
			}
			set
			{
				FolderViewModel.NumFotoCount = value;
			}
		}
		public int NumFotoMinCount
		{
			get
			{
				return FolderViewModel.NumFotoMinCount;
			}
			set
			{
				FolderViewModel.NumFotoMinCount = value;
			}
		}
		public int NumFotoMultiple
		{
			get
			{
				return FolderViewModel.NumFotoMultiple;
			}
			set
			{
				FolderViewModel.NumFotoMultiple = value;
			}
		}

		public int NumFotoGiaInserite
		{
			get
			{
				return FolderViewModel.NumFotoGiaInserite;
			}
			set
			{
				FolderViewModel.NumFotoGiaInserite = value;
			}
		}

		public bool LockNumFotoCount
		{
			get
			{
				return FolderViewModel.LockNumFotoCount;
			}
			set
			{
				FolderViewModel.LockNumFotoCount = value;
			}
		}

		public bool DEBUG
		{
			get
			{
				return FolderViewModel.DEBUG;
			}
			set
			{
				FolderViewModel.DEBUG = value;
			}	
		}

		public System.Collections.ObjectModel.ObservableCollection<PhotoBrowser> FotoSelezionate
		{
			get
			{
				return fbc.FotoSelezionate;
			}
			set
			{
				fbc.FotoSelezionate = value; 
			}
		}

		/// <summary>
		/// StreamWriter overwrites any existing file. The list is saved whether or not the
		/// selection was confirmed.
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
			if (FilePathNotAccessDirectory == null)
				return;

			XmlSerializer xs; 
			xs = new XmlSerializer(typeof(List<string>));
			using (StreamWriter sr = new StreamWriter(FilePathNotAccessDirectory))
			{
				xs.Serialize(sr, NotAccessDirectory);
				sr.Close();
				sr.Dispose();
			}

			if(!SelectOk)
			{
				if (FotoSelezionate != null)
				{
					FotoSelezionate.Clear();
				}
			}
        }

		/// <summary>
		/// Stored in BrowserViewModel.User. The private setter is used only by the constructors.
		/// </summary>
		public UserPrincipal User
		{
			get
			{
				return BrowserViewModel.User;
			}
			private set
			{
				BrowserViewModel.User = value;
			}
		}

		/// <summary>
		/// fbc's data load is deferred until the window content has rendered.
		/// </summary>
		private void Window_ContentRendered(object sender, EventArgs e)
		{
			fbc.LoadDati();
		}

		/// <summary>
		/// If the file is missing, the list starts empty, so Window_Closing always has a list to
		/// serialize.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			if (File.Exists(FilePathNotAccessDirectory))
			{
				XmlSerializer xs;
				xs = new XmlSerializer(typeof(List<string>));
				using (StreamReader sr = new StreamReader(FilePathNotAccessDirectory))
				{
					NotAccessDirectory = (List<string>)xs.Deserialize(sr);
					sr.Close();
					sr.Dispose();
				}
			}
			else
				NotAccessDirectory = new List<string>();
		}
	}
}
