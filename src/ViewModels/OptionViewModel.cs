/*
 * Backs an options window for a media-sharing app. It edits a working OptionItem holding general
 * settings, shared library folders and per-renderer sharing flags, and writes that item back when
 * the window closes. StartShareFolderItems builds a drive tree, then starts a background thread
 * that reads the Windows Music, Pictures, Videos and Recorded TV libraries and marshals each
 * folder onto the UI thread into modifyOptionItem. ListFoldersLibrary redraws a four-root tree
 * from those lists, and every add, remove or clear command edits the lists and redraws it.
 * Renderer sharing flags come from the registry, a helper program's INI file or an XML list, and
 * ConnectStatus derives the Connect All and Disconnect All button states from them.
 * OnSaveOptionStart stops the loader and queues OnSaveOption, which saves only when
 * OptionStateChanged is set and then closes the view on its dispatcher.
 */
namespace Evravel.ViewModels {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.IO;
	using System.Management;
	using System.Net;
	using System.Net.NetworkInformation;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Forms.Design;
	using System.Windows.Input;
	using System.Xml;
	using Evravel.Common;
	using Evravel.Models;
	using Evravel.ViewUtils;
	using Evravel.Views;
	using DMCStack.Common;
	using DMCStack.MediaRenderer;
	using DMCStack.Utils;
	using Microsoft.VisualBasic;
	using Microsoft.Win32;
	using Microsoft.WindowsAPICodePack.Shell;



	public class OptionViewModel : ViewModelBase, IRendererManagerCallback {
		private OptionViewCloseDelegate OptionViewClose;
		private delegate void DelegateShareFolderItemAdd( string name, string path, string Type );
		private delegate void DelegateShareFolderItemAddCompleat();

		/// <summary>
		/// Working copy that every command and bound property edits; nothing reaches
		/// OptionProperties, the shell libraries or the devices until OnSaveOption copies it out.
		/// </summary>
		public OptionItem modifyOptionItem = new OptionItem();

		private readonly LoggingMessageControl logger = LoggingMessageControl.Instance;

		/// <summary>
		/// Set by GetShareingService to SharingInfo.ini in the user application directory. getINI
		/// and the helper-program check in isShareingServiceByMacAddress read this path, so
		/// GetShareingService must run before them.
		/// </summary>
		private string SharingInfoPath = null;

		public static bool isRepeat = false;
		public static bool isDMSBeforeStatus = false;
		public static bool isDMSAfterStatus = false;
		/// <summary>
		/// Set by user edits; while it is false, OnSaveOption skips all saving and only closes the
		/// window.
		/// </summary>
		public bool OptionStateChanged = false;
		/// <summary>
		/// Runs GetShareFolderItems; OnSaveOptionStart has the view abort it before saving.
		/// </summary>
		public Thread ShareFolderItemsRunner;
		private OptionView optionView = null;
		/// <summary>
		/// Shared by the loader thread and the save path; each method loads a fresh library into it
		/// and disposes it when done.
		/// </summary>
		public ShellLibrary shellLibrary = null;

		private bool _refreshOn;
		private bool isOnline;

		private int shareFolderStatus;
		private int shareServerStatus;
		private int settingStatus;
		private int generalStatus;

		private ObservableCollection<ShareFolderItem> shareFolderItems = new ObservableCollection<ShareFolderItem>( );
		private ObservableCollection<ShareFolderItem> myComputerItem;

		private DelegateCommand<ShareFolderItem> _removeShareFolder;
		private DelegateCommand _clearAllItems;

		private DelegateCommand<ShareFolderItem> _addPicturesShareFolder;
		private DelegateCommand<ShareFolderItem> _addVideosShareFolder;
		private DelegateCommand<ShareFolderItem> _addMusicShareFolder;

		private DelegateCommand<RendererItem> setShareServer;
		private DelegateCommand connectALL;
		private DelegateCommand disConnectALL;
		private bool connectALLState;
		private bool disConnectALLState;

		private RendererManager rm = new RendererManager();

		/// <summary>
		/// Win32 INI reader used by getINI; it returns the number of characters copied into the
		/// buffer, not counting the terminating null.
		/// </summary>
		[DllImport( "kernel32", EntryPoint = "GetPrivateProfileString" )]
		public static extern int GetPrivateProfileString( string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName );

