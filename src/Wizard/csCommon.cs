using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Evravel.ViewUtils;
using Evravel.Wizard.Pages;
using Microsoft.Win32;

namespace Evravel.Wizard
{
	/// <summary>
	/// The wizard's shared state: the choices made on its pages, the checks and settings of media
	/// sharing (DMS), remote play (DMR) and subtitles (ST), and the pages themselves.
	/// </summary>
	public class csCommon
	{
		public enum WINDOWKIND { MEDIASTREAMING, NETWORKCENTER }

		public static bool DMSSettingValue = true;
		public static bool DMRSettingValue = true;
		public static bool STSettingValue = true;
		public static bool DMS_SUBPAGE_SHOW = false;
		public static bool DMR_SUBPAGE_SHOW = false;
		public static bool ST_SUBPAGE_SHOW = false;
		public static bool SELECTTYPE = false;				// started for one setting only (Options: DMS, DMR, ST)
		public static bool bCheckJoinHomeGroup = false;		// ST: join an existing homegroup instead of creating one
		public static bool WebPageCompleted = false;
		public static string ImagePath = "";
		public static Color FontColor_Set = Color.FromRgb(91, 180, 20);
		public static Color FontColor_NotSet = Color.FromRgb(225, 94, 60);

		public UIElement[] WIZARD_MAINPAGE = { new ucWizMainPage_1(), new ucWizMainPage_2(), new ucWizMainPage_3(), new ucWizSubPage_ST_10() };
		public UIElement[] WIZARD_SUBPAGE_DMS = { new ucWizSubPage_DMS_1() };
		public UIElement[] WIZARD_SUBPAGE_DMR = { new ucWizSubPage_DMR_3(), new ucWizSubPage_DMR_4() };
		// Started from the Options dialog the wizard never reaches WIZARD_MAINPAGE[3], so the
		// _SELECT lists end with that closing page themselves.
		public UIElement[] WIZARD_SUBPAGE_ST_JOIN = { new ucWizSubPage_ST_2(), new ucWizSubPage_ST_5(), new ucWizSubPage_ST_7(), new ucWizSubPage_ST_9() };
		public UIElement[] WIZARD_SUBPAGE_ST_JOIN_SELECT = { new ucWizSubPage_ST_2(), new ucWizSubPage_ST_5(), new ucWizSubPage_ST_7(), new ucWizSubPage_ST_9(), new ucWizSubPage_ST_10() };
		public UIElement[] WIZARD_SUBPAGE_ST_CREATE = { new ucWizSubPage_ST_2(), new ucWizSubPage_ST_11() };
		public UIElement[] WIZARD_SUBPAGE_ST_CREATE_SELECT = { new ucWizSubPage_ST_2(), new ucWizSubPage_ST_11(), new ucWizSubPage_ST_10() };

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr FindWindow(string className, string windowName);
		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);
		[DllImport("user32.dll")]
		private static extern bool ShowWindow(IntPtr hWnd, int cmdShow);

		public static bool isSetDMSSetting()
		{
			try
			{
				DMCStack.Common.SharingService sharingService = new DMCStack.Common.SharingService();
				// As a side effect, stores the current sharing state in
				// OptionProperties.Instance.EvravelStartShareingStatus; GetSharing is then called
				// again to produce the return value.
				OptionProperties.Instance.EvravelStartShareingStatus = sharingService.GetSharing();     // Sharing On/OfF

				if (sharingService.GetSharing())
					return true;
				else
					return false;
			}
			catch
			{
				return false;
			}
		}

