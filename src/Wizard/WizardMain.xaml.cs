/*
 * Runs a step-by-step settings window that covers up to three setting groups, DMS, DMR and ST,
 * followed by a final page. At each step it shows either a group's main page or one of that
 * group's numbered sub-pages. Position is held in two counters: StartMainPage picks the group (0
 * DMS, 1 DMR, 2 ST, 3 final), and SubPage picks the page within it, with 0 meaning the main page.
 * The Prev and Next buttons and the arrow keys change SubPage and then call PreviousPage or
 * NextPage. Those methods read the static flags and setting checks on csCommon, choose the element
 * to show, and can jump to a neighbouring group by resetting both counters and calling themselves
 * again. Window_Loaded must run first, because it creates the view model every step writes to and
 * decides whether the wizard covers one group or all of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DMCStack.Utils;
using Evravel.ViewModels;
using Evravel.Properties;
using Localization;
using Microsoft.Win32;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Evravel.Wizard
{
	/// <summary>
	/// WizardMain.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class WizardMain : Window
	{
		private ILog Logger = FileLogger.Instance;

		/// <summary>
		/// Set by the caller before the window loads. When true, the window shows in the taskbar,
		/// the value is passed to the DMS setting call, and finishing DMS also marks every DMR
		/// entry in DmrItemList.xml as shared.
		/// </summary>
		public bool Taskbar = false;
		/// <summary>
		/// "DMS", "DMR" and "ST" limit the wizard to that one group. Any other value runs every
		/// group, starting at DMS.
		/// </summary>
		public string StartType = "ALL";

		/// <summary>
		/// True when StartType picked a single group. The main page then offers the finish label
		/// directly, and the wizard does not move on to other groups.
		/// </summary>
		private bool bStartSelect = false;
		private Subtitle.HomeGroup hg = new Evravel.Subtitle.HomeGroup();
		private csCommon common = new csCommon();
		private int StartMainPage;
		private int SubPage;
		/// <summary>
		/// hg.IsMember() result captured at load, in ST or all-groups mode only; otherwise it stays
		/// false. Later membership checks are compared with it to detect a change.
		/// </summary>
		private bool bHomeGroupStute = false;
		/// <summary>
		/// Latches true once membership differs from the value captured at load, and is never
		/// cleared. On finish it triggers the restart question.
		/// </summary>
		private bool bHomeGroupCheck = false;
		/// <summary>
		/// Once ST sub-pages have been shown, this keeps them showing even after membership and the
		/// ST setting both pass, so the remaining sub-pages can still be stepped through. Showing
		/// any main page clears it.
		/// </summary>
		private bool bViewContinuSTSubPage = false;
		/// <summary>
		/// Chosen from four arrays on the csCommon instance, depending on
		/// csCommon.bCheckJoinHomeGroup and on single-group mode.
		/// </summary>
		private System.Windows.UIElement[] WIZARD_SUBPAGE_ST;
		private System.Windows.UIElement[] WIZARD_SUBPAGE_DMR;
		private System.Windows.UIElement UI;
		private Color FontColor;
		/// <summary>
		/// Green for "set" and red for "not set" status text.
		/// </summary>
		private Color FontColor_Set = Color.FromRgb(91, 180, 20);
		private Color FontColor_NotSet = Color.FromRgb(225, 94, 60);
		BitmapImage bitmapMenuEnable = new BitmapImage(new Uri(@"..\images\wizard_Images\w_t_enable.png", UriKind.Relative));
		BitmapImage bitmapMenuOver = new BitmapImage(new Uri(@"..\images\wizard_Images\w_t_over.png", UriKind.Relative));
		BitmapImage bitmapDot = new BitmapImage(new Uri(@"..\images\wizard_Images\w_i_dot.png", UriKind.Relative));
		BitmapImage bitmapCheck = new BitmapImage(new Uri(@"..\images\wizard_Images\w_i_check.png", UriKind.Relative));
		BitmapImage bitmapArrow = new BitmapImage(new Uri(@"..\images\wizard_Images\w_i_arrow3.png", UriKind.Relative));

		public WizardMain()
		{
			InitializeComponent();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Logger.Log(LogLevel.ALL, "Wizard: End- x Button click");
			this.Close();
		}
		private void btnPrev_Click(object sender, RoutedEventArgs e)
		{
			// Decremented before PreviousPage runs, so PreviousPage receives the index of the page
			// to show. From a main page this yields -1, which PreviousPage turns into a jump to an
			// earlier group.
			SubPage--;
			PreviousPage();
		}
		private void btnNext_Click(object sender, RoutedEventArgs e)
		{
			// The group's stored choice is applied only when leaving its main page, so each
			// setting is written once per visit. StartMainPage 3 has no setting to apply.
			if (SubPage == 0)
			{
				switch (StartMainPage)
				{
					case 0:
						Logger.Log(LogLevel.ALL, "Wizard: Auto Setting- Start(DMS) => " + csCommon.DMSSettingValue.ToString());
						csCommon.SetDMSSetting(csCommon.DMSSettingValue, Taskbar);
						Logger.Log(LogLevel.ALL, "Wizard: Auto Setting- End(DMS)");
						break;
					case 1:
						Logger.Log(LogLevel.ALL, "Wizard: Auto Setting- Start(DMR) => " + csCommon.DMRSettingValue.ToString());
						csCommon.SetDMRSetting(csCommon.DMRSettingValue);
						Logger.Log(LogLevel.ALL, "Wizard: Auto Setting- End(DMR)");
						break;
					case 2:
						Logger.Log(LogLevel.ALL, "Wizard: Auto Setting- Start(ST) => " + csCommon.STSettingValue.ToString());
						csCommon.SetSTSetting(csCommon.STSettingValue);
						Logger.Log(LogLevel.ALL, "Wizard: Auto Setting- End(ST)");
						break;
				}
			}
			// The finish path is chosen by comparing the button's label text with the finish
			// resource string. The label that NextPage or PreviousPage last set therefore decides
			// between finishing and advancing.
			if ((this.DataContext as WizardViewModel).ButtonNextAndComplete == Properties.Resources.resource_str_Wi_SetEnd.ToString())
			{
				bool bSetOk = false;
				bool bBtnActivate = false;
				switch (StartMainPage)
				{
					case 0:
						bSetOk = csCommon.isSetDMSSetting();
						Logger.Log(LogLevel.ALL, "Wizard: Auto Setting Check- DMSSettingValue=" + csCommon.DMSSettingValue.ToString() + ",isSetDMSSetting()=" + bSetOk.ToString());
						// Choosing not to enable the group lets the wizard finish. Otherwise
						// finishing needs a passing check. For example, DMSSettingValue true with
						// isSetDMSSetting() false gives false, and the wizard advances to the DMS
						// sub-pages instead.
						bBtnActivate = (csCommon.DMSSettingValue == false) ? true : bSetOk;
						break;
					case 1:
						// Every process named "wmplayer" is killed before the DMR setting is
						// checked. A failure to kill one process is ignored, and the loop
						// continues.
						System.Diagnostics.Process[] processlist = System.Diagnostics.Process.GetProcessesByName("wmplayer");
						foreach (System.Diagnostics.Process process in processlist)
						{
							try
							{
								process.Kill();
							}
							catch (Exception)
							{
							}
						}
						bSetOk = csCommon.isSetDMRSetting();
						Logger.Log(LogLevel.ALL, "Wizard: Auto Setting Check- DMRSettingValue=" + csCommon.DMRSettingValue.ToString() + ",isSetDMRSetting()=" + bSetOk.ToString());
						bBtnActivate = (csCommon.DMRSettingValue == false) ? true : bSetOk;
						break;
					case 2:
						bSetOk = csCommon.isSetSTSetting();
						Logger.Log(LogLevel.ALL, "Wizard: Auto Setting Check- STSettingValue=" + csCommon.STSettingValue.ToString() + ",isSetSTSetting()=" + bSetOk.ToString()
							+ ", " + "hg.IsMember()=" + hg.IsMember().ToString());
						// ST counts as done only when both the setting check and home group
						// membership pass.
						bBtnActivate = (csCommon.STSettingValue == false) || (bSetOk && hg.IsMember()) ? true : false;
						break;
					case 3:
						bBtnActivate = true;
						break;
				}

				if (bBtnActivate)
				{
					Logger.Log(LogLevel.ALL, "Wizard: Check- bHomeGroupCheck=" + bHomeGroupCheck.ToString());
					// The restart question appears only if home group membership changed while the
					// wizard was open. Answering No just closes the window.
					if (bHomeGroupCheck)
					{
						string strRestart_Guide = Properties.Resources.resource_str_Wi_Restart_Msg1;
						string strRestart_Msg = Properties.Resources.resource_str_WiO_RestartQ;

						MessageBoxResult mRestart;
						mRestart = MessageBox.Show(strRestart_Guide + Environment.NewLine + strRestart_Msg, Properties.Resources.resource_str_EvraVelTitle, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
						if (mRestart == MessageBoxResult.Yes)
						{
							Logger.Log(LogLevel.ALL, "Wizard: End- Rebooting");
							csCommon.RebootStart();
						}
						else
						{
							Logger.Log(LogLevel.ALL, "Wizard: End");
							this.Close();
						}
					}
					else
					{
						Logger.Log(LogLevel.ALL, "Wizard: End");
						this.Close();
					}
				}
				else
				{
					// The setting is not done. From a sub-page the window closes; from the main
					// page it moves to the first sub-page so the guidance pages are shown.
					if (SubPage >= 1)
					{
						Logger.Log(LogLevel.ALL, "Wizard: End");
						this.Close();
					}
					else
					{
						SubPage++;
						NextPage();
					}
				}
			}
			else
			{
				SubPage++;
				NextPage();
			}
		}
		/// <summary>
		/// Runs once when the window loads and prepares the first page.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			SetWizardViewed();
			// Must be assigned before NextPage, because every page step casts DataContext to
			// WizardViewModel and writes to it.
			this.DataContext = new WizardViewModel();
			if (Taskbar)
			{
				ShowInTaskbar = true;
			}
			btnNext.FocusVisualStyle = null;
			btnPrev.FocusVisualStyle = null;
			btnClose.FocusVisualStyle = null;
			// Absolute folder of culture-specific wizard images, built from a path relative to the
			// working directory plus the current UI culture name.
			csCommon.ImagePath = Path.GetFullPath((@".\images\wizard\" + LocalizationManager.UICulture + @"\"));
			csCommon.bCheckJoinHomeGroup = false; //방화벽 정책공유 스트리밍 설정창(Wizard에서는 동일 네트워크 상에 홈그룹만 검사하므로 설정 불필요)

			SubBG.Margin = new Thickness(29, 0, 0, 0);
			Logger.Log(LogLevel.ALL, "Wizard: Start-" + StartType.ToString());
			// A single-group start hides the other two groups' dot and text and moves the chosen
			// group's items to the left position (margins 41 and 63).
			switch (StartType)
			{
				case "DMS":
					DMRdot.Visibility = System.Windows.Visibility.Hidden;
					DMRTextBlack.Visibility = System.Windows.Visibility.Hidden;
					STdot.Visibility = System.Windows.Visibility.Hidden;
					STTextBlack.Visibility = System.Windows.Visibility.Hidden;
					StartMainPage = 0;
					bStartSelect = true;
					break;
				case "DMR":
					DMRdot.Margin = new Thickness(41, 0, 0, 0);
					DMRTextBlack.Margin = new Thickness(63, 0, 0, 0);
					DMSdot.Visibility = System.Windows.Visibility.Hidden;
					DMSTextBlack.Visibility = System.Windows.Visibility.Hidden;
					STdot.Visibility = System.Windows.Visibility.Hidden;
					STTextBlack.Visibility = System.Windows.Visibility.Hidden;
					StartMainPage = 1;
					bStartSelect = true;
					break;
				case "ST":
					bHomeGroupStute = hg.IsMember();
					STdot.Margin = new Thickness(41, 0, 0, 0);
					STTextBlack.Margin = new Thickness(63, 0, 0, 0);
					DMSdot.Visibility = System.Windows.Visibility.Hidden;
					DMSTextBlack.Visibility = System.Windows.Visibility.Hidden;
					DMRdot.Visibility = System.Windows.Visibility.Hidden;
					DMRTextBlack.Visibility = System.Windows.Visibility.Hidden;
					StartMainPage = 2;
					bStartSelect = true;
					break;
				default:
					bHomeGroupStute = hg.IsMember();
					StartMainPage = 0;
					break;
			}
			// Publishes single-group mode on csCommon for code outside this window.
			csCommon.SELECTTYPE = bStartSelect;

			//제일 처음 나오는 ST SubPage 설정
			if (bStartSelect)
			{
				WIZARD_SUBPAGE_ST = common.WIZARD_SUBPAGE_ST_CREATE_SELECT;
			}
			else
			{
				WIZARD_SUBPAGE_ST = common.WIZARD_SUBPAGE_ST_CREATE;
			}

			// With SubPage 0, NextPage shows the main page of StartMainPage.
			SubPage = 0;
			NextPage();
		}
		/// <summary>
		/// Navigates the embedded browser to csCommon.GetWebPageURL() only when no WpadLastNetwork
		/// value could be read under the current user's internet settings.
		/// </summary>
		private void WebPageConnect()
		{
			string strNetwork = string.Empty;
			string strURLName;


			try
			{
				RegistryKey wpadKey = Registry.CurrentUser;
				using (wpadKey = wpadKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Wpad", RegistryKeyPermissionCheck.ReadSubTree))
				{
					if (wpadKey != null)
					{
						// If the value is absent, GetValue returns null and ToString throws. The
						// exception is caught, strNetwork stays empty, and navigation still
						// happens.
						strNetwork = wpadKey.GetValue("WpadLastNetwork").ToString();
					}
				}
			}
			catch (Exception) { }

			if (strNetwork == "")
			{
				strURLName = csCommon.GetWebPageURL();
				if (strURLName != "")
				{
					try
					{
						// A malformed URL throws here. The exception is swallowed and the browser
						// stays where it was.
						Uri url = new Uri(strURLName);
						webBrowser1.Navigate(url);
					}
					catch (Exception) { }
				}
			}
		}
		/// <summary>
		/// Refreshes the three status labels, then marks the menu item for iPage as current. Each
		/// status check has its own try block, so one failing check does not stop the other labels
		/// from updating.
		/// </summary>
		private void WizardMainSetting(int iPage)
		{
			string str;
			string strSet = Properties.Resources.resource_str_WiO_Set.ToString();
			string strNotSet = Properties.Resources.resource_str_WiO_NotSet.ToString();

			try
			{
				if (csCommon.isSetDMSSetting())
				{
					Logger.Log(LogLevel.ALL, "Wizard: isSetDMSSetting()= true");
					str = strSet;
					FontColor = FontColor_Set;
				}
				else
				{
					Logger.Log(LogLevel.ALL, "Wizard: isSetDMSSetting()= false");
					str = strNotSet;
					FontColor = FontColor_NotSet;
				}
				DMSString.Foreground = new SolidColorBrush(FontColor);
				DMSString.Text = str;
			}
			catch { }

			try
			{
				if (csCommon.isSetDMRSetting())
				{
					Logger.Log(LogLevel.ALL, "Wizard: isSetDMRSetting()= true");
					str = strSet;
					FontColor = FontColor_Set;
				}
				else
				{
					Logger.Log(LogLevel.ALL, "Wizard: isSetDMRSetting()= false");
					str = strNotSet;
					FontColor = FontColor_NotSet;
				}
				DMRString.Foreground = new SolidColorBrush(FontColor);
				DMRString.Text = str;
			}
			catch { }

			try
			{
				// ST shows as set only when the ST setting check and home group membership both
				// pass. Any other combination shows as not set.
				if (csCommon.isSetSTSetting())
				{
					if (hg.IsMember())
					{
						Logger.Log(LogLevel.ALL, "Wizard: isSetSTSetting()= true && IsMember = ture");
						str = strSet;
						FontColor = FontColor_Set;
					}
					else
					{
						Logger.Log(LogLevel.ALL, "Wizard: isSetSTSetting()=" + csCommon.isSetSTSetting().ToString() + "&& IsMember =" + hg.IsMember().ToString());
						str = strNotSet;
						FontColor = FontColor_NotSet;
					}
				}
				else
				{
					Logger.Log(LogLevel.ALL, "Wizard: isSetSTSetting()=" + csCommon.isSetSTSetting().ToString() + "&& IsMember =" + hg.IsMember().ToString());
					str = strNotSet;
					FontColor = FontColor_NotSet;
				}
				STString.Foreground = new SolidColorBrush(FontColor);
				STString.Text = str;
			}
			catch { }

			// The current item gets font size 16 and the others 14. In all-groups mode, earlier
			// items get the check image, the current item the arrow, and later items the dot,
			// while SubBG slides to 29, 274 or 519. In single-group mode SubBG stays at 29 because
			// only one item is visible.
			switch (iPage)
			{
				case 0:
					DMSTextBlack.FontSize = 16;
					DMRTextBlack.FontSize = 14;
					STTextBlack.FontSize = 14;
					if (bStartSelect)
					{
						SubBG.Margin = new Thickness(29, 0, 0, 0);
						DMSdot.Source = bitmapArrow;
						DMRdot.Source = bitmapDot;
						STdot.Source = bitmapDot;
					}
					else
					{
						SubBG.Margin = new Thickness(29, 0, 0, 0); ;
						DMSdot.Source = bitmapArrow;
						DMRdot.Source = bitmapDot;
						STdot.Source = bitmapDot;
					}
					break;
				case 1:
					DMSTextBlack.FontSize = 14;
					DMRTextBlack.FontSize = 16;
					STTextBlack.FontSize = 14;
					if (bStartSelect)
					{
						SubBG.Margin = new Thickness(29, 0, 0, 0); ;
						DMSdot.Source = bitmapDot;
						DMRdot.Source = bitmapArrow;
						STdot.Source = bitmapDot;
					}
					else
					{
						SubBG.Margin = new Thickness(274, 0, 0, 0); ;
						DMSdot.Source = bitmapCheck;
						DMRdot.Source = bitmapArrow;
						STdot.Source = bitmapDot;
					}
					break;
				case 2:
					DMSTextBlack.FontSize = 14;
					DMRTextBlack.FontSize = 14;
					STTextBlack.FontSize = 16;
					if (bStartSelect)
					{
						SubBG.Margin = new Thickness(29, 0, 0, 0); ;
						DMSdot.Source = bitmapDot;
						DMRdot.Source = bitmapDot;
						STdot.Source = bitmapArrow;
					}
					else
					{
						SubBG.Margin = new Thickness(519, 0, 0, 0); ;
						DMSdot.Source = bitmapCheck;
						DMRdot.Source = bitmapCheck;
						STdot.Source = bitmapArrow;
					}
					break;
				case 3:
					DMSTextBlack.FontSize = 14;
					DMRTextBlack.FontSize = 14;
					STTextBlack.FontSize = 14;
					// The final page hides the highlight and checks all three items.
					SubBG.Visibility = System.Windows.Visibility.Hidden;
					DMSdot.Source = bitmapCheck;
					DMRdot.Source = bitmapCheck;
					STdot.Source = bitmapCheck;
					break;
			}
		}

		/// <summary>
		/// Chooses and shows the page for the current counters. When a group has nothing left to
		/// show, it moves the counters forward and calls itself again. If UI ends up null, the
		/// frame keeps its current content.
		/// </summary>
		private void NextPage()
		{
			UI = null;

			if (SubPage == 0)
			{
				// Main pages are indexed by StartMainPage, 0 through 3.
				UI = common.WIZARD_MAINPAGE[StartMainPage];

				switch (StartMainPage)
				{
					case 0:
						// Clearing the group's SUBPAGE_SHOW flag tells PreviousPage that its
						// sub-pages have not been shown since this main page appeared.
						csCommon.DMS_SUBPAGE_SHOW = false;
						break;
					case 1:
						csCommon.DMR_SUBPAGE_SHOW = false;
						break;
					case 2:
						csCommon.ST_SUBPAGE_SHOW = false;
						(this.DataContext as WizardViewModel).SetHomeGroup = System.Windows.Visibility.Hidden;
						(this.DataContext as WizardViewModel).SetHomeGroup_Select = System.Windows.Visibility.Hidden;
						break;
					case 3:
						(this.DataContext as WizardViewModel).PrevButtonVisible = System.Windows.Visibility.Hidden;
						break;
				}

				if (bStartSelect)
				{
					(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_SetEnd.ToString();
					if (bStartSelect)
						(this.DataContext as WizardViewModel).PrevButtonVisible = System.Windows.Visibility.Hidden;
				}
				else
				{
					if (StartMainPage == 3) //Last Page
						(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_SetEnd.ToString();
					else
						(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();

					// Prev is hidden on the very first page and on the final page.
					if ((StartMainPage == 0 && SubPage == 0) || StartMainPage == 3)
						(this.DataContext as WizardViewModel).PrevButtonVisible = System.Windows.Visibility.Hidden;
					else
						(this.DataContext as WizardViewModel).PrevButtonVisible = System.Windows.Visibility.Visible;
				}
				bViewContinuSTSubPage = false;//홈그룹에 계속 연결됨 체크박스를 다시 보기 위임..
				MenuSelecting(StartMainPage);
			}
			else
			{
				switch (StartMainPage)
				{
					case 0: //DMS
						// A DMS sub-page is shown only when the index is within the array, the
						// setting is still not applied, and the user chose to enable it. With 3
						// sub-pages, SubPage 3 passes the check and shows element 2.
						if (common.WIZARD_SUBPAGE_DMS.Length >= SubPage && (csCommon.isSetDMSSetting() == false && csCommon.DMSSettingValue))
						{
							csCommon.DMS_SUBPAGE_SHOW = true;
							UI = common.WIZARD_SUBPAGE_DMS[SubPage - 1];
							(this.DataContext as WizardViewModel).PrevButtonVisible = System.Windows.Visibility.Visible;
							// In single-group mode the last DMS sub-page turns Next into finish.
							if (bStartSelect && common.WIZARD_SUBPAGE_DMS.Length == SubPage)
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_SetEnd.ToString();
							else if (WIZARD_SUBPAGE_ST.Length == SubPage)
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_SetEnd.ToString();
							else
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
						}
						else
						{

							if (csCommon.isSetDMSSetting())
							{
								// After DMS is set from a taskbar start, every DMRList/DMR node
								// gets SharingStatus "True", and the file is saved. Any failure,
								// such as a node without that attribute, is swallowed, and the
								// file is then not saved.
								if (Taskbar) //taskbar에서 Start한경우
								{
									// 서버 쉐어 자동 설정
									string sDMPath1 = DMCStack.Utils.UserSettings.Instance.UserApplicationDirectory + "\\DmrItemList.xml";
									System.Xml.XmlDocument sDoc = new System.Xml.XmlDocument();
									System.Xml.XmlNodeList dmrNodes = null;
									if (File.Exists(sDMPath1))
									{
										try
										{
											sDoc.Load(sDMPath1);
											dmrNodes = sDoc.SelectNodes("//DMRList/DMR");
											foreach (System.Xml.XmlNode node in dmrNodes)
											{
												node.Attributes["SharingStatus"].Value = true.ToString();
											}
											sDoc.Save(sDMPath1);
										}
										catch { }
									}
								}
							}
							// In all-groups mode the wizard moves on to the DMR main page. In
							// single-group mode UI stays null, so the current page remains.
							if (!bStartSelect)
							{
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
								StartMainPage = 1;//DMS완료했을때 1페이지로..
								SubPage = 0;
								NextPage();
							}
						}
						break;
					case 1: //DMR
						// Copied into the field so PreviousPage can index the same DMR array.
						WIZARD_SUBPAGE_DMR = common.WIZARD_SUBPAGE_DMR;
						if (WIZARD_SUBPAGE_DMR.Length >= SubPage && (csCommon.isSetDMRSetting() == false && csCommon.DMRSettingValue))
						{
							csCommon.DMR_SUBPAGE_SHOW = true;
							UI = WIZARD_SUBPAGE_DMR[SubPage - 1];
							(this.DataContext as WizardViewModel).PrevButtonVisible = System.Windows.Visibility.Visible;
							if (bStartSelect && WIZARD_SUBPAGE_DMR.Length == SubPage)
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_SetEnd.ToString();
							else
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
						}
						else
						{
							if (!bStartSelect)
							{
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
								StartMainPage = 2;
								SubPage = 0;
								NextPage();
							}
						}
						break;
					case 2: //ST
						//홈그룹이 없을때 홈그룹참여 서브페이지 설정
						if (csCommon.bCheckJoinHomeGroup)
						{
							if (bStartSelect)
							{
								WIZARD_SUBPAGE_ST = common.WIZARD_SUBPAGE_ST_JOIN_SELECT;
							}
							else
							{ 
								WIZARD_SUBPAGE_ST = common.WIZARD_SUBPAGE_ST_JOIN;
							}
						}
						else
						{
							if (bStartSelect)
							{
								WIZARD_SUBPAGE_ST = common.WIZARD_SUBPAGE_ST_CREATE_SELECT;
							}
							else
							{
								WIZARD_SUBPAGE_ST = common.WIZARD_SUBPAGE_ST_CREATE;
							}
						}

						if (csCommon.STSettingValue && WIZARD_SUBPAGE_ST.Length >= SubPage)
						{
							//홈그룹에 참여하지 않았거나, 홈그룹참여가 되어있지 않은 상태에는 무조건 홈그룹참여화면을 보여준다.
							if ((hg.IsMember() == false || csCommon.isSetSTSetting() == false) || bViewContinuSTSubPage == true)
							{
								// Latches sub-page mode for ST; see the field's comment.
								bViewContinuSTSubPage = true;
								csCommon.ST_SUBPAGE_SHOW = true;
								UI = WIZARD_SUBPAGE_ST[SubPage - 1];
								(this.DataContext as WizardViewModel).PrevButtonVisible = System.Windows.Visibility.Visible;
								// A change in membership since load latches bHomeGroupCheck, which
								// shows the home group notice and later prompts a restart.
								if (hg.IsMember() != bHomeGroupStute)
									bHomeGroupCheck = true;

								if (bHomeGroupCheck)
									(this.DataContext as WizardViewModel).SetHomeGroup_Select = System.Windows.Visibility.Visible;
								else
									(this.DataContext as WizardViewModel).SetHomeGroup_Select = System.Windows.Visibility.Hidden;

								if (bStartSelect && WIZARD_SUBPAGE_ST.Length == SubPage)
									(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_SetEnd.ToString();
								else
									(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();

							}
							else
							{
								if (hg.IsMember() != bHomeGroupStute)
									bHomeGroupCheck = true;

								if (bHomeGroupCheck)
									(this.DataContext as WizardViewModel).SetHomeGroup = System.Windows.Visibility.Visible;
								else
									(this.DataContext as WizardViewModel).SetHomeGroup = System.Windows.Visibility.Hidden;

								// ST is finished. The wizard goes to the final page in all-groups
								// mode, or in single-group mode when membership changed; otherwise
								// it stays on the current page.
								if (!bStartSelect || hg.IsMember() != bHomeGroupStute)
								{
									(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
									StartMainPage = 3;
									SubPage = 0;
									NextPage();
								}
							}
						}
						else
						{
							// Reached when ST was not chosen or the sub-pages are exhausted. The
							// same final-page rules apply.
							if (hg.IsMember() != bHomeGroupStute)
								bHomeGroupCheck = true;

							if (bHomeGroupCheck)
								(this.DataContext as WizardViewModel).SetHomeGroup = System.Windows.Visibility.Visible;
							else
								(this.DataContext as WizardViewModel).SetHomeGroup = System.Windows.Visibility.Hidden;

							if (!bStartSelect || hg.IsMember() != bHomeGroupStute)
							{
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
								StartMainPage = 3;
								SubPage = 0;
								NextPage();
							}
						}
						break;
				}
			}

			if (UI != null)
			{
				WizardFrame.Children.Clear();
				WizardFrame.Children.Add(UI);
			}
		}
		/// <summary>
		/// Steps back one page. The current element is first detached from both the frame and the
		/// window's logical tree, so it can be added again later. Crossing into an earlier group
		/// resets the counters and calls itself again.
		/// </summary>
		private void PreviousPage()
		{
			if (UI != null)
			{
				WizardFrame.Children.Remove(UI);
				this.RemoveLogicalChild(UI);
				UI = null;
			}

			if (SubPage == 0) //main page
			{
				UI = common.WIZARD_MAINPAGE[StartMainPage];

				switch (StartMainPage)
				{
					case 0:
						csCommon.DMS_SUBPAGE_SHOW = false;
						break;
					case 1:
						csCommon.DMR_SUBPAGE_SHOW = false;
						break;
					case 2:
						csCommon.ST_SUBPAGE_SHOW = false;
						break;
				}

				// In single-group mode the main page keeps the finish label and hides Prev,
				// matching NextPage.
				if (bStartSelect)
				{
					(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_SetEnd.ToString();
					if (bStartSelect)
						(this.DataContext as WizardViewModel).PrevButtonVisible = System.Windows.Visibility.Hidden;
				}
				else
				{
					(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
					if (StartMainPage == 0 && SubPage == 0)
						(this.DataContext as WizardViewModel).PrevButtonVisible = System.Windows.Visibility.Hidden;
					else
						(this.DataContext as WizardViewModel).PrevButtonVisible = System.Windows.Visibility.Visible;
				}
			}
			else
			{
				switch (StartMainPage)
				{
					case 0:
						if (csCommon.DMS_SUBPAGE_SHOW)
						{
							// A negative index means Prev was pressed on the first sub-page index,
							// so the DMS main page is shown.
							if (SubPage < 0)
							{
								StartMainPage = 0;
								SubPage = 0;
								PreviousPage();
							}
							else
							{
								UI = common.WIZARD_SUBPAGE_DMS[SubPage - 1];
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
							}
						}
						else
						{
							// DMS sub-pages were not shown, so the wizard falls back to the DMS
							// main page in all-groups mode.
							if (!bStartSelect)
							{
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
								StartMainPage = 0;
								SubPage = 0;
								PreviousPage();
							}
						}
						break;
					case 1:
						if (csCommon.DMR_SUBPAGE_SHOW)
						{
							if (SubPage < 0)
							{
								StartMainPage = 0;
								MenuSelecting(StartMainPage);
								SubPage = 0;
								PreviousPage();
							}
							else
							{
								UI = WIZARD_SUBPAGE_DMR[SubPage - 1];
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
							}
						}
						else
						{

							if (!bStartSelect)
							{
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
								// Returns to DMS, landing on its last sub-page if those sub-pages
								// were shown, otherwise on its main page. With 3 DMS sub-pages
								// this sets SubPage to 3, and the recursive call shows element 2.
								StartMainPage = 0;
								MenuSelecting(StartMainPage);
								if (csCommon.DMS_SUBPAGE_SHOW)
									SubPage = common.WIZARD_SUBPAGE_DMS.Length;
								else
									SubPage = 0;
								PreviousPage();
							}
						}
						break;
					case 2:
						if (csCommon.ST_SUBPAGE_SHOW)
						{
							if (SubPage < 0)
							{
								StartMainPage = 0;
								MenuSelecting(StartMainPage);
								SubPage = 0;
								PreviousPage();
							}
							else
							{
								UI = WIZARD_SUBPAGE_ST[SubPage - 1];
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
							}
						}
						else
						{
							// The home group notice is visible only if membership differs from the
							// value captured at load.
							if (hg.IsMember() == bHomeGroupStute)
								(this.DataContext as WizardViewModel).SetHomeGroup = System.Windows.Visibility.Hidden;
							else
								(this.DataContext as WizardViewModel).SetHomeGroup = System.Windows.Visibility.Visible;

							if (!bStartSelect || hg.IsMember() != bHomeGroupStute)
							{
								(this.DataContext as WizardViewModel).ButtonNextAndComplete = Properties.Resources.resource_str_Wi_Next.ToString();
								// Returns to DMR, landing on its last sub-page if those were
								// shown, otherwise on its main page.
								StartMainPage = 1;
								MenuSelecting(StartMainPage);
								if (csCommon.DMR_SUBPAGE_SHOW)
									SubPage = WIZARD_SUBPAGE_DMR.Length;
								else
									SubPage = 0;
								PreviousPage();
							}
						}
						break;
				}
			}
			if (UI != null)
			{
				//Create new items
				WizardFrame.Children.Clear();
				WizardFrame.Children.Add(UI);
			}
		}
		/// <summary>
		/// Refreshes the labels and highlight, then forces a layout pass so the changes appear at
		/// once.
		/// </summary>
		private void MenuSelecting(int iPage)
		{
			WizardMainSetting(iPage);
			this.UpdateLayout();
		}
		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Lets the user move the window by pressing the left button on the grid and dragging.
			this.DragMove();
		}
		/// <summary>
		/// Writes "0" to OnceWizardRun under the current user's Parameters key. If the key cannot
		/// be opened, OpenSubKey returns null, SetValue throws, and the exception is swallowed.
		/// </summary>
		public void SetWizardViewed()
		{
			try
			{
				RegistryKey hkcu = Registry.CurrentUser;
				using (RegistryKey parametersKey = hkcu.OpenSubKey(@"Software\GALRALIO\SELSALIO Media EvraVel\Parameters", true))
				{
					parametersKey.SetValue("OnceWizardRun", "0", RegistryValueKind.String);
				}
			}
			catch (Exception) { }
		}

		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			// Tab is consumed so focus does not move between controls. PageUp or Right acts as
			// Next, and PageDown or Left acts as Prev.
			if (e.Key == Key.Tab) { e.Handled = true; }

			if (e.Key == Key.PageUp || e.Key == Key.Right)
			{
				btnNext_Click(btnNext, new RoutedEventArgs());
			}

			if (e.Key == Key.PageDown || e.Key == Key.Left)
			{
				btnPrev_Click(btnNext, new RoutedEventArgs());
			}
		}

		private void webBrowser1_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
		{
			// Sets a static flag once the embedded browser finishes a navigation.
			csCommon.WebPageCompleted = true;
		}


	}
}
