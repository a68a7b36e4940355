/*
 * Code-behind for the options window. It creates an OptionViewModel when the window loads and
 * switches between four content panels (general, share folder, share server, setting) from a left
 * radio-button menu. It keeps the Add, Remove and Clear All buttons in step with the two folder
 * trees and the four folder collections. Share-folder loading and the renderer list are started
 * lazily the first time their panel is shown, and renderers added to DmrItemList are mirrored as
 * ShareServerItemView children. OK saves only when the window is online and OptionStateChanged is
 * true. The setting panel shows set or not-set labels and launches WizardMain dialogs that refresh
 * them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Input;
using System.Collections.Specialized;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.VisualBasic.FileIO;
using System.Net.NetworkInformation;
using DMCStack.Utils;
using Evravel.Models;
using Evravel.Views;
using Evravel.ViewUtils;
using Evravel.ViewModels;
using Evravel.Wizard;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using Evravel.Subtitle;

namespace Evravel.Views
{
    public partial class OptionView : Window
    {
        /// <summary>
        /// Holds the latest WizardMain opened by a wizard button; each click replaces it with a new
        /// instance.
        /// </summary>
        private WizardMain wiz;
        /// <summary>
        /// Set on the first visit to the share-folder panel, so StartShareFolderItems runs once per
        /// window; read through IsGetShareFolder.
        /// </summary>
        private bool isGetShareFolder = false;
        /// <summary>
        /// Set on the first visit to either the share-server or the setting panel, so renderers
        /// from RendererListManager are copied into DmrItemList only once per window.
        /// </summary>
        private bool isGetShareServer = false;
        /// <summary>
        /// Reentrancy guard for ShowCannotNetworkWindow, so only one CannotNetwork dialog is open
        /// at a time.
        /// </summary>
        private bool IsShowCannotNetwork = false;

        /// <summary>
        /// Foreground for the set labels in the setting panel; FontColor_NotSet below is used for
        /// not-set labels.
        /// </summary>
        private Color FontColor_Set = Color.FromRgb(114, 190, 1);
        private Color FontColor_NotSet = Color.FromRgb(225, 94, 60);

        /// <summary>
        /// Queried in WizardMainSetting, where a true IsMember result is one of the three
        /// conditions for the subtitle label to read as set.
        /// </summary>
        private Evravel.Subtitle.HomeGroup hg = new Evravel.Subtitle.HomeGroup();
       

        /// <summary>
        /// Only builds the XAML tree and logs. The view model is assigned later in Window_Loaded,
        /// and the handlers below depend on it being there.
        /// </summary>
        public OptionView()
        {

            


            //테스트 임시 추가
            FileLogger.Instance.Log(LogLevel.Information, "TestLogOptionView Start");
            InitializeComponent();
            


            FileLogger.Instance.Log(LogLevel.Information, "TestLogOptionView InitializeComponent");
           
        }

        /// <summary>
        /// Typed view of DataContext. It returns null whenever DataContext holds anything other
        /// than an OptionViewModel, so every member that dereferences it relies on Window_Loaded
        /// having run.
        /// </summary>
        public OptionViewModel OptionViewModel
        {
            get { return DataContext as OptionViewModel; }
        }

        /// <summary>
        ///  OptionView 설정정보를 보여주는 openDialog 
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs eventArgs)
        {
            // view 와 관련된 데이타 모델은 따로 분리 
            FileLogger.Instance.Log(LogLevel.Information, "TestLogOptionView Window_Loaded");
            // Creating the view model here gives every handler wired below a non-null
            // OptionViewModel.
            DataContext = new OptionViewModel(this);
            // Before the option data is read, disposes the view model's shellLibrary and aborts
            // ShareFolderItemsRunner if either is present.
            ShareFolderItemsRunnerAbort();
            // modifyOptionItem must be filled before the ShareFolder collections are hooked and
            // before IsEnabledClearAll runs further down, because both dereference it.
            OptionViewModel.modifyOptionItem = OptionViewModel.GetOptionData();
            FileLogger.Instance.Log(LogLevel.Information, "TestLogOptionView DataContext");
            // From here on, every change to DmrItemList adds views to ServerLists for renderers
            // that have none yet.
            OptionViewModel.DmrItemList.CollectionChanged += DmrItemList_CollectionChanged;
            FileLogger.Instance.Log(LogLevel.Information, "TestLogOptionView DmrItemList");

            // 왼쪽 메뉴바 Radio Button  
            left_menu_general_RadioButton.IsChecked = true;
            (DataContext as OptionViewModel).GeneralStatus = 1;
            (DataContext as OptionViewModel).ShareFolderStatus = 2;
            (DataContext as OptionViewModel).ShareServerStatus = 2;
            (DataContext as OptionViewModel).SettingStatus = 2;

            // Hover sets the item's status to 1. MouseLeave sets it back to 2 only while the
            // button is unchecked, so a checked item keeps 1 after the pointer leaves.
            left_menu_general_RadioButton.MouseEnter += delegate(object s, MouseEventArgs e)
            {
                (DataContext as OptionViewModel).GeneralStatus = 1;
            };

            left_menu_general_RadioButton.MouseLeave += delegate(object s, MouseEventArgs e)
            {
                // IsChecked is a nullable bool, and Equals(false) is true only for an explicit
                // unchecked state, not for null.
                if ((s as RadioButton).IsChecked.Equals(false))
                {
                    (DataContext as OptionViewModel).GeneralStatus = 2;
                }

            };

            // Checking a menu item sets its status to 1 and the other three to 2. These handlers
            // are attached after the general button was checked above, which is why the four
            // statuses were set directly beforehand.
            left_menu_general_RadioButton.Checked += delegate(object s, RoutedEventArgs e)
            {
                (DataContext as OptionViewModel).GeneralStatus = 1;
                (DataContext as OptionViewModel).ShareFolderStatus = 2;
                (DataContext as OptionViewModel).ShareServerStatus = 2;
                (DataContext as OptionViewModel).SettingStatus = 2;
            };


            // Same hover rule as the general item, applied to the share-folder status.
            left_menu_shareFolder_RadioButton.MouseEnter += delegate(object s, MouseEventArgs e)
            {
                (DataContext as OptionViewModel).ShareFolderStatus = 1;
            };

            left_menu_shareFolder_RadioButton.MouseLeave += delegate(object s, MouseEventArgs e)
            {
                if ((s as RadioButton).IsChecked.Equals(false))
                {
                    (DataContext as OptionViewModel).ShareFolderStatus = 2;
                }

            };

            // Same four-way reset as the general item, with the share-folder status set to 1.
            left_menu_shareFolder_RadioButton.Checked += delegate(object s, RoutedEventArgs e)
            {
                (DataContext as OptionViewModel).GeneralStatus = 2;
                (DataContext as OptionViewModel).ShareFolderStatus = 1;
                (DataContext as OptionViewModel).ShareServerStatus = 2;
                (DataContext as OptionViewModel).SettingStatus = 2;
            };


            // Same hover rule, applied to the share-server status.
            left_menu_shareServer_RadioButton.MouseEnter += delegate(object s, MouseEventArgs e)
            {
                (DataContext as OptionViewModel).ShareServerStatus = 1;
            };

            left_menu_shareServer_RadioButton.MouseLeave += delegate(object s, MouseEventArgs e)
            {
                if ((s as RadioButton).IsChecked.Equals(false))
                {
                    (DataContext as OptionViewModel).ShareServerStatus = 2;
                }

            };

            // Four-way reset with the share-server status set to 1.
            left_menu_shareServer_RadioButton.Checked += delegate(object s, RoutedEventArgs e)
            {
                (DataContext as OptionViewModel).GeneralStatus = 2;
                (DataContext as OptionViewModel).ShareFolderStatus = 2;
                (DataContext as OptionViewModel).ShareServerStatus = 1;
                (DataContext as OptionViewModel).SettingStatus = 2;
            };

            // Setting Tab
            left_menu_setting_RadioButton.Checked += delegate(object s, RoutedEventArgs e)
            {
                (DataContext as OptionViewModel).GeneralStatus = 2;
                (DataContext as OptionViewModel).ShareFolderStatus = 2;
                (DataContext as OptionViewModel).ShareServerStatus = 2;
                (DataContext as OptionViewModel).SettingStatus = 1;
            };

            // Same hover rule, applied to the setting status.
            left_menu_setting_RadioButton.MouseEnter += delegate(object s, MouseEventArgs e)
            {
                (DataContext as OptionViewModel).SettingStatus = 1;
            };

            left_menu_setting_RadioButton.MouseLeave += delegate(object s, MouseEventArgs e)
            {
                if ((s as RadioButton).IsChecked.Equals(false))
                {
                    (DataContext as OptionViewModel).SettingStatus = 2;
                }

            };

            // 우측 컨텐츠 아래 부분에 "connect All" , "disConnect All" 버튼구현
            ResizeMode = ResizeMode.CanMinimize;
            DisConnectRectangle.Visibility = System.Windows.Visibility.Hidden;

            // 'add' Button 과 'Remove'Button 은 폴더리스트 선택이 안되면 회색으로 뜸.
            btnAdd.Foreground = new SolidColorBrush(Colors.LightGray);
            // Add and Remove start disabled because neither tree has a selection yet; the two
            // SelectedItemChanged handlers enable them later.
            btnAdd.IsEnabled = false;
            btnRemove.Foreground = new SolidColorBrush(Colors.LightGray);
            btnRemove.IsEnabled = false;
            // Sets Clear All from the current folder counts, so it is correct before any
            // collection changes.
            IsEnabledClearAll();

            OptionViewModel.GetShareingService();

            // All four collections share one handler, so an add or remove in any category recounts
            // all of them and updates Clear All.
            OptionViewModel.modifyOptionItem.ShareFolder.MovicShaerFolder.CollectionChanged += ShaerFolder_CollectionChanged;
            OptionViewModel.modifyOptionItem.ShareFolder.PhotoShaerFolder.CollectionChanged += ShaerFolder_CollectionChanged;
            OptionViewModel.modifyOptionItem.ShareFolder.MusicShaerFolder.CollectionChanged += ShaerFolder_CollectionChanged;
            OptionViewModel.modifyOptionItem.ShareFolder.RecordedTVShaerFolder.CollectionChanged += ShaerFolder_CollectionChanged;

            FileLogger.Instance.Log(LogLevel.Information, "TestLogOptionView Loaded End");
        }

        /// <summary>
        /// Ignores the change details and recounts all four collections.
        /// </summary>
        void ShaerFolder_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsEnabledClearAll();
        }

        // clear 버튼 활성/비활성
        public void IsEnabledClearAll()
        {
            int cnt = 0;

            cnt = OptionViewModel.modifyOptionItem.ShareFolder.MovicShaerFolder.Count;
            cnt = cnt + OptionViewModel.modifyOptionItem.ShareFolder.PhotoShaerFolder.Count;
            cnt = cnt + OptionViewModel.modifyOptionItem.ShareFolder.MusicShaerFolder.Count;
            cnt = cnt + OptionViewModel.modifyOptionItem.ShareFolder.RecordedTVShaerFolder.Count;



            // Clear All is enabled when the total across the four collections is above zero.
            // Example: 0 movie, 2 photo, 0 music and 1 recorded TV folders give 3, so the button
            // is enabled in black.
            if (cnt == 0)
            {
                btnclearAll.Foreground = new SolidColorBrush(Colors.LightGray);
                btnclearAll.IsEnabled = false;
            }
            else
            {
                btnclearAll.Foreground = new SolidColorBrush(Colors.Black);
                btnclearAll.IsEnabled = true;
            }
        }

        /// <summary>
        /// Exposes the Clear All enabled state. The setter changes only IsEnabled, while
        /// IsEnabledClearAll sets the colour as well.
        /// </summary>
        public bool BtnclearAll
        {
            get
            {
                return btnclearAll.IsEnabled;
            }
            set
            {
                btnclearAll.IsEnabled = value;
            }
        }

        /// <summary>
        /// 버튼 활성/비활성 시 글자색 바꿔주기
        /// </summary>

        private void btn_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Treats the sender as a Button. The foreground follows the new IsEnabled value: black
            // when enabled, light grey when disabled.
            Button btn = sender as Button;
            if (btn.IsEnabled)
            {
                btn.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            }
            else
            {
                btn.Foreground = new SolidColorBrush(Colors.LightGray);
            }
        }

        /// <summary>
        /// DMR 리스트의 항목이 생기고/ 사라지고 하면 그것이 맞게 view에 ScrollViewer에 표현을 해준다
        /// </summary>
        public void DmrItemList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Walks the whole list on every change rather than only e.NewItems. It adds a view
            // only for renderers whose MacAddress matches no existing ShareServerItemView, and
            // removing items from the list removes no views here. Example: with list A, B and a
            // view for A already present, only B is added.
            for (int i = 0; i < OptionViewModel.DmrItemList.Count; i++)
            {
                bool shareServerItemCheck = true;
                foreach (object obj in ServerLists.Children)
                {
                    if (obj is ShareServerItemView)
                    {
                        ShareServerItemView shareServerItemView = obj as ShareServerItemView;
                        // Matching is by MacAddress alone; once any child matches, the flag stays
                        // false for that renderer.
                        if (shareServerItemView.ShareServerItemViewModel.Renderer.MacAddress == OptionViewModel.DmrItemList[i].MacAddress)
                        {
                            shareServerItemCheck = false;
                        }
                    }
                }

                if (shareServerItemCheck)
                {
                    WpfApplication.DoEvents();
                    ShareServerItemView serverItemView = new ShareServerItemView();
                    // Each item view model wraps one renderer item together with the shared
                    // OptionViewModel.
                    ShareServerItemViewModel serverItemViewModel = new ShareServerItemViewModel(OptionViewModel.DmrItemList[i], OptionViewModel);
                    serverItemView.DataContext = serverItemViewModel;

                    // Toggling an item passes its Renderer to OnSetShareServer.
                    serverItemView.IsShareServerItemEnableChanged += delegate(ShareServerItemView s, EventArgs ev)
                    {
                        OptionViewModel.OnSetShareServer(s.ShareServerItemViewModel.Renderer);
                    };
                    // A property edit on an item only marks OptionStateChanged, which is the flag
                    // that btnOk_Click and OnClose test.
                    serverItemView.IsShareServerItemPropertiesChanged += delegate(ShareServerItemView s, EventArgs ev)
                    {
                        OptionViewModel.OptionStateChanged = true;
                        return;
                    };
                    // Appended at the end, so the views keep the order in which renderers first
                    // appear in DmrItemList.
                    ServerLists.Children.Add(serverItemView);
                }
            }
        }


        /// <summary>
        /// 닫기 버튼 처리 부분
        /// </summary>
        private void option_Button_closed_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stops background folder work before closing. refreshOn is cleared here and in
                // btnCancel_Click, while the folder Add handlers set it to true.
                ShareFolderItemsRunnerAbort();
                OptionViewModel.refreshOn = false;

                Close();
            }
            catch { }
        }

        /// <summary>
        /// Each step is guarded separately, so a failure while disposing shellLibrary does not stop
        /// the runner abort; the outer catch also covers a null OptionViewModel.
        /// </summary>
        public void ShareFolderItemsRunnerAbort()
        {
            try
            {
                try
                {
                    if (OptionViewModel.shellLibrary != null)
                    {
                        OptionViewModel.shellLibrary.Dispose();
                        OptionViewModel.shellLibrary.Close();
                    }
                }
                catch { }

                // Abort is attempted only on a thread that is still alive; Thread.Abort raises
                // ThreadAbortException inside that thread.
                if (OptionViewModel.ShareFolderItemsRunner != null && OptionViewModel.ShareFolderItemsRunner.IsAlive)
                {
                    OptionViewModel.ShareFolderItemsRunner.Abort();
                }
            }
            catch { }
        }

        /// <summary>
        /// True once the share-folder panel has been opened in this window.
        /// </summary>
        public bool IsGetShareFolder
        {
            get { return isGetShareFolder; }
        }

        /// <summary>
        /// True once the share-server or setting panel has triggered the renderer copy.
        /// </summary>
        public bool IsGetShareServer
        {
            get { return isGetShareServer; }
        }

        /// <summary>
        /// 이건 왼쪽 메뉴에 라디오버튼 누르면 버튼 카운팅 되는 체크한 것에 해당하는 버튼 체크되는 이벤트
        /// </summary>
        private void leftMenu_RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Set visible first for any sender, after which each branch sets all four panels. If
            // the sender is not one of the four menu buttons, the share-folder panel stays
            // visible.
            ShareFolder_contents.Visibility = System.Windows.Visibility.Visible;
            if (sender is RadioButton)
            {
                RadioButton radio = sender as RadioButton;
                if (left_menu_general_RadioButton.Equals(radio))
                {
                    General_contents.Visibility = System.Windows.Visibility.Visible;
                    ShareFolder_contents.Visibility = System.Windows.Visibility.Hidden;
                    ShareServer_contents.Visibility = System.Windows.Visibility.Hidden;
                    Setting_contents.Visibility = System.Windows.Visibility.Hidden;
                }
                else if (left_menu_shareFolder_RadioButton.Equals(radio))
                {
                    ShareFolder_contents.Visibility = System.Windows.Visibility.Visible;
                    General_contents.Visibility = System.Windows.Visibility.Hidden;
                    ShareServer_contents.Visibility = System.Windows.Visibility.Hidden;
                    Setting_contents.Visibility = System.Windows.Visibility.Hidden;
                    // WinForms Application.DoEvents processes pending window messages, so the
                    // newly shown panel can render before folder work starts.
                    System.Windows.Forms.Application.DoEvents();
                    // StartShareFolderItems runs only on the first visit, but ListFoldersLibrary
                    // runs on every visit to the panel.
                    if (!isGetShareFolder)
                    {
                        isGetShareFolder = true;
                        OptionViewModel.StartShareFolderItems();
                    }
                    OptionViewModel.ListFoldersLibrary();
                }
                else if (left_menu_shareServer_RadioButton.Equals(radio))
                {
                    General_contents.Visibility = System.Windows.Visibility.Hidden;
                    ShareFolder_contents.Visibility = System.Windows.Visibility.Hidden;
                    ShareServer_contents.Visibility = System.Windows.Visibility.Visible;
                    Setting_contents.Visibility = System.Windows.Visibility.Hidden;

                    // On the first visit, every renderer from RendererListManager is added to
                    // DmrItemList, and each Add raises CollectionChanged so the views are built.
                    // ConnectStatus(true) and ConnectStatus(false) are then stored as the
                    // connect-all and disconnect-all states.
                    if (!isGetShareServer)
                    {
                        isGetShareServer = true;
                        // The flag is set before the copy, so even if the copy throws and the
                        // catch swallows the exception, it is not attempted again in this window.
                        try
                        {
                            // 서브시스템 모듈로 부터 내려온 DMR 값이 여기서 삽입되어 화면에 출력된다
                            foreach (var item in RendererListManager.Instance.GetRendererItems())
                            {
                                OptionViewModel.DmrItemList.Add(item);
                            }
                            OptionViewModel.ConnectALLState = OptionViewModel.ConnectStatus(true);
                            OptionViewModel.DisConnectALLState = OptionViewModel.ConnectStatus(false);

                        }
                        catch { }
                    }
                }
                else if (left_menu_setting_RadioButton.Equals(radio))
                {
                    // Contents 로 묶인 그리드의 Visiblity 변경으로 화면 전환
                    General_contents.Visibility = System.Windows.Visibility.Hidden;
                    ShareFolder_contents.Visibility = System.Windows.Visibility.Hidden;
                    ShareServer_contents.Visibility = System.Windows.Visibility.Hidden;
                    Setting_contents.Visibility = System.Windows.Visibility.Visible;
                    // Refreshes the three status labels every time the setting panel is shown.
                    WizardMainSetting();

                    // DMR 관련 Head
                    if (!isGetShareServer)
                    {
                        // The same one-time renderer copy as the share-server branch, sharing the
                        // isGetShareServer flag, so whichever of the two panels is opened first
                        // performs it.
                        isGetShareServer = true;
                        try
                        {
                            // 서브시스템 모듈로 부터 내려온 DMR 값이 여기서 삽입되어 화면에 출력된다
                            foreach (var item in RendererListManager.Instance.GetRendererItems())
                            {
                                OptionViewModel.DmrItemList.Add(item);
                            }
                            OptionViewModel.ConnectALLState = OptionViewModel.ConnectStatus(true);
                            OptionViewModel.DisConnectALLState = OptionViewModel.ConnectStatus(false);

                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Setting 부분의 WizardMain 관련 처리 부분
        /// </summary>
        private void WizardMainSetting()
        {
            // Removes the keyboard focus rectangle from the wizard button.
            btnWizardSetting.FocusVisualStyle = null;
            // Each description resource uses @@@ as a line-break marker, which is replaced with
            // Environment.NewLine, and one more newline is appended.
            DMSDesc.Text = Properties.Resources.resource_str_WiO_DMSDec.Replace("@@@", Environment.NewLine) + Environment.NewLine;
            DMRDesc.Text = Properties.Resources.resource_str_WiO_DMRDec.Replace("@@@", Environment.NewLine) + Environment.NewLine;
            STDesc.Text = Properties.Resources.resource_str_WiO_STDec.Replace("@@@", Environment.NewLine) + Environment.NewLine;
            WizardDesc.Text = Properties.Resources.resource_str_WiO_CmdDec.Replace("@@@", Environment.NewLine) + Environment.NewLine;

            // DMS 상태 체크
            try
            {

                // GetSharing is called twice: once to record the value in OptionProperties, and
                // once more to choose the label text.
                DMCStack.Common.SharingService SS = new DMCStack.Common.SharingService();

                // 레지스트리에 표시된 SharingStatus 상태를 기억한다.
                Evravel.ViewUtils.OptionProperties.Instance.EvravelStartShareingStatus = SS.GetSharing();

                if (SS.GetSharing() == true)
                {
                    SetDMSStute.Text = Properties.Resources.resource_str_WiO_Set.ToString();
                    SetDMSStute.Foreground = new SolidColorBrush(FontColor_Set);
                }
                else
                {
                    SetDMSStute.Text = Properties.Resources.resource_str_WiO_NotSet.ToString();
                    SetDMSStute.Foreground = new SolidColorBrush(FontColor_NotSet);
                }

            }
            catch { }

            // DMR 상태 체크
            try
            {
                // Reads WpadLastNetwork from the Wpad key, then uses that value as the value name
                // under the DMR PreferredNetworks key. Only the string "1" counts as set.
                object lastNetwork;
                string preferredValue = "";
                RegistryKey regKey = Registry.CurrentUser;

                try
                {
                    // DMR은 시스템 기본 안쪽에 GUID가 포함되어 있음
                    regKey = regKey.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Wpad", false);
                    // If the Wpad key is missing, regKey is null and GetValue throws; if the value
                    // is missing, lastNetwork.ToString throws. Either way the catch falls back to
                    // "0".
                    lastNetwork = regKey.GetValue("WpadLastNetwork");
                    regKey.Close();
                    // regKey is reset to the CurrentUser root before the second key is opened.
                    regKey = Registry.CurrentUser;
                    regKey = regKey.OpenSubKey("Software\\Microsoft\\MediaPlayer\\Preferences\\DMR\\PreferredNetworks", false);
                    // A missing value under an existing key defaults to "0" without throwing.
                    preferredValue = regKey.GetValue(lastNetwork.ToString(), "0").ToString();
                }
                catch (Exception)
                {
                    preferredValue = "0";
                }
                finally
                {
                    // Closes whichever key regKey held last. After a failed OpenSubKey it is null
                    // and is skipped.
                    if (regKey != null) regKey.Close();
                }

                // Example: a stored "1" shows the set text in FontColor_Set; "0", a missing key or
                // any other text shows the not-set text.
                if (preferredValue == "1")
                {
                    SetDMRStute.Text = Properties.Resources.resource_str_WiO_Set.ToString();
                    SetDMRStute.Foreground = new SolidColorBrush(FontColor_Set);
                }
                else
                {
                    SetDMRStute.Text = Properties.Resources.resource_str_WiO_NotSet.ToString();
                    SetDMRStute.Foreground = new SolidColorBrush(FontColor_NotSet);
                }

            }
            catch { }

            // Subtitle 상태 체크
            try
            {
                // The subtitle label reads as set only when LocalSAMIFilesEnabled and ShowCaptions
                // are both "1" under the MediaPlayer Preferences key and hg.IsMember() returns
                // true.
                RegistryKey regKey = Registry.CurrentUser;
                string samiFilesEnabled = "";
                string showCaptions = "";

                try
                {
                    regKey = regKey.OpenSubKey("Software\\Microsoft\\MediaPlayer\\Preferences", false);
                    samiFilesEnabled = regKey.GetValue("LocalSAMIFilesEnabled", "0").ToString();
                    showCaptions = regKey.GetValue("ShowCaptions", "0").ToString();

                }
                catch (Exception)
                {
                    // A missing Preferences key makes OpenSubKey return null and GetValue throw,
                    // so both values fall back to "0".
                    samiFilesEnabled = "0";
                    showCaptions = "0";
                }
                finally
                {
                    if (regKey != null) regKey.Close();
                }

                // && stops at the first false operand, so hg.IsMember() is called only when both
                // registry values are "1".
                if ((samiFilesEnabled == "1") && (showCaptions == "1") && (hg.IsMember() == true))
                {
                    SetSTStute.Text = Properties.Resources.resource_str_WiO_Set.ToString();
                    SetSTStute.Foreground = new SolidColorBrush(FontColor_Set);
                }
                else
                {
                    SetSTStute.Text = Properties.Resources.resource_str_WiO_NotSet.ToString();
                    SetSTStute.Foreground = new SolidColorBrush(FontColor_NotSet);
                }
            }
            catch { }
        }
        /// <summary>
        /// ShareFolder  Music Click 시 폴더  항목 1개 추가
        /// </summary>
        private void btnAddMusic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both flags are set before the add, so OptionStateChanged is already true even if
                // a later step in this handler throws.
                OptionViewModel.refreshOn = true;
                OptionViewModel.OptionStateChanged = true;
                // With nothing selected in tvMyComputer the cast yields null and FullPath throws,
                // and the catch ends the handler before anything is added.
                FileLogger.Instance.Log(LogLevel.Information, string.Format("{0} : {1}{2}", "Option", "ShareFolder Add Music : ", (tvMyComputer.SelectedItem as ShareFolderItem).FullPath));
                OptionViewModel.AddFolderToMusicLibrary((tvMyComputer.SelectedItem as ShareFolderItem));
                // This string must equal the Header of the matching category node in
                // tvShareFolder.
                AddFolderToSelectedItem("MUSIC");
            }
            catch { }
        }
        /// <summary>
        /// ShareFolder  Photo Click 시 폴더  항목 1개 추가
        /// </summary>
        private void btnAddPhoto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OptionViewModel.refreshOn = true;
                OptionViewModel.OptionStateChanged = true;
                // Same steps as btnAddMusic_Click, using the pictures library and the PHOTO
                // header.
                FileLogger.Instance.Log(LogLevel.Information, string.Format("{0} : {1}{2}", "Option", "ShareFolder Add Photo : ", (tvMyComputer.SelectedItem as ShareFolderItem).FullPath));
                OptionViewModel.AddFolderToPicturesLibrary((tvMyComputer.SelectedItem as ShareFolderItem));
                AddFolderToSelectedItem("PHOTO");
            }
            catch { }
        }
        /// <summary>
        /// ShareFolder  Recorded TV Click 시 폴더 항목 1개 추가
        /// </summary>
        private void btnAddRecordedTV_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OptionViewModel.refreshOn = true;
                OptionViewModel.OptionStateChanged = true;
                FileLogger.Instance.Log(LogLevel.Information, string.Format("{0} : {1}{2}", "Option", "ShareFolder Add RecordedTV : ", (tvMyComputer.SelectedItem as ShareFolderItem).FullPath));
                OptionViewModel.AddFolderToRecordedTVLibrary((tvMyComputer.SelectedItem as ShareFolderItem));
                // Matched against the node Header with exactly this spacing and case.
                AddFolderToSelectedItem("Recorded TV");
            }
            catch { }
        }
        /// <summary>
        /// ShareFolder  Movie Click 시 폴더 항목 1개 추가
        /// </summary>
        private void btnAddMovie_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OptionViewModel.refreshOn = true;
                OptionViewModel.OptionStateChanged = true;
                // Same steps as btnAddMusic_Click, using the videos library and the MOVIE header.
                FileLogger.Instance.Log(LogLevel.Information, string.Format("{0} : {1}{2}", "Option", "ShareFolder Add Movie : ", (tvMyComputer.SelectedItem as ShareFolderItem).FullPath));
                OptionViewModel.AddFolderToVideosLibrary((tvMyComputer.SelectedItem as ShareFolderItem));
                AddFolderToSelectedItem("MOVIE");
            }
            catch { }
        }

        /// <summary>
        /// 폴더 추가하면 해당하는 폴더의 자식 항목에 추가해주는 부분
        /// </summary>
        private void AddFolderToSelectedItem(string type)
        {
            // Only category nodes that already have children are searched, so a category still
            // empty when this runs yields no selection.
            try
            {
                foreach (ShareFolderItem item in tvShareFolder.Items)
                {
                    if (item.Items.Count > 0)
                    {
                        // Header.Equals(type) compares the node header against the category string
                        // passed in.
                        if (item.Header.Equals(type))
                        {
                            foreach (ShareFolderItem sitem in item.Items)
                            {
                                // Selects every child whose FullPath equals the folder currently
                                // selected in tvMyComputer.
                                if (sitem.FullPath == (tvMyComputer.SelectedItem as ShareFolderItem).FullPath)
                                {
                                    sitem.IsSelected = true;
                                }
                            }
                        }
                    }
                }

                // Focus moves to tvShareFolder before the source selection in tvMyComputer is
                // cleared.
                tvShareFolder.Focus();

                (tvMyComputer.SelectedItem as ShareFolderItem).IsSelected = false;

            }
            catch { }
        }

        /// <summary>
        /// 'Add' 버튼개체 처리
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Add performs no adding itself; it only opens the button's ContextMenu.
            btnAdd.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// 이름 변경 시 새로고침 되는 이벤트
        /// </summary>
        private void tbTitle_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            (DataContext as OptionViewModel).UserTitleName = tbTitle.Text;
        }

        /// <summary>
        /// Adds nothing beyond the base Window behaviour.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);
        }


        /// <summary>
        /// DMR 리스트를 항목 단위(71)로 가로 스크롤하는 이벤트
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Changes of 0 or exactly ±71 are left alone, and these include the change caused by
            // this handler's own scroll call. Example: a drag from 0 to 20 is a change of 20, so
            // offset 20 + 71 = 91 is requested, and the follow-up event with a change of 71
            // returns here.
            if (e.HorizontalChange.Equals(0) | e.HorizontalChange.Equals(71) | e.HorizontalChange.Equals(-71)) { return; }

            if (e.HorizontalChange < 0)
            {
                // A negative change steps a further 71 to the left of the new offset.
                DmrListScroll.ScrollToHorizontalOffset(e.HorizontalOffset - 71);
            }
            else if (e.HorizontalChange > 0)
            {
                DmrListScroll.ScrollToHorizontalOffset(e.HorizontalOffset + 71);
            }
        }

        /// <summary>
        /// Lets the user drag the window by this rectangle; DragMove has to run while the left
        /// mouse button is held.
        /// </summary>
        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        // ShowCannotNetworkWindow의 UI스레드 처리를 위한 델리게이트 추가
        private delegate void CannotNetworkWindowDlelgate();

        /// <summary>
        /// Shows CannotNetwork modally with this window as owner. Afterwards it re-reads network
        /// availability into IsOnline and re-enables this window.
        /// </summary>
        private void ShowCannotNetworkWindow()
        {
            // Evravel syslogTrayicon의 WindowShowComplete처럼 더블 레드박스 방지코드 추가
            if (IsShowCannotNetwork == false)
            {
                IsShowCannotNetwork = true;
                CannotNetwork cw = new CannotNetwork();
                cw.Owner = this;
                cw.ShowDialog();
                // NetworkInterface.GetIsNetworkAvailable reports whether any network connection is
                // available, so the next OK or wizard click tests the fresh value.
                OptionViewModel.IsOnline = NetworkInterface.GetIsNetworkAvailable();
                this.IsEnabled = true;
                IsShowCannotNetwork = false;
            }
        }

        private void Loading()
        {
            // Shown modeless with this window as owner; LoadingClose finds it again through
            // Application.Current.Windows.
            Loading ld = new Loading();
            ld.Owner = this;
            ld.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            ld.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            ld.Margin = new Thickness(166, 65, 0, 0);
            ld.Show();
        }

        private void LoadingClose()
        {
            // Scans every open application window and keeps the last one that is a Loading.
            WindowCollection col = Application.Current.Windows;
            Window loadingWindow = new Window();
            foreach (Window win in col)
            {
                if (win is Loading)
                {
                    loadingWindow = win as Loading;
                }
            }
            if (loadingWindow != null)
            {
                loadingWindow.Close();
            }
        }

        /// <summary>
        /// OK 버튼 처리 부분
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // If offline, shows the network dialog. If nothing changed, it ends with DialogResult
            // false. Otherwise it shows the loading window, disables this window and starts
            // OnSaveOptionStart once sharing can be confirmed.
            try
            {
                if (OptionViewModel.IsOnline == false)
                {
                    ShowCannotNetworkWindow();
                    return;
                }
                FileLogger.Instance.Log(LogLevel.Information, string.Format("{0} : {1}", "Option", "OK Button Click"));
                if (OptionViewModel.OptionStateChanged == false)
                {
                    // Setting DialogResult on a window opened with ShowDialog closes it.
                    DialogResult = false;
                    return;
                }
                else
                {
                    DMCStack.Common.SharingService SS = new DMCStack.Common.SharingService();
                    Loading();
                    this.IsEnabled = false;
                    // When sharing is already on, folder work stops and saving starts under a wait
                    // cursor. This window stays disabled and the loading window stays open;
                    // OnClose closes it.
                    if (SS.GetSharing() == true)
                    {
                        ShareFolderItemsRunnerAbort();

                        Cursor = System.Windows.Input.Cursors.Wait;
                        OptionViewModel.OnSaveOptionStart();
                    }
                    else
                    {
                        // When sharing is off, it is switched on once as a probe. If GetSharing
                        // then reports true, sharing is switched back off and saving proceeds as
                        // above. If it still reports false, this window is re-enabled, the loading
                        // window is closed and nothing is saved.
                        SS.SetSharing(true);

                        if (SS.GetSharing() == true)
                        {
                            SS.SetSharing(false);

                            ShareFolderItemsRunnerAbort();

                            Cursor = System.Windows.Input.Cursors.Wait;
                            OptionViewModel.OnSaveOptionStart();
                        }
                        else
                        {
                            this.IsEnabled = true;
                            LoadingClose();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Public exit path: stops folder work, closes the loading window and ends the dialog with
        /// a DialogResult equal to OptionStateChanged.
        /// </summary>
        public void OnClose()
        {
            try
            {
                ShareFolderItemsRunnerAbort();
                LoadingClose();
                if (OptionViewModel.OptionStateChanged == true)
                {
                    DialogResult = true;
                }
                else
                {
                    DialogResult = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// OK 버튼 누르고 CANCEL 버튼 누르면 종료 처리 부분
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cancel closes without setting DialogResult, so ShowDialog returns false. Unlike
                // option_Button_closed_Click, it does not call ShareFolderItemsRunnerAbort.
                OptionViewModel.refreshOn = false;
                FileLogger.Instance.Log(LogLevel.Information, "Option : Option Cancel Button Click");
                Close();
            }
            catch { }
        }

        ~OptionView()
        {
        }

        /// <summary>
        /// DMS의 쉐어링 상태 체크
        /// DMS 가 Uncheck된 상태 에서 마법사 클릭 한 후 DMS Check 위치로 바뀔 경우 만 처리 
        /// DMS 의 상태가 바뀌고 DMR_ViewModel에서 DMR의 상태변경을 했어도 Check가 꺼진 상태 면, 마법사에 DMS가 set이 되어 있어도 off 상태
        /// </summary>
        private void ChangeSharingStatus()
        {
            // result is true when isRepeat is set or the before and after DMS statuses differ.
            // Example: before false and after true gives true; if no renderer in DmrItemList then
            // has SharingStatus true, GetShareingService is called.
            bool result = false;
            if (Evravel.ViewModels.OptionViewModel.isRepeat == true)
            {
                result = true;
            }
            else if (Evravel.ViewModels.OptionViewModel.isDMSBeforeStatus != Evravel.ViewModels.OptionViewModel.isDMSAfterStatus)
            {
                result = true;
            }

            if (result == true && Evravel.ViewModels.OptionViewModel.isDMSAfterStatus == true)
            {
                // DMR에서 DMS를 체크해야하는 필요성 체크 
                bool sharestate = false;
                foreach (Evravel.Models.RendererItem item in OptionViewModel.DmrItemList)
                {
                    if (item.SharingStatus == true)
                    {
                        sharestate = true;
                        break;
                    }
                }

                if (sharestate == false) // DMS가 disable 또는 (enable & sharingstatus 가 false)
                {
                    OptionViewModel.GetShareingService();
                }
            }
            // These are static fields of OptionViewModel. All three are cleared on every call,
            // whatever the outcome, so the next wizard run starts from false.
            Evravel.ViewModels.OptionViewModel.isDMSAfterStatus = false;
            Evravel.ViewModels.OptionViewModel.isDMSBeforeStatus = false;
            Evravel.ViewModels.OptionViewModel.isRepeat = false;
        }

        /// <summary>
        /// WMP Wizard 설정 DMS
        /// </summary>
        private void btnDMS_Click(object sender, RoutedEventArgs e)
        {
            // Records the DMS setting before and after the modal wizard so ChangeSharingStatus can
            // compare the two.
            if (OptionViewModel.IsOnline == true)
            {
                // 설치되어 있는지 확인
                Evravel.ViewModels.OptionViewModel.isDMSBeforeStatus = csCommon.isSetDMSSetting();
                this.wiz = new Evravel.Wizard.WizardMain();

                wiz.StartType = "DMS";
                wiz.Owner = this;
                // ShowDialog blocks until the wizard closes, and the status labels are refreshed
                // only after that.
                wiz.ShowDialog();

                // 버튼 이미지를 바꾸기 위해 이 함수 사용
                WizardMainSetting();

                Evravel.ViewModels.OptionViewModel.isDMSAfterStatus = csCommon.isSetDMSSetting();

                // 마법사에서 MetroUI로 DMS 체크하는 것이 실패했을 경우 
                if (Evravel.ViewModels.OptionViewModel.isDMSAfterStatus == false)
                {
                    // When the after-status is false, the sharing service is queried again
                    // directly and ChangeSharingStatus is skipped, so its static flags keep their
                    // current values.
                    OptionViewModel.GetShareingService();
                }
                else
                {
                    ChangeSharingStatus();
                }

                // For each renderer in RendererListManager, pushes back the first DmrItemList
                // entry with the same MacAddress; the inner break stops at that first match.
                foreach (Evravel.Models.RendererItem item in Evravel.ViewUtils.RendererListManager.Instance.GetRendererItems())
                {
                    foreach (Evravel.Models.RendererItem optItem in OptionViewModel.DmrItemList)
                    {
                        if (item.MacAddress == optItem.MacAddress)
                        {
                            Evravel.ViewUtils.RendererListManager.Instance.UpdataRendererItem(optItem);
                            break;
                        }
                    }
                }
            }
            else
            {
                ShowCannotNetworkWindow();
            }

        }
        /// <summary>
        /// WMP Wizard 설정 DMR
        /// </summary>
        private void btnDMR_Click(object sender, RoutedEventArgs e)
        {
            // The DMR and ST wizards only refresh the labels; they leave the DMS flags and the
            // renderer list untouched.
            if (OptionViewModel.IsOnline == true)
            {
                this.wiz = new Evravel.Wizard.WizardMain();
                wiz.StartType = "DMR";
                wiz.Owner = this;
                wiz.ShowDialog();
                // 버튼 이미지를 바꾸기 위해 이 함수 사용
                WizardMainSetting();
            }
            else
            {
                ShowCannotNetworkWindow();
            }
        }
        /// <summary>
        /// WMP Wizard 설정 S.T
        /// </summary>
        private void btnST_Click(object sender, RoutedEventArgs e)
        {
            if (OptionViewModel.IsOnline == true)
            {
                this.wiz = new Evravel.Wizard.WizardMain();

                wiz.StartType = "ST";
                wiz.Owner = this;
                wiz.ShowDialog();
                // 버튼 이미지를 바꾸기 위해 이 함수 사용
                WizardMainSetting();
            }
            else
            {
                ShowCannotNetworkWindow();
            }
        }

        /// <summary>
        /// WizardMain Setting
        /// </summary>
        private void btnWizardSetting_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as btnDMS_Click, with StartType ALL.
            if (OptionViewModel.IsOnline == true)
            {
                Evravel.ViewModels.OptionViewModel.isDMSBeforeStatus = csCommon.isSetDMSSetting();
                this.wiz = new Evravel.Wizard.WizardMain();

                wiz.StartType = "ALL";
                wiz.Owner = this;
                wiz.ShowDialog();

                // 버튼 이미지를 바꾸기 위해 이 함수 사용
                WizardMainSetting();

                Evravel.ViewModels.OptionViewModel.isDMSAfterStatus = csCommon.isSetDMSSetting();

                // 마법사에서 MetroUI로 DMS 체크하는 것이 실패했을 경우 
                if (Evravel.ViewModels.OptionViewModel.isDMSAfterStatus == false)
                {
                    OptionViewModel.GetShareingService();
                }
                else
                {
                    ChangeSharingStatus();
                }

                foreach (Evravel.Models.RendererItem item in Evravel.ViewUtils.RendererListManager.Instance.GetRendererItems())
                {
                    foreach (Evravel.Models.RendererItem optItem in OptionViewModel.DmrItemList)
                    {
                        if (item.MacAddress == optItem.MacAddress)
                        {
                            Evravel.ViewUtils.RendererListManager.Instance.UpdataRendererItem(optItem);
                            break;
                        }
                    }
                }
            }
            else
            {
                ShowCannotNetworkWindow();
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab is swallowed, so focus does not move between controls with it. Alt keys, and
            // combinations reported as Key.System, are also marked handled.
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }

            if (e.Key == Key.System || e.Key == Key.LeftAlt || e.Key == Key.RightAlt)
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// MyComputer TreeView의 선택 Item이 변경되는 이벤트
        /// </summary>
        private void tvMyComputer_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Selecting in tvMyComputer clears the selection in tvShareFolder, so only one tree
            // holds a selection at a time. The other handler is detached while clearing, so
            // clearing does not trigger a cross-clear back into this tree.
            if (tvShareFolder.SelectedItem != null)
            {
                tvShareFolder.SelectedItemChanged -= tvShareFolder_SelectedItemChanged;

                try
                {
                    (tvShareFolder.SelectedItem as ShareFolderItem).IsSelected = false;
                }
                catch { }

                tvShareFolder.SelectedItemChanged += tvShareFolder_SelectedItemChanged;
            }
            // Both buttons are refreshed, because clearing the other tree's selection affects
            // Remove as well.
            IsEnabledAddButton();
            IsEnabledRemoveButton();
        }

        /// <summary>
        /// ShareFolder TreeView의 선택 Item이 변경되는 이벤트
        /// </summary>
        private void tvShareFolder_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Mirror of tvMyComputer_SelectedItemChanged, clearing the selection in tvMyComputer
            // instead.
            if (tvMyComputer.SelectedItem != null)
            {
                tvMyComputer.SelectedItemChanged -= tvMyComputer_SelectedItemChanged;

                try
                {
                    (tvMyComputer.SelectedItem as ShareFolderItem).IsSelected = false;
                }
                catch { }

                tvMyComputer.SelectedItemChanged += tvMyComputer_SelectedItemChanged;
            }
            IsEnabledAddButton();
            IsEnabledRemoveButton();
        }

        /// <summary>
        /// 선택한 Item이 있어야만 Add 버튼 활성화 하는 부분
        /// </summary>
        private void IsEnabledAddButton()
        {
            try
            {
                // Add depends only on tvMyComputer having a selection.
                if (tvMyComputer.SelectedItem == null)
                {
                    btnAdd.Foreground = new SolidColorBrush(Colors.LightGray);
                    btnAdd.IsEnabled = false;
                }
                else
                {
                    btnAdd.Foreground = new SolidColorBrush(Colors.Black);
                    btnAdd.IsEnabled = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// 선택한 Item이 없거나 상위 항목이 없는(root) 경우 Remove 버튼을 비활성화 하는 부분
        /// </summary>
        private void IsEnabledRemoveButton()
        {
            try
            {
                // Remove needs a selected ShareFolderItem whose Parent is not null. Example: a
                // top-level item with a null Parent keeps Remove disabled, while a folder under it
                // enables Remove.
                if (!(tvShareFolder.SelectedItem is ShareFolderItem) || (tvShareFolder.SelectedItem as ShareFolderItem).Parent == null)
                {
                    btnRemove.Foreground = new SolidColorBrush(Colors.LightGray);
                    btnRemove.IsEnabled = false;
                }
                else
                {
                    btnRemove.Foreground = new SolidColorBrush(Colors.Black);
                    btnRemove.IsEnabled = true;
                }
            }
            catch { }
        }
    }
}