		///  <summary>
		/// DMR : digital media render
		/// ---This part reads the registry because Media Player keeps the
		///  setting that turns media sharing on for each network
		/// </summary>
		/// <returns></returns>
		public static bool isSetDMRSetting()
		{
			try
			{
				object WpadLastNetwork;
				RegistryKey reg = Registry.CurrentUser;
				reg = reg.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Wpad");
				// The preferred-networks list is keyed by the last WPAD network name, so that name
				// is read first. If it is missing, ToString on null throws and the result is
				// false.
				WpadLastNetwork = reg.GetValue("WpadLastNetwork");

				reg = Registry.CurrentUser;
				reg = reg.OpenSubKey("Software\\Microsoft\\MediaPlayer\\Preferences\\DMR\\PreferredNetworks");
				Object IsNetworkDMR = reg.GetValue(WpadLastNetwork.ToString(), "0");

				reg = Registry.CurrentUser;
				reg = reg.OpenSubKey("Software\\Microsoft\\MediaPlayer\\Preferences");
				Object IsEnableWMPDMR = reg.GetValue("EnableWMPDMR", "0");

				// Both the per-network entry and the global EnableWMPDMR switch must be "1"; a
				// missing value counts as "0".
				if (Convert.ToString(IsNetworkDMR) == "1" && Convert.ToString(IsEnableWMPDMR) == "1")
					return true;
				else
					return false;
			}
			catch
			{
				return false;
			}
		}

		///  <summary>
		///   Check STSetting On/OFF & HomeGroup Member Or Not
		///   ---True : On and HomeGroup Member
		///   ---False : Off or Not to HoemGroup Member
		/// </summary>
		/// <returns></returns>
		public static bool isSetSTSetting()
		{
			try
			{
				Subtitle.HomeGroup HomeGroup = new Subtitle.HomeGroup();

				RegistryKey reg = Registry.CurrentUser;
				reg = reg.OpenSubKey("Software\\Microsoft\\MediaPlayer\\Preferences");

				Object IsSubtitle = reg.GetValue("LocalSAMIFilesEnabled", "0");
				Object IsCaption = reg.GetValue("ShowCaptions", "0");

				// All three must hold: local SAMI files enabled, captions shown, and home group
				// membership as HomeGroup.IsMember reports it.
				if (Convert.ToString(IsSubtitle) == "1" && Convert.ToString(IsCaption) == "1" && HomeGroup.IsMember())
					return true;
				else
					return false;
			}
			catch
			{
				return false;
			}
		}

		public static void SetDMSSetting(bool on, bool taskbar)
		{
			new DMCStack.Common.SharingService().SetSharing(on);
		}

		/// <summary>
		/// Lets Windows Media Player be played to from the network (there is nothing to undo for "no").
		/// </summary>
		public static void SetDMRSetting(bool on)
		{
			if (on)
				Subtitles.Instance.SetDMREnable();
		}

		public static void SetSTSetting(bool on)
		{
			if (on)
				Subtitles.Instance.SetCaptionEnabled();
			else
				Subtitles.Instance.SetCaptionDisabled();
		}

		public static void RebootStart()
		{
			try
			{
				Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\shutdown.exe", "/r /t 0");
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Opens the Windows media streaming options.
		/// </summary>
		public static void ShowMediaControlPanel()
		{
			Process proc = new Process();
			proc.StartInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\control.exe";
			proc.StartInfo.Arguments = "/name Microsoft.NetworkAndSharingCenter /page ShareMedia";
			proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			proc.Start();
		}

		/// <summary>
		/// Brings the Control Panel window just opened in front of the wizard: waits up to five
		/// seconds, in the background, for the window of that kind to appear.
		/// </summary>
		public static void ToTopWindow(WINDOWKIND kind)
		{
			string title = (kind == WINDOWKIND.MEDIASTREAMING) ? "Media streaming options" : "Network and Sharing Center";
			ThreadPool.QueueUserWorkItem(delegate
			{
				for (int i = 0; i < 50; i++)
				{
					IntPtr hWnd = FindWindow(null, title);
					if (hWnd != IntPtr.Zero)
					{
						ShowWindow(hWnd, 9);		// SW_RESTORE
						SetForegroundWindow(hWnd);
						return;
					}
					Thread.Sleep(100);
				}
			});
		}

		/// <summary>
		/// The web page the wizard opens when no network is known yet: the program's settings value
		/// WebPageURL, "" when there is none.
		/// </summary>
		public static string GetWebPageURL()
		{
			try
			{
				RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"Software\GALRALIO\SELSALIO Media EvraVel\Parameters");
				return Convert.ToString(reg.GetValue("WebPageURL", ""));
			}
			catch (Exception)
			{
				return "";
			}
		}
	}
}