		/// <summary>
		/// Returns the length of the SysWOW64 directory path, or zero when the system has no such
		/// directory.
		/// </summary>
		[DllImport( "Kernel32.dll", EntryPoint = "GetSystemWow64DirectoryA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true )]
		public static extern int GetSystemWow64Directory( string lpBuffer, int uSize );

		public OptionViewModel( OptionView option ) {
			logger.LogMessage( "OPT==", "Option =", "Start" );
			optionView = option;
			// Seeding IsOnline here also computes the two button states when a network is up;
			// later changes arrive through isUsingNetwork.
			IsOnline = NetworkInterface.GetIsNetworkAvailable( );
			NetworkChange.NetworkAvailabilityChanged += isUsingNetwork;
			FileLogger.Instance.Log( LogLevel.Information, "Option : Show OptionView Window" );
		}

		/// <summary>
		/// Returns a fresh OptionItem filled with the saved general settings and copies the same
		/// three values into modifyOptionItem, raising change notifications so bound controls
		/// refresh. If reading throws, it waits one second and retries once, and the retry fills
		/// only the returned item.
		/// </summary>
		public OptionItem GetOptionData() {
			OptionItem loadOptionItem = new OptionItem();

			try {
				// Pumps pending Windows Forms messages before the settings are read.
				System.Windows.Forms.Application.DoEvents();
				loadOptionItem.General.IsSound = OptionProperties.Instance.SoundStatus;
				loadOptionItem.General.IsUserTitle = OptionProperties.Instance.UserTitleStatus;
				loadOptionItem.General.UserTitle = OptionProperties.Instance.Title;

				modifyOptionItem.General.IsSound = OptionProperties.Instance.SoundStatus;
				modifyOptionItem.General.IsUserTitle = OptionProperties.Instance.UserTitleStatus;
				modifyOptionItem.General.UserTitle = OptionProperties.Instance.Title;
				OnPropertyChanged( "Sound" );
				OnPropertyChanged( "Title" );
				OnPropertyChanged( "UserTitle" );
			} catch {
				Thread.Sleep( 1000 );
				try {
					loadOptionItem.General.IsSound = OptionProperties.Instance.SoundStatus;
					loadOptionItem.General.IsUserTitle = OptionProperties.Instance.UserTitleStatus;
					loadOptionItem.General.UserTitle = OptionProperties.Instance.Title;
				} catch { }
			}

			FileLogger.Instance.Log( LogLevel.Information, "Option : General" );
			return loadOptionItem;
		}

		/// <summary>
		/// option 창 띄울때 start
		/// </summary>
		public void StartShareFolderItems() {
			// Builds the drive browser tree synchronously, before the library loader starts; any
			// failure here is ignored.
			try {
				MyComputerItem = this.GetLoadDirectory();
				OnPropertyChanged( "MyComputerItem" );
			} catch { }

			// OK and all four page buttons stay disabled under a wait cursor until
			// ShareFolderItemAddCompleat runs on the UI thread after loading.
			optionView.btnOk.IsEnabled = false;

			optionView.left_menu_general_RadioButton.IsEnabled = false;
			optionView.left_menu_setting_RadioButton.IsEnabled = false;
			optionView.left_menu_shareFolder_RadioButton.IsEnabled = false;
			optionView.left_menu_shareServer_RadioButton.IsEnabled = false;
			optionView.Cursor = System.Windows.Input.Cursors.Wait;

			FileLogger.Instance.Log( LogLevel.Information, "Option : ShareFolderItemsRunner" );
			ThreadStart ts = new ThreadStart( this.GetShareFolderItems );
			ShareFolderItemsRunner = new Thread( ts );
			// As a background thread it does not keep the process alive if the app exits while
			// libraries are still loading.
			ShareFolderItemsRunner.IsBackground = true;
			ShareFolderItemsRunner.Start( );
		}

		/// <summary>
		/// Share Folder Setting UI 생성 부분 Main
		/// </summary>
		private void GetShareFolderItems() {
			// Runs on ShareFolderItemsRunner. Each known library is loaded and each of its folders
			// is handed synchronously to ShareFolderItemAdd through Dispatcher.Invoke, because
			// modifyOptionItem's collections are bound on the UI thread. The type tag picks the
			// target list, and a folder that fails is skipped.
			try {
				try {
					// Releases any library left from an earlier use; when none is loaded, the
					// exception is swallowed.
					shellLibrary.Dispose();
					shellLibrary.Close();
				} catch { }

				// The second argument opens the library read-only; writes happen later through
				// AddFolderToLibrary and RemoveFolderToLibrary, which reopen it writable.
				shellLibrary = ShellLibrary.Load( KnownFolders.MusicLibrary, true );

				using ( ShellLibrary library = shellLibrary ) {
					FileLogger.Instance.Log( LogLevel.Information, "Option : MusicLibrary" );
					foreach ( ShellFileSystemFolder item in shellLibrary ) {
						try {
							DelegateShareFolderItemAdd ShareFolderItemAdd = new DelegateShareFolderItemAdd( this.ShareFolderItemAdd );
							optionView.Dispatcher.Invoke( ShareFolderItemAdd, item.Name, item.Path, "MUSIC" );
						} catch { }
					}
					shellLibrary.Dispose();
					shellLibrary.Close();
				}

				shellLibrary = ShellLibrary.Load( KnownFolders.PicturesLibrary, true );

				using ( ShellLibrary library = shellLibrary ) {
					FileLogger.Instance.Log( LogLevel.Information, "Option : PicturesLibrary" );
					foreach ( ShellFileSystemFolder item in shellLibrary ) {
						try {
							DelegateShareFolderItemAdd ShareFolderItemAdd = new DelegateShareFolderItemAdd( this.ShareFolderItemAdd );
							optionView.Dispatcher.Invoke( ShareFolderItemAdd, item.Name, item.Path, "PHOTO" );
						} catch { }
					}
					shellLibrary.Dispose();
					shellLibrary.Close();
				}

				shellLibrary = ShellLibrary.Load( KnownFolders.VideosLibrary, true );

				using ( ShellLibrary library = shellLibrary ) {
					FileLogger.Instance.Log( LogLevel.Information, "Option : VideosLibrary" );
					foreach ( ShellFileSystemFolder item in shellLibrary ) {
						try {
							DelegateShareFolderItemAdd ShareFolderItemAdd = new DelegateShareFolderItemAdd( this.ShareFolderItemAdd );
							optionView.Dispatcher.Invoke( ShareFolderItemAdd, item.Name, item.Path, "VIDEO" );
						} catch { }
					}
					shellLibrary.Dispose();
					shellLibrary.Close();
				}

				shellLibrary = ShellLibrary.Load( KnownFolders.RecordedTVLibrary, true );
				using ( ShellLibrary library = shellLibrary ) {
					FileLogger.Instance.Log( LogLevel.Information, "Option : RecordedTVLibrary" );
					foreach ( ShellFileSystemFolder item in shellLibrary ) {
						try {
							DelegateShareFolderItemAdd ShareFolderItemAdd = new DelegateShareFolderItemAdd( this.ShareFolderItemAdd );
							optionView.Dispatcher.Invoke( ShareFolderItemAdd, item.Name, item.Path, "RecordedTV" );
						} catch { }
					}
					shellLibrary.Dispose();
					shellLibrary.Close();
				}

				// Completion is dispatched on the normal path and again from the catch below, so
				// the window's controls come back even when a library fails to load.
				DelegateShareFolderItemAddCompleat ShareFolderItemAddCompleat = new DelegateShareFolderItemAddCompleat( this.ShareFolderItemAddCompleat );
				optionView.Dispatcher.Invoke( ShareFolderItemAddCompleat );
			} catch ( Exception e ) {
				FileLogger.Instance.Log( LogLevel.Information, e.ToString() );
				optionView.Dispatcher.Invoke( new DelegateShareFolderItemAddCompleat( this.ShareFolderItemAddCompleat ) );
			}
		}

		/// <summary>
		/// Undoes what StartShareFolderItems disabled, hides the loading overlay and draws the
		/// share-folder tree from the lists just filled.
		/// </summary>
		public void ShareFolderItemAddCompleat() {

			optionView.left_menu_general_RadioButton.IsEnabled = true;
			optionView.left_menu_setting_RadioButton.IsEnabled = true;
			optionView.left_menu_shareFolder_RadioButton.IsEnabled = true;
			optionView.left_menu_shareServer_RadioButton.IsEnabled = true;
			optionView.Cursor = System.Windows.Input.Cursors.Arrow;
			optionView.LoadCanvas.Visibility = System.Windows.Visibility.Hidden;
			optionView.btnOk.IsEnabled = true;
			ListFoldersLibrary();
		}

		/// <summary>
		/// Maps the type tag to one of the four lists: VIDEO fills MovicShaerFolder, and an unknown
		/// tag adds nothing.
		/// </summary>
		public void ShareFolderItemAdd( string name, string path, string Type ) {
			try {
				ShareFolderItem item = GetFolderItem( name, path );
				if ( Type.Equals( "VIDEO" ) )
					modifyOptionItem.ShareFolder.MovicShaerFolder.Add( item );
				if ( Type.Equals( "PHOTO" ) )
					modifyOptionItem.ShareFolder.PhotoShaerFolder.Add( item );
				if ( Type.Equals( "MUSIC" ) )
					modifyOptionItem.ShareFolder.MusicShaerFolder.Add( item );
				if ( Type.Equals( "RecordedTV" ) )
					modifyOptionItem.ShareFolder.RecordedTVShaerFolder.Add( item );

			} catch { }
		}

		/// <summary>
		/// Builds a tree node for a folder and picks its style by whether the folder can be read. A
		/// missing folder gets TreeViewItemStyle1 and returns with no FullPath. A folder whose file
		/// list throws UnauthorizedAccessException gets TreeViewItemStyle1 with FullPath. A
		/// readable folder gets TreeViewItemStyle2, and any other failure returns null.
		/// </summary>
		private ShareFolderItem GetFolderItem( string header, string fullPath ) {
			ShareFolderItem item = new ShareFolderItem();

			try {
				if ( !Directory.Exists( fullPath ) ) {
					item.Header = header;
					item.Style = (Style) optionView.FindResource( "TreeViewItemStyle1" );
					return item;
				}
				item.Header = header;
				// The file list is read only as an access probe; its contents are not used.
				string[] files = Directory.GetFiles( fullPath );
				item.Style = (Style) optionView.FindResource( "TreeViewItemStyle2" );
			} catch( UnauthorizedAccessException ) {
				item.Header = header;
				item.Style = (Style) optionView.FindResource( "TreeViewItemStyle1" );
			} catch {
				return null;
			}
			item.FullPath = fullPath;
			return item;
		}

		/// <summary>
		/// Ignores notifications that repeat the current state, so the IsOnline setter and its
		/// button recomputation run only on a real change.
		/// </summary>
		private void isUsingNetwork( object sender, NetworkAvailabilityEventArgs e ) {
			logger.LogMessage( "OPT==", "Option(Network IsOnline) =", e.IsAvailable.ToString() );
			if ( e.IsAvailable.Equals( IsOnline ) )
				return;
			IsOnline = e.IsAvailable;
		}


		/// <summary>
		/// Latches: assigning true sets it and assigning false is ignored, so nothing here clears
		/// it once a command has set it.
		/// </summary>
		public bool refreshOn {
			get { return _refreshOn; }
			set {
				if ( value )
					_refreshOn = value;

			}
		}

		/// <summary>
		/// IsOnline이 변경될때
		/// </summary>
		public bool IsOnline {
			get { return isOnline; }
			// Setting true stores the value and recomputes both button states from DmrItemList;
			// setting false only stores it. Either way, IsOnline is raised.
			set {
				if ( value ) {
					isOnline = value;
					if ( !isOnline ) {
						SharingService sharingService = new SharingService();

						int i = 0;
						while ( !sharingService.GetSharing() ) {
							Thread.Sleep( 100 );
							if ( sharingService.GetSharing() || i > 50 )
								break;
							i++;
						}
						if ( i > 50 ) {
							this.ConnectALLState = true;
							return;
						}
					}
					this.ConnectALLState = ConnectStatus( true );
					this.DisConnectALLState = ConnectStatus( false );
				}
				else {
					isOnline = value;
				}
				OnPropertyChanged( "IsOnline" );
			}
		}
		//userTitle이름 바뀔때
		public string UserTitleName {
			// Edits the same field as Title, but unlike Title it leaves OptionStateChanged as it
			// is.
			get { return modifyOptionItem.General.UserTitle; }
			set {
				modifyOptionItem.General.UserTitle = value;
				OnPropertyChanged( "UserTitleName" );
			}
		}

		/// <summary>
		/// Reads the saved settings, not the working copy: it returns the saved title when the user
		/// title is enabled, and otherwise the fixed text Media.
		/// </summary>
		public string TitleName {
			get {
				if ( OptionProperties.Instance.UserTitleStatus == true ) {
					return OptionProperties.Instance.Title;
				}
				else {
					return "Media";
				}
			}
		}

		/*Option Main의 왼쪽 버튼 Color에 영향을 줌 
		 * 
		 */
		public int ShareFolderStatus {
			get { return shareFolderStatus; }
			set {
				shareFolderStatus = value;
				OnPropertyChanged( "ShareFolderStatus" );
			}
		}
		public int ShareServerStatus {
			get { return shareServerStatus; }
			set {
				shareServerStatus = value;
				OnPropertyChanged( "ShareServerStatus" );
			}
		}
		public int SettingStatus {
			get { return settingStatus; }
			set {
				settingStatus = value;
				OnPropertyChanged( "SettingStatus" );
			}
		}
		public int GeneralStatus {
			get { return generalStatus; }
			set {
				generalStatus = value;
				OnPropertyChanged( "GeneralStatus" );
			}
		}

		public ObservableCollection<ShareFolderItem> MyComputerItem {
			get { return myComputerItem; }
			private set { myComputerItem = value; }
		}

		/// <summary>
		/// ServerUI
		/// </summary>
		/// <returns></returns>
		public ObservableCollection<ShareFolderItem> GetLoadDirectory() {
			// Resets MyComputerItem to an empty collection; StartShareFolderItems then assigns the
			// returned tree to it.
			MyComputerItem = new ObservableCollection<ShareFolderItem>();


			ObservableCollection<ShareFolderItem> load = new ObservableCollection<ShareFolderItem>();

			// Each logical drive becomes a root whose Header and FullPath are the drive string,
			// such as C:\; its first level of subfolders is read at once so the root can be
			// expanded.
			foreach ( string drive in Directory.GetLogicalDrives() ) {
				try {
					ShareFolderItem item = new ShareFolderItem() {
						Header = drive,
						FullPath = drive
					};
					item.Expanded += ( s, e ) => OnItemExpanded( s as ShareFolderItem );
					load.Add( item );
					OnSubDirectories( item );
				} catch {
				}
			}

			// store the value in the ObservableCollection (which is bound to the TreeView)
			return load;
		}

		/// <summary>
		/// Fills one level of children for a node. A node that already has children is left alone,
		/// so expanding a node again adds no duplicates. A read failure keeps whatever children
		/// were added before it.
		/// </summary>
		public void OnSubDirectories( ShareFolderItem itemParent ) {
			try {
				if ( itemParent == null )
					return;
				if ( itemParent.Items.Count != 0 )
					return;

				DirectoryInfo directoryInfo = new DirectoryInfo( itemParent.FullPath );
				foreach ( DirectoryInfo subDirectory in directoryInfo.GetDirectories() ) {
					// FileAttributes.ToString gives a comma-separated list such as "ReadOnly,
					// Hidden, Directory". Trimming each part and finding Hidden or System hides
					// the folder, while "ReadOnly, Directory" stays visible.
					string[] attribute = subDirectory.Attributes.ToString().Split( new char[] { ',' } );

					bool isVisibleFolder = true;
					foreach ( string attributeName in attribute ) {
						if ( attributeName.Trim() == "System" ) {
							isVisibleFolder = false;
							break;
						}
						if ( attributeName.Trim() == "Hidden" ) {
							isVisibleFolder = false;
							break;
						}
					}
					if ( isVisibleFolder ) {
						ShareFolderItem subItem = new ShareFolderItem() {
							Header = subDirectory.Name,
							FullPath = subDirectory.FullName
						};

						// add the new item as a child to the current treeview item
						itemParent.Items.Add( subItem );
						// Each child also gets the expand handler, so the tree keeps loading one
						// level ahead of what the user has opened.
						subItem.Expanded += ( s, e ) => OnItemExpanded( s as ShareFolderItem );
					}
				}
			} catch { }
		}

		/// <summary>
		/// On expansion, the node's own children already exist; this loads their children so each
		/// visible child can show whether it expands.
		/// </summary>
		public void OnItemExpanded( ShareFolderItem itemParent ) {
			try {
				DirectoryInfo directoryInfo = new DirectoryInfo( itemParent.FullPath );
				foreach ( ShareFolderItem sub in itemParent.Items ) {
					this.OnSubDirectories( sub );
				}
			} catch { }
		}
		#region 공유폴더 컨트렉트
		public ICommand RemoveShareFolder {
			get {
				// Commands are created on first read and reused afterwards; the other command
				// properties follow the same pattern.
				if ( _removeShareFolder == null )
					_removeShareFolder = new DelegateCommand<ShareFolderItem>( OnRemoveShareFolders );
				return _removeShareFolder;
			}
		}

		/// <summary>
		/// Acts only on nodes whose Parent is a TreeViewItem, that is, a folder under one of the
		/// four roots, and the root's Header picks the list. The node was built by GetFolderItem as
		/// a separate object, so the loop swaps in the stored item with the same FullPath (the last
		/// match if there are several) before Remove.
		/// </summary>
		private void OnRemoveShareFolders( ShareFolderItem selectedItem ) {

			if ( selectedItem == null )
				return;
			OptionStateChanged = true;
			FileLogger.Instance.Log( LogLevel.Information, String.Format( "Option : ShareFolder Remove Movie : {0}", selectedItem.FullPath ) );
			ShareFolderItem folderItem = selectedItem;
			if ( folderItem == null )
				return;
			refreshOn = true;
			if ( folderItem.Parent is TreeViewItem ) {
				TreeViewItem parentItem = folderItem.Parent as TreeViewItem;

				// These labels must match the Header strings that ListFoldersLibrary writes,
				// including Recorded TV with its space.
				if ( (string) parentItem.Header == "MOVIE" ) {
					foreach ( ShareFolderItem item in modifyOptionItem.ShareFolder.MovicShaerFolder ) {
						if ( item.FullPath == folderItem.FullPath )
							folderItem = item;
					}
					modifyOptionItem.ShareFolder.MovicShaerFolder.Remove( folderItem );
				}
				if ( (string) parentItem.Header == "PHOTO" ) {
					foreach ( ShareFolderItem item in modifyOptionItem.ShareFolder.PhotoShaerFolder ) {
						if ( item.FullPath == folderItem.FullPath )
							folderItem = item;
					}
					modifyOptionItem.ShareFolder.PhotoShaerFolder.Remove( folderItem );
				}
				if ( (string) parentItem.Header == "MUSIC" ) {
					foreach ( ShareFolderItem item in modifyOptionItem.ShareFolder.MusicShaerFolder ) {
						if ( item.FullPath == folderItem.FullPath )
							folderItem = item;
					}
					modifyOptionItem.ShareFolder.MusicShaerFolder.Remove( folderItem );
				}
				if ( (string) parentItem.Header == "Recorded TV" ) {
					foreach ( ShareFolderItem item in modifyOptionItem.ShareFolder.RecordedTVShaerFolder ) {
						if ( item.FullPath == folderItem.FullPath )
							folderItem = item;
					}
					modifyOptionItem.ShareFolder.RecordedTVShaerFolder.Remove( folderItem );
				}
				ListFoldersLibrary();
			}
		}


		public ICommand ShareFolderClearAllItems {
			get {
				if ( _clearAllItems == null )
					_clearAllItems = new DelegateCommand( OnClearAllItems );
				return _clearAllItems;
			}
		}

		/// <summary>
		/// Empties all four lists of the working copy; the shell libraries change only when
		/// OnSaveOption runs SetShareFolder.
		/// </summary>
		private void OnClearAllItems() {
			refreshOn = true;
			OptionStateChanged = true;
			FileLogger.Instance.Log( LogLevel.Information, "Option : ShareFolder Clear All Items" );
			modifyOptionItem.ShareFolder.MovicShaerFolder.Clear();
			modifyOptionItem.ShareFolder.PhotoShaerFolder.Clear();
			modifyOptionItem.ShareFolder.MusicShaerFolder.Clear();
			modifyOptionItem.ShareFolder.RecordedTVShaerFolder.Clear();
			ListFoldersLibrary();
		}

		public ICommand AddPicturesShareFolder {
			get {
				if ( _addPicturesShareFolder == null )
					_addPicturesShareFolder = new DelegateCommand<ShareFolderItem>( AddFolderToPicturesLibrary );
				return _addPicturesShareFolder;
			}
		}
		/// <summary>
		/// Adds the item unless a folder with the same FullPath is already listed, then redraws the
		/// tree; the Videos, Recorded TV and Music variants below follow the same rule.
		/// </summary>
		public void AddFolderToPicturesLibrary( ShareFolderItem item ) {
			foreach ( ShareFolderItem picture in modifyOptionItem.ShareFolder.PhotoShaerFolder ) {
				if ( picture.FullPath == item.FullPath )
					return;
			}
			modifyOptionItem.ShareFolder.PhotoShaerFolder.Add( item );
			ListFoldersLibrary();
		}

		public ICommand AddVideosShareFolder {
			get {
				if ( _addVideosShareFolder == null )
					_addVideosShareFolder = new DelegateCommand<ShareFolderItem>( AddFolderToVideosLibrary );
				return _addVideosShareFolder;

			}
		}
		public void AddFolderToVideosLibrary( ShareFolderItem item ) {
			foreach ( ShareFolderItem video in modifyOptionItem.ShareFolder.MovicShaerFolder ) {
				if ( video.FullPath == item.FullPath )
					return;
			}
			modifyOptionItem.ShareFolder.MovicShaerFolder.Add( item );
			ListFoldersLibrary();
		}

		public void AddFolderToRecordedTVLibrary( ShareFolderItem item ) {
			foreach ( ShareFolderItem RecordedTV in modifyOptionItem.ShareFolder.RecordedTVShaerFolder ) {
				if ( RecordedTV.FullPath == item.FullPath )
					return;
			}
			modifyOptionItem.ShareFolder.RecordedTVShaerFolder.Add( item );
			ListFoldersLibrary();
		}

		public ICommand AddMusicShareFolder {
			get {
				if ( _addMusicShareFolder == null )
					_addMusicShareFolder = new DelegateCommand<ShareFolderItem>( AddFolderToMusicLibrary );
				return _addMusicShareFolder;
			}
		}
		public void AddFolderToMusicLibrary( ShareFolderItem item ) {
			foreach ( ShareFolderItem music in modifyOptionItem.ShareFolder.MusicShaerFolder ) {
				if ( music.FullPath == item.FullPath )
					return;
			}
			modifyOptionItem.ShareFolder.MusicShaerFolder.Add( item );
			ListFoldersLibrary();
		}
		#endregion

		#region ServerUI

		#region 공유폴더

		public ObservableCollection<ShareFolderItem> ShareFolderItems {
			get { return shareFolderItems; }
			private set {
				shareFolderItems = value;
				OnPropertyChanged( "ShareFolderItems" );
			}
		}

		/// <summary>
		/// Rebuilds the tree from scratch. It clears ShareFolderItems and inserts the roots MOVIE,
		/// Recorded TV, PHOTO and MUSIC at indexes 0 to 3. It then adds a fresh node from
		/// GetFolderItem for every stored folder, so each style shows the folder's current
		/// accessibility.
		/// </summary>
		public void ListFoldersLibrary() {
			try {
				ShareFolderItems.Clear();
				ShareFolderItem movieShareFolder = new ShareFolderItem();
				movieShareFolder.Header = "MOVIE";
				movieShareFolder.IsExpanded = true;
				ShareFolderItems.Insert( 0, movieShareFolder );



				ShareFolderItem RecordedTVShareFolder = new ShareFolderItem();
				RecordedTVShareFolder.Header = "Recorded TV";
				RecordedTVShareFolder.IsExpanded = true;
				ShareFolderItems.Insert( 1, RecordedTVShareFolder );

				ShareFolderItem PhotoShareFolder = new ShareFolderItem();
				PhotoShareFolder.Header = "PHOTO";
				PhotoShareFolder.IsExpanded = true;
				ShareFolderItems.Insert( 2, PhotoShareFolder );

				ShareFolderItem MusicShareFolder = new ShareFolderItem();
				MusicShareFolder.Header = "MUSIC";
				MusicShareFolder.IsExpanded = true;
				ShareFolderItems.Insert( 3, MusicShareFolder );

			} catch {
				// If building the roots throws, the collection is replaced with a new one, which
				// also notifies the binding, and the method calls itself again.
				ShareFolderItems = new ObservableCollection<ShareFolderItem>();
				ListFoldersLibrary();
			}
			try {
				foreach ( ShareFolderItem item in ShareFolderItems ) {
					if ( (string) item.Header == "MOVIE" ) {
						foreach ( ShareFolderItem video in modifyOptionItem.ShareFolder.MovicShaerFolder ) {
							try {
								ShareFolderItem folderItem = GetFolderItem( video.Header.ToString(), video.FullPath );
								item.Items.Add( folderItem );
							} catch { }
						}
					}
				}
				foreach ( ShareFolderItem item in ShareFolderItems ) {
					if ( (string) item.Header == "PHOTO" ) {
						foreach ( ShareFolderItem image in modifyOptionItem.ShareFolder.PhotoShaerFolder ) {
							try {
								ShareFolderItem folderItem = GetFolderItem( image.Header.ToString(), image.FullPath );
								item.Items.Add( folderItem );
							} catch { }
						}
					}
				}
				foreach ( ShareFolderItem item in ShareFolderItems ) {
					if ( (string) item.Header == "MUSIC" ) {
						foreach ( ShareFolderItem music in modifyOptionItem.ShareFolder.MusicShaerFolder ) {
							try {
								ShareFolderItem folderItem = GetFolderItem( music.Header.ToString(), music.FullPath );
								item.Items.Add( folderItem );
							} catch { }
						}
					}
				}
				foreach ( ShareFolderItem item in ShareFolderItems ) {
					if ( (string) item.Header == "Recorded TV" ) {

						foreach ( ShareFolderItem image in modifyOptionItem.ShareFolder.RecordedTVShaerFolder ) {
							try {
								ShareFolderItem folderItem = GetFolderItem( image.Header.ToString(), image.FullPath );
								item.Items.Add( folderItem );
							} catch { }
						}

					}
				}
			} catch( Exception ) {

			}

			// A root with no children gets a single blank string child; for example, with an empty
			// PhotoShaerFolder the PHOTO root holds the one entry " ".
			int itemCount = 0;
			foreach ( ShareFolderItem item in ShareFolderItems ) {
				if ( (string) item.Header == "MOVIE" )
					itemCount = item.Items.Count;
			}
			if ( itemCount == 0 ) {
				foreach ( ShareFolderItem item in ShareFolderItems ) {
					if ( (string) item.Header == "MOVIE" )
						item.Items.Add( " " );
				}
			}
			itemCount = 0;
			foreach ( ShareFolderItem item in ShareFolderItems ) {
				if ( (string) item.Header == "PHOTO" )
					itemCount = item.Items.Count;
			}
			if ( itemCount == 0 ) {
				foreach ( ShareFolderItem item in ShareFolderItems ) {
					if ( (string) item.Header == "PHOTO" )
						item.Items.Add( " " );
				}
			}
			itemCount = 0;
			foreach ( ShareFolderItem item in ShareFolderItems ) {
				if ( (string) item.Header == "MUSIC" )
					itemCount = item.Items.Count;
			}
			if ( itemCount == 0 ) {
				foreach ( ShareFolderItem item in ShareFolderItems ) {
					if ( (string) item.Header == "MUSIC" )
						item.Items.Add( " " );
				}
			}
			itemCount = 0;
			foreach ( ShareFolderItem item in ShareFolderItems ) {
				if ( (string) item.Header == "Recorded TV" )
					itemCount = item.Items.Count;
			}
			if ( itemCount == 0 ) {
				foreach ( ShareFolderItem item in ShareFolderItems ) {
					if ( (string) item.Header == "Recorded TV" )
						item.Items.Add( " " );
				}
			}
		}

		/// <summary>
		/// Appends a shell folder under the first root that matches its content type: Video goes
		/// under MOVIE, Image under PHOTO and Music under MUSIC, and any other type adds nothing.
		/// </summary>
		private void InsertTreeViewItem( ContentItemList type, ShellFileSystemFolder item ) {
			if ( type == ContentItemList.Video ) {
				foreach ( ShareFolderItem parentItem in ShareFolderItems ) {
					if ( (string) parentItem.Header == "MOVIE" ) {
						ShareFolderItem itemTemp = new ShareFolderItem();
						itemTemp.Header = item.Name;
						itemTemp.FullPath = item.Path;
						parentItem.Items.Add( itemTemp );
						break;
					}
				}
			}
			if ( type == ContentItemList.Image ) {
				foreach ( ShareFolderItem parentItem in ShareFolderItems ) {
					if ( (string) parentItem.Header == "PHOTO" ) {
						ShareFolderItem itemTemp = new ShareFolderItem();
						itemTemp.Header = item.Name;
						itemTemp.FullPath = item.Path;
						parentItem.Items.Add( itemTemp );
						break;
					}
				}
			}
			if ( type == ContentItemList.Music ) {
				foreach ( ShareFolderItem parentItem in ShareFolderItems ) {
					if ( (string) parentItem.Header == "MUSIC" ) {
						ShareFolderItem itemTemp = new ShareFolderItem();
						itemTemp.Header = item.Name;
						itemTemp.FullPath = item.Path;
						parentItem.Items.Add( itemTemp );
						break;
					}
				}
			}

		}
		#endregion

		#region 공유서버

		/// <summary>
		/// Returns whether media sharing is currently on, and false when offline. While online, the
		/// button states come from DmrItemList in both branches; while offline, both buttons are
		/// disabled.
		/// </summary>
		public bool GetShareServerStreamingService() {

			if ( IsOnline ) {
				SharingService sharingService = new SharingService();
				if ( sharingService.GetSharing() ) {
					this.ConnectALLState = ConnectStatus( true );
					this.DisConnectALLState = ConnectStatus( false );
					return true;
				}
				else {
					this.ConnectALLState = ConnectStatus( true );
					this.DisConnectALLState = ConnectStatus( false );
					return false;
				}
			}
			else {
				this.ConnectALLState = false;
				this.DisConnectALLState = false;
				return false;
			}
		}

		//DMR Refresh
		public void SearchRendererList() {
			// Seeds DmrItemList with the known renderers, then starts discovery with a new
			// RendererManager. The observer is registered before FindRenderers, so results reach
			// this instance through RendererAdded and RendererSearchComplete.
			foreach ( RendererItem item in RendererListManager.Instance.GetRendererItems() ) {
				DmrItemList.Add( item );
			}
			ResourceDictionaryUtil.Resources = new ResourceDictionary();
			UserSettings.Instance.SaveSettings();
			rm = new RendererManager();
			rm.Observers.Add( this );
			rm.FindRenderers();
		}

		/// <summary>
		/// Builds an item with a display nickname and a MAC address resolved from the renderer's
		/// IP. Only when the list manager accepts it as new is the manager's stored instance,
		/// looked up by that MAC, added to DmrItemList. Button states are recomputed either way.
		/// </summary>
		public void RendererAdded( Renderer renderer ) {
			RendererItem rendererItem = new RendererItem( RendererListManager.Instance.DmrNickName( renderer.ModelName, renderer.Name ),
												  renderer.Name, renderer.UniqueDeviceName,
												  true, String.Empty, String.Empty, Helper.GetMacAddress( renderer.IPAddress.ToString() ),
												  renderer.ModelName );
			if ( RendererListManager.Instance.AddRendererItem( rendererItem ) )
				DmrItemList.Add( RendererListManager.Instance.GetRendererItem( rendererItem.MacAddress ) );
			this.ConnectALLState = ConnectStatus( true );
			this.DisConnectALLState = ConnectStatus( false );
		}

		/// <summary>
		/// Removal events leave DmrItemList as it is.
		/// </summary>
		public void RendererRemoved( Renderer renderer ) {
		}

		public void RendererSearchComplete() {
			this.ConnectALLState = ConnectStatus( true );
			this.DisConnectALLState = ConnectStatus( false );
		}


		public ICommand SetShareServer {
			get {
				if ( setShareServer == null )
					setShareServer = new DelegateCommand<RendererItem>( OnSetShareServer );
				return setShareServer;
			}
			private set { }
		}

		/// <summary>
		/// Flips one renderer's sharing flag in the working list; the device itself changes only in
		/// OnSaveOption.
		/// </summary>
		public void OnSetShareServer( RendererItem item ) {
			try {
				item.SharingStatus = !item.SharingStatus;
				OptionStateChanged = true;
				this.ConnectALLState = ConnectStatus( true );
				this.DisConnectALLState = ConnectStatus( false );
			} catch {
			}
		}

		/// <summary>
		/// Overwrites each renderer's SharingStatus from DmrItemList.xml, matching a DMR element by
		/// MacAddress. A renderer with no element, or whose SharingStatus attribute does not parse
		/// as a boolean, keeps its current value, and nothing changes when the file is missing.
		/// </summary>
		public void DMRSharingStatusRefresh() {
			try {
				string dmrListPath = UserSettings.Instance.UserApplicationDirectory + "\\DmrItemList.xml";
				XmlDocument doc = new XmlDocument();
				// With no resolver, loading the document fetches no external resources that the
				// file refers to.
				doc.XmlResolver = null;
				XmlNode node = null;
				bool sharingstatus = false;

				FileLogger.Instance.Log( LogLevel.Information, "Option : DMRSharingStatusRefresh Start" );
				if ( File.Exists( dmrListPath ) ) {
					try {
						doc.Load( dmrListPath );

						foreach ( RendererItem item in DmrItemList ) {
							node = doc.SelectSingleNode( "//DMRList/DMR[@MacAddress='" + item.MacAddress + "']" );
							if ( node != null )
								if ( bool.TryParse( node.Attributes["SharingStatus"].Value.ToString(), out sharingstatus ) ) {
									item.SharingStatus = Boolean.Parse( node.Attributes["SharingStatus"].Value.ToString() );
								}
						}

						this.ConnectALLState = ConnectStatus( true );
						this.DisConnectALLState = ConnectStatus( false );
						FileLogger.Instance.Log( LogLevel.Information, "Option : DMRSharingStatusRefresh End" );
					} catch( Exception e ) {
						FileLogger.Instance.Log( LogLevel.Information, "Option : DMRSharingStatusRefresh Error1-" + e.Message );
					}
				}

			} catch( Exception e ) {
				FileLogger.Instance.Log( LogLevel.Information, "Option : DMRSharingStatusRefresh Error2-" + e.Message );
			}
		}

		public ICommand ConnectALL {
			get {
				if ( connectALL == null )
					connectALL = new DelegateCommand( OnConnectALL );
				return connectALL;
			}
			private set { }
		}

		private void OnConnectALL() {
			try {
				OptionStateChanged = true;
				refreshOn = true;
				foreach ( RendererItem item in DmrItemList ) {
					item.SharingStatus = true;
				}
				FileLogger.Instance.Log( LogLevel.Information, "Option : Click Button ConnectALL" );
				this.ConnectALLState = ConnectStatus( true );
				this.DisConnectALLState = ConnectStatus( false );

			} catch {
			}
		}

		/// <summary>
		/// Finds the SID of the account whose Name equals the current user name by querying WMI
		/// Win32_UserAccount. If several accounts match, the last one wins; no match or a WMI
		/// failure returns null.
		/// </summary>
		private string ShowUserSID() {
			string _SID = null;
			try {
				ManagementObjectSearcher searcher = new ManagementObjectSearcher( @"root\CIMV2",
					  "SELECT * FROM Win32_UserAccount" );
				foreach ( ManagementObject queryObj in searcher.Get() ) {
					if ( queryObj["Name"].ToString() == Environment.UserName ) {
						_SID = queryObj["SID"].ToString();
					}
				}
			} catch( Exception ) {
			}
			return _SID;
		}
		/// <summary>
		/// Returns the SysWOW64 path cut to the reported length from a 128-space buffer, or an
		/// empty string when the API reports zero. Callers treat a non-empty result as 64-bit
		/// Windows.
		/// </summary>
		private string Win_SysWOWdir() {
			string sPath;
			string wPath = Strings.Space( 128 );

			sPath = "";
			int length = GetSystemWow64Directory( wPath, 128 );
			if ( length != 0 ) {
				sPath = wPath.Substring( 0, length );
			}
			return sPath;
		}

		/// <summary>
		/// Looks up a renderer's sharing value in three stages, each tried only while the result is
		/// still empty. First comes the registry value named by the MAC under the user's SID in the
		/// media player MAC access-control key. Next, on 64-bit Windows, comes the helper program's
		/// SharingInfo.ini. Last comes DmrItemList.xml, where TRUE in any case maps to 1 and
		/// anything else to 2. An empty string means no stage had a value.
		/// </summary>
		private string isShareingServiceByMacAddress( string sUserSID, string sMac ) {
			RegistryKey reg = Registry.LocalMachine;
			RegistryKey reg_sub = null;
			string ret = "";
			try {
				reg = reg.OpenSubKey( @"SOFTWARE\Microsoft\Windows Media Player NSS\3.0\MAC Access Control" );
				reg_sub = reg.OpenSubKey( sUserSID );
				// A missing key or value throws here and leaves ret empty; the finally block
				// closes whichever keys were opened.
				ret = reg_sub.GetValue( sMac ).ToString();
			} catch( Exception ) {
			} finally {
				if ( reg_sub != null ) reg_sub.Close();
				if ( reg != null ) reg.Close();
			}

			if ( ret == "" && Win_SysWOWdir() != "" ) {
				string utilityPath = Path.GetFullPath( ".\\MFUtility64.exe" );

				if ( File.Exists( utilityPath ) ) {

					// GetShareingService deletes the INI first, so the first lookup that reaches
					// this point runs the helper and later lookups only read the file. WaitForExit
					// blocks until the helper exits, before the INI is read.
					if ( !File.Exists( this.SharingInfoPath ) ) {
						System.Diagnostics.Process proc = new System.Diagnostics.Process();
						proc.StartInfo.FileName = utilityPath;
						proc.StartInfo.Arguments = "sharinginfo";
						proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
						proc.Start();
						proc.WaitForExit();
					}


					ret = getINI( "Sharing", sMac );
				}
			}
			if ( ret == "" ) {
				string dmrListPath = UserSettings.Instance.UserApplicationDirectory + "\\DmrItemList.xml";
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				XmlNode node = null;
				doc.Load( dmrListPath );
				node = doc.SelectSingleNode( "//DMRList/DMR[@MacAddress='" + sMac + "']" );
				if ( node != null ) {
					String sharingStatus = node.Attributes["SharingStatus"].Value;
					if ( sharingStatus.ToUpperInvariant() == "TRUE" ) {
						ret = "1";
					}
					else {
						ret = "2";
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Reads key sValue from section sKey of SharingInfo.ini. With an empty default, a missing
		/// entry yields length 0 and so an empty string, and values longer than the 128-character
		/// buffer are cut short.
		/// </summary>
		private string getINI( string sKey, string sValue ) {
			int i;
			StringBuilder stABuffer = new StringBuilder( 128 );
			i = GetPrivateProfileString( sKey, sValue, "", stABuffer, 128, this.SharingInfoPath );

			string str;
			str = stABuffer.ToString().Substring( 0, i ).Trim();
			return str;
		}

		/// <summary>
		/// Refreshes every renderer's SharingStatus from the system. A value of 1 marks a renderer
		/// shared, any other non-blank value marks it unshared, and a blank leaves it as is. If the
		/// network is up but sharing is off as a whole, all renderers are then marked unshared;
		/// offline, both buttons are disabled.
		/// </summary>
		public void GetShareingService() {

			this.SharingInfoPath = UserSettings.Instance.UserApplicationDirectory + "\\SharingInfo.ini";
			// Clearing the attributes before Delete lets a read-only file be removed; the missing
			// file makes the helper write a fresh one on the first lookup that needs it.
			if ( File.Exists( this.SharingInfoPath ) ) {
				try {
					File.SetAttributes( this.SharingInfoPath, FileAttributes.Normal );
					File.Delete( this.SharingInfoPath );
				} catch( Exception ) { }
			}
			string sID = ShowUserSID();
			string sShared = "";
			foreach ( RendererItem item in DmrItemList ) {
				sShared = isShareingServiceByMacAddress( sID, item.MacAddress );

				if ( sShared.Trim() != "" ) {
					if ( sShared == "1" ) {
						item.SharingStatus = true;
					}
					else {
						item.SharingStatus = false;
					}
				}
			}
			this.ConnectALLState = ConnectStatus( true );
			this.DisConnectALLState = ConnectStatus( false );
			if ( IsOnline ) {
				SharingService sharingService = new SharingService();
				if ( !sharingService.GetSharing() ) {
					foreach ( RendererItem item in DmrItemList ) {
						item.SharingStatus = false;
					}
					this.ConnectALLState = ConnectStatus( true );
					this.DisConnectALLState = ConnectStatus( false );
				}
			}
			else {
				this.ConnectALLState = false;
				this.DisConnectALLState = false;
			}
		}

		public ICommand DisConnectALL {
			get {
				if ( disConnectALL == null )
					disConnectALL = new DelegateCommand( OnDisConnectALL );
				return disConnectALL;
			}
			private set { }
		}

		/// <summary>
		/// Marks every renderer unshared in the working list; with all of them unshared,
		/// OnSaveOption turns sharing off as a whole.
		/// </summary>
		private void OnDisConnectALL() {
			foreach ( RendererItem item in DmrItemList ) {
				item.SharingStatus = false;
			}

			OptionStateChanged = true;
			refreshOn = true;
			this.ConnectALLState = ConnectStatus( true );
			this.DisConnectALLState = ConnectStatus( false );
			FileLogger.Instance.Log( LogLevel.Information, "Option : Click Button DisConnectALL" );
		}

		/// <summary>
		/// Is the working copy's renderer list itself, so edits made through it are what
		/// OnSaveOption applies.
		/// </summary>
		public ObservableCollection<RendererItem> DmrItemList {
			get { return modifyOptionItem.ShareServer.DMRList; }
			private set {
				modifyOptionItem.ShareServer.DMRList = value;
				OnPropertyChanged( "DmrItemList" );
			}
		}


		public bool ConnectALLState {
			get { return connectALLState; }
			set {
				connectALLState = value;
				OnPropertyChanged( "ConnectALLState" );
			}
		}

		public bool DisConnectALLState {
			get { return disConnectALLState; }
			set {
				disConnectALLState = value;
				OnPropertyChanged( "DisConnectALLState" );
			}
		}

		/// <summary>
		/// 버튼 비/활성화
		/// </summary>
		/// <param name="state"> true : (+) ConnectState , false : (-) ConnectState</param>
		/// <returns></returns>
		public bool ConnectStatus( bool state ) {
			if ( state ) {
				int count = 0;

				foreach ( RendererItem item in DmrItemList ) {
					if ( !item.SharingStatus )
						count++;
				}
				if ( DmrItemList.Count == 0 )
					return true;
				if ( count == 0 )
					return false;
				else
					return true;
			}
			else {
				int count = 0;

				foreach ( RendererItem item in DmrItemList ) {
					if ( item.SharingStatus )
						count++;
				}
				if ( DmrItemList.Count == 0 )
					return true;
				if ( count == 0 )
					return false;
				else
					return true;
			}

		}
		#endregion
		#endregion

		#region SettingUI

		/// <summary>
		/// Writes the working copy and marks the options changed; the Sound and UserTitle setters
		/// below do the same.
		/// </summary>
		public string Title {
			get { return modifyOptionItem.General.UserTitle; }
			set {
				modifyOptionItem.General.UserTitle = value;
				OptionStateChanged = true;
				OnPropertyChanged( "Title" );
				FileLogger.Instance.Log( LogLevel.Information, String.Format( "Option : Change Title : {0}", value ) );
			}
		}
		public bool Sound {
			// Inverted: the bound value is the opposite of IsSound, so setting Sound to true
			// stores IsSound false, which OnSaveOption saves as SoundStatus false.
			get { return !modifyOptionItem.General.IsSound; }
			set {
				modifyOptionItem.General.IsSound = !value;
				OptionStateChanged = true;
				OnPropertyChanged( "Sound" );
				FileLogger.Instance.Log( LogLevel.Information, String.Format( "Option : Change Sound : {0}", value ) );
			}
		}
		public bool UserTitle {
			get { return modifyOptionItem.General.IsUserTitle; }
			set {
				modifyOptionItem.General.IsUserTitle = value;
				OptionStateChanged = true;
				OnPropertyChanged( "UserTitle" );
				FileLogger.Instance.Log( LogLevel.Information, String.Format( "Option : Change UserTitle : {0}", value ) );
			}
		}


		public string VersionData {
			get {
				// Reads the Version value under the default user's registry hive; the setter
				// discards assignments.
				return GetString( "HKEY_USERS", ".DEFAULT\\Software\\LGE\\SELSALIO Media EvraVel\\Parameters", "Version" );
			}
			set { }
		}

		/// <summary>
		/// Returns the registry value as a string, the empty default when the value is missing, and
		/// the empty string when reading or casting throws; Registry.GetValue returns null when the
		/// key itself is absent.
		/// </summary>
		private string GetString( string hKey, string strPath, string strValue ) {
			String s = String.Empty;
			try {
				s = (string) Microsoft.Win32.Registry.GetValue( hKey + "\\" + strPath, strValue, "" );
				return s;
			} catch { return s; }
		}
		#endregion	

		/// <summary>
		/// X 버튼을 누르면 Option Windows를 닫고 저장하고 있는 Thread 'ShareFolderItemsRunner'를 종료 한다.
		/// </summary>
		public void OnSaveOptionStart() {
			#region shareFolderThread 종료


			// The loader thread is stopped before the save is queued. The save runs on a pool
			// thread, and the state object passed to it is not read.
			optionView.ShareFolderItemsRunnerAbort();

			#endregion
			// Option Windows 창을 닫는 이벤트를 호출한다.
			ThreadPool.QueueUserWorkItem( new WaitCallback( OnSaveOption ), new object() );
		}

		/// <summary>
		/// Runs on a pool thread and ends by invoking the view's OnClose on its dispatcher:
		/// directly when nothing changed, and from the finally block otherwise. Changes are written
		/// in order: general settings to OptionProperties, then shell libraries when the view's
		/// IsGetShareFolder is set, then renderer sharing when IsGetShareServer is set.
		/// </summary>
		public void OnSaveOption( object o ) {
			if ( !OptionStateChanged ) {
				OptionViewClose += optionView.OnClose;
				optionView.Dispatcher.Invoke( System.Windows.Threading.DispatcherPriority.Normal, OptionViewClose );
				return;
			}
			try {
				#region 설정 내용 일반 / 공유폴더 / 공유서버
				FileLogger.Instance.Log( LogLevel.Information, "Option : Option Properties Save" );
				OptionProperties.Instance.SoundStatus = modifyOptionItem.General.IsSound;
				OptionProperties.Instance.UserTitleStatus = modifyOptionItem.General.IsUserTitle;
				OptionProperties.Instance.Title = modifyOptionItem.General.UserTitle;
				#region 공유폴더 설정
				if ( optionView.IsGetShareFolder ) {
					SetShareFolder(KnownFolders.VideosLibrary, modifyOptionItem.ShareFolder.MovicShaerFolder );
					// A Recorded TV library failure is ignored, while a failure in the other three
					// ends saving; the window still closes.
					try {
						SetShareFolder(KnownFolders.RecordedTVLibrary, modifyOptionItem.ShareFolder.RecordedTVShaerFolder );
					} catch { }
					SetShareFolder(KnownFolders.PicturesLibrary, modifyOptionItem.ShareFolder.PhotoShaerFolder );
					SetShareFolder(KnownFolders.MusicLibrary, modifyOptionItem.ShareFolder.MusicShaerFolder );

				}
				#endregion
				#region 공유서버설정
				if ( optionView.IsGetShareServer ) {
					// Only the known renderer with MacAddress 00-00-00-00-00-00 is compared; if
					// its stored sharing flag differs from the edited one, refreshOn is set.
					foreach ( RendererItem item1 in RendererListManager.Instance.GetRendererItems() ) {
						if ( item1.MacAddress == "00-00-00-00-00-00" ) {
							foreach ( RendererItem item2 in DmrItemList ) {
								if ( item1.MacAddress == item2.MacAddress ) {
									if ( item1.SharingStatus == item2.SharingStatus )
										break;
									else {
										this.refreshOn = true;
										break;
									}
								}
							}
							break;
						}
					}

					SharingService ss = new SharingService();

					// When every renderer is unshared, including an empty list where 0 equals 0,
					// each device is updated and sharing is switched off as a whole. The return
					// still passes through finally, which closes the window.
					int unsharedCount = 0;
					foreach ( RendererItem item in DmrItemList ) {
						if ( item.SharingStatus == false )
							unsharedCount++;
					}
					if ( unsharedCount == DmrItemList.Count ) {
						foreach ( RendererItem item in DmrItemList ) {
							ThreadPool.QueueUserWorkItem( new WaitCallback( this.SetShareService ), item );
						}
						ss.SetSharing( false );

						return;
					}
					// Otherwise, sharing is turned on if it is off, and every edited renderer that
					// also appears in the known list is pushed to its device with its edited flag;
					// both branches queue the same work.
					if ( ss.GetSharing() == false )
						ss.SetSharing( true );
					foreach ( RendererItem item1 in RendererListManager.Instance.GetRendererItems() ) {
						foreach ( RendererItem item2 in DmrItemList ) {
							if ( item1.MacAddress == item2.MacAddress ) {
								if ( item1.SharingStatus == true ) {
									ThreadPool.QueueUserWorkItem( new WaitCallback( this.SetShareService ), item2 );
									break;
								}
								else {
									ThreadPool.QueueUserWorkItem( new WaitCallback( this.SetShareService ), item2 );
									break;

								}
							}
						}
					}
				}
				#endregion
				#endregion
				// Option Window를 닫는 이벤트를 호출한다.
			} catch { } finally {
				OptionViewClose += optionView.OnClose;
				optionView.Dispatcher.Invoke( System.Windows.Threading.DispatcherPriority.Normal, OptionViewClose );
			}
		}

		/// <summary>
		/// 공유 폴더의 path가 변경되었을때 Windows Media Player Library에
		/// 추가 또는 삭제를 수행합니다.
		/// </summary>
		/// <param name="type">Video, Picture, Music Library에 대한 Type</param>
		/// <param name="list">공유폴더에 입력된 리스트</param>
		private void SetShareFolder( IKnownFolder type, ObservableCollection<ShareFolderItem> list ) {
			// Reconciles a shell library with a list by full path. Folders in the list but not the
			// library are added, and folders in the library but not the list are removed: a
			// library of A, B and a list of B, C add C and remove A. The library is read read-only
			// and disposed before the changes, each of which reopens it writable.
			shellLibrary = ShellLibrary.Load( type, true );
			List<String> addPath = new List<string>();
			List<String> removePath = new List<string>();
			bool addFlag = true;
			foreach ( ShareFolderItem item in list ) {
				foreach ( ShellFileSystemFolder sFolder in shellLibrary ) {
					if ( item.FullPath == sFolder.Path )
						addFlag = false;
				}
				if ( addFlag )
					try {
						addPath.Add( item.FullPath );
					} catch { }
				addFlag = true;
			}
			addFlag = true;
			foreach ( ShellFileSystemFolder sFolder in shellLibrary ) {
				foreach ( ShareFolderItem item in list ) {
					if ( item.FullPath == sFolder.Path )
						addFlag = false;
				}
				if ( addFlag )
					try {
						removePath.Add( sFolder.Path );
					} catch { }
				addFlag = true;
			}
			shellLibrary.Dispose();
			shellLibrary.Close();
			foreach ( string item in addPath ) {
				this.AddFolderToLibrary( item, type );
			}
			foreach ( string item in removePath ) {
				this.RemoveFolderToLibrary( item, type );
			}
		}

		/// <summary>
		/// ShellLibrary에서 Path와 Type이 같은 폴더를 Remove
		/// </summary>
		/// <param name="path">path</param>
		/// <param name="type">Video, Picture, Music</param>
		private void RemoveFolderToLibrary( string path, IKnownFolder type ) {
			// Opens the library writable, removes the path and disposes it, ignoring a failed
			// removal; AddFolderToLibrary below does the same for adding.
			shellLibrary = ShellLibrary.Load( type, false );
			try {
				shellLibrary.Remove( path );
			} catch { }

			shellLibrary.Dispose();
			shellLibrary.Close();


		}

		/// <summary>
		/// ShellLibrary에 Path와 Type이 같은 폴더를 Add
		/// </summary>
		/// <param name="path">path</param>
		/// <param name="type">Video, Picture, Music</param>
		private void AddFolderToLibrary( string path, IKnownFolder type ) {
			shellLibrary = ShellLibrary.Load( type, false );
			try {
				shellLibrary.Add( path );
			} catch { }

			shellLibrary.Dispose();
			shellLibrary.Close();


		}
		#region Setting Option

		/// <summary>
		/// 네트워크 SharingService Server 설정
		/// </summary>
		/// <param name="o"></param>
		private void SetShareService( object o ) {
			// Runs on a pool thread for one renderer: it applies the item's sharing flag to the
			// device by MAC address, then stores the item through the list manager. Any failure,
			// including an argument that is not a RendererItem, is ignored.
			try {
				RendererItem item = o as RendererItem;
				SharingService ss = new SharingService();
				ss.SharingToDevice( item.MacAddress, item.SharingStatus );
				//xml Node Update
				RendererListManager.Instance.UpdataRendererItem( item );
			} catch( Exception ) { }

		}


		/// <summary>
		/// APP이 실행된 IP의 MAC ADDRESS를 가져오는 함수
		/// </summary>
		/// <returns></returns>
		public string Get_UsingMACAddress() {
			// Resolves the local host by passing an empty name to Dns.GetHostEntry, takes the
			// first address it reports and returns that address's MAC through Helper. An empty
			// result means a failure, such as no address at all.
			string macAdress = "";
			try {
				string strHostName = ""; // 호스트 네임의 변수를 준비합니다. 
				IPHostEntry strIPs = Dns.GetHostEntry( strHostName ); // 호스트에 대한 정보를 가져옴 
				string[] strAddressArray = new string[strIPs.AddressList.Length]; // 호스트의 IP개수를 이용하여 배열의 크기를 지정합니다. 

				
				for ( int i = 0; i < strIPs.AddressList.Length; i++ ) {
					strAddressArray[i] = strIPs.AddressList[i].ToString(); // 배열에 IP정보를 가져옴 
				}
				IPAddress hostAddress = IPAddress.Parse( strAddressArray.GetValue( 0 ).ToString() );
				macAdress = Helper.GetMacAddress( hostAddress.ToString() );


			} catch( Exception ) {
			}

			return macAdress;
		}
		#endregion
		/// <summary>
		/// Signature of the view's close handler, which OnSaveOption invokes on the view's
		/// dispatcher.
		/// </summary>
		private delegate void OptionViewCloseDelegate();
	}
}
