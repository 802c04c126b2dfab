// Stats.xaml.cs : Implementation of Application Statistic
//
using System.Runtime.InteropServices;
using System.Windows;
using System.Collections;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System;
using System.Windows.Controls.Primitives;

using Microsoft.Win32;

using System.Threading;

namespace CYSATO
{
	/// <summary>
	/// Interaction logic for Stats.xaml
	/// </summary>
	public partial class Stats : UserControl
	{
		private RegistryKey Regkey;
		/// <summary>
		/// Language index read from the registry by LoadMultiLanguages and passed to every
		/// getLanguageString call. OnClick compares the button label against a string fetched with
		/// this index, so it must be the same index that was used when the label was last set.
		/// </summary>
		private int m_iLanguage;
		#region ListView Item
		/// <summary>
		/// Cached list rows, one per supported device family. CreateStatList builds each row at
		/// most once and reuses it on every rebuild. LoadMultiLanguages uses a non-null row as its
		/// sign that the matching StatsDefine title text blocks have been filled in.
		/// </summary>
		private ListViewItem m_lvItemSpatha;
		private ListViewItem m_lvItemClaymore;
		private ListViewItem m_lvItemPugio;
		private ListViewItem m_lvItemGladiusII;
		private ListViewItem m_lvItemGladiusIIOrigin;
		private ListViewItem m_lvItemStrixImpact;
		private ListViewItem m_lvItemEvolve;
		#endregion

		#region Variable
		/// <summary>
		/// SECOND is used twice: as the timer interval (times 1000 ms) and as the amount added to
		/// m_dbStatsSecond on each tick. Elapsed time stays in seconds only while these two uses
		/// agree.
		/// </summary>
		private const int SECOND = 1;
		/// <summary>
		/// Display caps. Per-key keyboard totals stop at 999999 (six digits); mouse totals and
		/// every per-minute result stop at 9999999999 (ten digits). MAX_LIMIT_10 is beyond int
		/// range, so every StatsDefine field assigned from it must be a type wider than int.
		/// </summary>
		private const int MAX_LIMIT_6 = 999999;
		private const long MAX_LIMIT_10 = 9999999999;

		/// <summary>
		/// Product ids matched against the Device[4] entries in every switch of this class;
		/// SPATHA_USB_PID and SPATHA_WIRELESS_PID share one branch each time. A device whose id is
		/// not in this list is skipped by every switch, because none of them has a default case.
		/// </summary>
		private const int SPATHA_USB_PID = 6172;
		private const int SPATHA_WIRELESS_PID = 6180;
		private const int CLAYMORE_WIRED_PID = 6221;
		private const int PUGIO_WIRED_PID = 6214;
		private const int GLADIUSII_USB_PID = 6213;
		private const int GLADIUSII_ORIGIN_USB_PID = 6263;
		private const int STRIXIMPACT_USB_PID = 6215;
		private const int EVOLVE_USB_PID = 6235;

		/// <summary>
		/// InitTimer creates this timer disabled. OnClick starts it; OnClick or StopRecord stops
		/// it. Its Elapsed handler runs on a thread-pool thread, not on the UI thread.
		/// </summary>
		private System.Timers.Timer m_tStatsRecord;
		/// <summary>
		/// Number of timer ticks handled since the last start, one SECOND per tick; every stop path
		/// resets it to 0 at its end.
		/// </summary>
		private double m_dbStatsSecond;
		/// <summary>
		/// Despite its name, this holds the factor 60 / elapsed seconds, rounded to two decimals.
		/// The factor turns a session total into a per-minute rate. It is set and then cleared
		/// within each stop.
		/// </summary>
		private double m_dbStatsMinute;
		/// <summary>
		/// True while recording. LoadMultiLanguages reads it to pick the RECORD or STOP label after
		/// the language is reloaded.
		/// </summary>
		public bool bRecordFlag;
		ArrayList[] m_evolveInfo;

		#endregion

		// DLL Linker
		#region HelperFunClayMoreDll EVOLVE
		[DllImport("EVOLVE SYNC Dll.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool EVOLVEEnterKDataMode(string DevicePath);
		/// <summary>
		/// Called on stop for each EVOLVE_USB_PID device, pairing with the EVOLVEEnterKDataMode
		/// call made on start. Native entry points are resolved by file name at the first call, so
		/// a missing DLL raises DllNotFoundException at that call site rather than at load.
		/// </summary>
		[DllImport("EVOLVE SYNC Dll.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool EVOLVELeaveKDataMode(string DevicePath);
		/// <summary>
		/// Returns a pointer to native memory. OnStatsTimer copies 11 Int32 values out of it and
		/// reads indices 1, 2 and 3. EmptyStatsCounter calls it only to make one read before
		/// zeroing the totals.
		/// </summary>
		[DllImport("EVOLVE SYNC Dll.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr EVOLVEGetKData(string DevicePath);
		#endregion

		#region HelperFunClayMoreDll SPATHA
		/// <summary>
		/// CharSet.Auto marshals DevicePath as a Unicode string on Windows NT systems, and the bool
		/// result is marshaled as a four-byte Win32 BOOL. Enter is called for each SPATHA device
		/// when recording starts.
		/// </summary>
		[DllImport("SPATHA SYNC Dll.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool SPATHAEnterKDataMode(string DevicePath);
		/// <summary>
		/// Paired with SPATHAEnterKDataMode; it is called for each SPATHA device by both OnClick's
		/// stop branch and StopRecord.
		/// </summary>
		[DllImport("SPATHA SYNC Dll.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool SPATHALeaveKDataMode(string DevicePath);
		/// <summary>
		/// Same contract as EVOLVEGetKData: the pointer must reference at least 11 Int32 values,
		/// because callers copy exactly that many.
		/// </summary>
		[DllImport("SPATHA SYNC Dll.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr SPATHAGetKData(string DevicePath);
		#endregion
		/// <summary>
		/// Shared instance. Both getInstance and the constructor write it, so the Stats constructed
		/// most recently is the one returned.
		/// </summary>
		static Stats m_instance = null;
		/// <summary>
		/// Lazily constructs the shared instance on first use. Construction creates WPF elements,
		/// so that first call must be made on an STA thread, and the control then belongs to that
		/// thread.
		/// </summary>
		public static Stats getInstance()
		{
			if (m_instance == null)
			{
				m_instance = new Stats();
			}
			return m_instance;
		}
		/// <summary>
		/// Seconds per minute. Dividing this int by the double m_dbStatsSecond is a floating
		/// division, so 60 / 45.0 gives 1.333... rather than an integer result.
		/// </summary>
		private int TIMES_PER_MINUTE = 60;
		public Stats()
		{
			this.InitializeComponent();
			// Each time the control becomes visible, the handler rebuilds the list and relabels
			// it. Devices added or removed since the last showing therefore appear the next time
			// the view is shown.
			this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(_IsVisibleChanged);
			// Registers this object as the shared instance even when it is built directly, for
			// example by XAML, rather than through getInstance.
			m_instance = this;
			// The timer exists from construction on, but nothing is counted until OnClick starts
			// it.
			InitTimer();
		}

		private void InitTimer()
		{
			m_tStatsRecord = new System.Timers.Timer();
			m_tStatsRecord.Elapsed += new System.Timers.ElapsedEventHandler(OnStatsTimer);
			// 1 * 1000 = 1000 ms, so m_dbStatsSecond grows by one per handled tick.
			m_tStatsRecord.Interval = (double)(SECOND * 1000);
			// Left disabled so that no tick runs, and no totals change, before a recording is
			// started.
			m_tStatsRecord.Enabled = false;
		}

		//----------UI-------------
		#region UI

		public void LoadMultiLanguages()
		{
			// Reads the language index from the registry, then localizes the title blocks of each
			// connected device whose row exists, and finally the record button label. The first
			// six lines create the two nested subkeys under HKCU\Software when they are absent;
			// CreateSubKey opens an existing key instead of failing. This way the final OpenSubKey
			// chain finds every key even on a first run.
			RegistryKey key = Registry.CurrentUser;
			key = key.OpenSubKey("Software", true);
			key = key.CreateSubKey("BRIVERIA");
			key = Registry.CurrentUser;
			key = key.OpenSubKey("Software", true);
			key = key.OpenSubKey("BRIVERIA", true);
			key = key.CreateSubKey("ELVAVEL Armoury");
			key = Registry.CurrentUser;
			key = key.OpenSubKey("Software", true);
			key = key.OpenSubKey("BRIVERIA", true);
			key = key.OpenSubKey("ELVAVEL Armoury", true);
			// If the Language value is absent, GetValue returns null and ToString throws
			// NullReferenceException. A non-numeric value makes Convert.ToInt32 throw
			// FormatException. Either one stops the method before any label changes; when called
			// from _IsVisibleChanged, the exception is discarded.
			m_iLanguage = Convert.ToInt32(key.GetValue("Language").ToString());
			// Device[0] sets the loop length and Device[4] gives the id at the same index. The two
			// lists must therefore stay parallel, with Device[4] at least as long as Device[0]. A
			// non-numeric id entry makes Convert.ToInt32 throw.
			for (int num = 0; num < MainWindow.getInstance().Device[0].Count; num++)
			{
				switch (Convert.ToInt32(MainWindow.getInstance().Device[4][num]))
				{
					case SPATHA_USB_PID:
					case SPATHA_WIRELESS_PID:
						// The title text blocks are stored in StatsDefine only when CreateStatList
						// builds this row. The null check keeps this code from writing through
						// fields that were never set, so CreateStatList must run first.
						if (m_lvItemSpatha != null)
						{
							StatsDefine.TbTitle_SpathaKey_LeftClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Left Click");
							StatsDefine.TbTitle_SpathaKey_RightClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Right Click");
							StatsDefine.TbTitle_SpathaKey_APM.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "APM (Action Per Minute)");
							StatsDefine.TbTitle_SpathaKey_Distance.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Distance (cm)");
						}
						break;
					// The keyboard row has a single localized title, KPM; its per-key labels are
					// not touched here.
					case CLAYMORE_WIRED_PID:
							if (m_lvItemClaymore != null)
							{
								StatsDefine.TbTitle_ClaymoreKey_KPM.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "KPM (Keystroke Per Minute)");
							}
						break;
					case PUGIO_WIRED_PID:
							if (m_lvItemPugio != null)
							{
								StatsDefine.TbTitle_PugioKey_LeftClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Left Click");
								StatsDefine.TbTitle_PugioKey_RightClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Right Click");
								StatsDefine.TbTitle_PugioKey_APM.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "APM (Action Per Minute)");
								StatsDefine.TbTitle_PugioKey_Distance.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Distance (cm)");
							}
						break;
					case GLADIUSII_USB_PID:
						if (m_lvItemGladiusII != null)
						{
							StatsDefine.TbTitle_GladiusIIKey_LeftClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Left Click");
							StatsDefine.TbTitle_GladiusIIKey_RightClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Right Click");
							StatsDefine.TbTitle_GladiusIIKey_APM.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "APM (Action Per Minute)");
							StatsDefine.TbTitle_GladiusIIKey_Distance.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Distance (cm)");
						}
						break;
					case GLADIUSII_ORIGIN_USB_PID:
						if (m_lvItemGladiusIIOrigin != null)
						{
							StatsDefine.TbTitle_GladiusIIOriginKey_LeftClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Left Click");
							StatsDefine.TbTitle_GladiusIIOriginKey_RightClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Right Click");
							StatsDefine.TbTitle_GladiusIIOriginKey_APM.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "APM (Action Per Minute)");
							StatsDefine.TbTitle_GladiusIIOriginKey_Distance.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Distance (cm)");
						}
						break;
					case STRIXIMPACT_USB_PID:
						if (m_lvItemStrixImpact != null)
						{
							StatsDefine.TbTitle_StrixImpactKey_LeftClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Left Click");
							StatsDefine.TbTitle_StrixImpactKey_RightClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Right Click");
							StatsDefine.TbTitle_StrixImpactKey_APM.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "APM (Action Per Minute)");
							StatsDefine.TbTitle_StrixImpactKey_Distance.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Distance (cm)");
						}
						break;
					case EVOLVE_USB_PID:
						if (m_lvItemEvolve != null)
						{
							StatsDefine.TbTitle_EvolveKey_LeftClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Left Click");
							StatsDefine.TbTitle_EvolveKey_RightClick.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Right Click");
							StatsDefine.TbTitle_EvolveKey_APM.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "APM (Action Per Minute)");
							StatsDefine.TbTitle_EvolveKey_Distance.Text = MultiLang.getInstance().getLanguageString(m_iLanguage, "Distance (cm)");
						}
						break;
				}
			}
			// The label follows bRecordFlag. Because OnClick chooses start or stop by comparing
			// Content to the localized RECORD string, this keeps label and state in step when the
			// language changes during a recording.
			if (bRecordFlag == false)
			{
				BtnRecord.Content = MultiLang.getInstance().getLanguageString(m_iLanguage, "RECORD");
			}
			else
			{
				BtnRecord.Content = MultiLang.getInstance().getLanguageString(m_iLanguage, "STOP");
			}
		}

		/// <summary>
		/// Acts only when the control becomes visible (NewValue is true). Any exception from either
		/// step is discarded. A missing style resource or registry value therefore leaves the list
		/// or its labels partly built, with no report.
		/// </summary>
		private void _IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				if((bool)(e.NewValue))
				{
					// Order matters: CreateStatList stores the title blocks in StatsDefine, and
					// LoadMultiLanguages then writes text into them.
					CreateStatList();
					LoadMultiLanguages();
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Rebuilds LvStats with one row per connected device whose id is known. Each row's item is
		/// created once and reused afterwards. Creating an item applies its style's template and
		/// caches the named TextBlocks in StatsDefine. EmptyStatsCounter, OnStatsTimer and both
		/// stop paths later write counts into those blocks.
		/// </summary>
		private void CreateStatList()
		{
			// Clearing first keeps rows from piling up across repeated visibility changes, since
			// cached items are added again on every call.
			if (LvStats.Items.Count > 0)
			{
				LvStats.Items.Clear();
			}
			for (int num = 0; num < MainWindow.getInstance().Device[0].Count; num++)
			{
				switch (Convert.ToInt32(MainWindow.getInstance().Device[4][num]))
				{
					case SPATHA_USB_PID:
					case SPATHA_WIRELESS_PID:
						// Built only on the first call that sees this id; later calls reuse the
						// cached item together with the StatsDefine text blocks taken from it.
						if (m_lvItemSpatha == null)
						{
							m_lvItemSpatha = new ListViewItem();
							// FindResource throws ResourceReferenceKeyNotFoundException when no
							// resource has this key; from _IsVisibleChanged that ends the rebuild
							// silently.
							m_lvItemSpatha.Style = (Style)base.FindResource("LvItemStyle_Spatha");
							// ApplyTemplate builds the template's visual tree now, before the item
							// is displayed. Without it, Template.FindName would find none of the
							// named parts below.
							m_lvItemSpatha.ApplyTemplate();
							// The as cast yields null when a named part is missing or is not a
							// TextBlock. That null shows up later, as a NullReferenceException,
							// when a count or title is written to it.
							StatsDefine.TbSpathaKey_LeftClick = (m_lvItemSpatha.Template.FindName("TbLeftClick", m_lvItemSpatha) as TextBlock);
							StatsDefine.TbSpathaKey_RightClick = (m_lvItemSpatha.Template.FindName("TbRightClick", m_lvItemSpatha) as TextBlock);
							StatsDefine.TbTitle_SpathaKey_LeftClick = (m_lvItemSpatha.Template.FindName("TbTitle_LeftClick", m_lvItemSpatha) as TextBlock);
							StatsDefine.TbTitle_SpathaKey_RightClick = (m_lvItemSpatha.Template.FindName("TbTitle_RightClick", m_lvItemSpatha) as TextBlock);
							StatsDefine.TbSpathaKey_Distance = (m_lvItemSpatha.Template.FindName("TbDistance", m_lvItemSpatha) as TextBlock);
							StatsDefine.TbSpathaKey_APM = (m_lvItemSpatha.Template.FindName("TbAPM", m_lvItemSpatha) as TextBlock);
							StatsDefine.TbTitle_SpathaKey_Distance = (m_lvItemSpatha.Template.FindName("TbTitle_Distance", m_lvItemSpatha) as TextBlock);
							StatsDefine.TbTitle_SpathaKey_APM = (m_lvItemSpatha.Template.FindName("TbTitle_APM", m_lvItemSpatha) as TextBlock);
						}
						// The row is added on every call, whether it was just created or reused,
						// so its position follows the order of the Device lists.
						LvStats.Items.Add(m_lvItemSpatha);
						break;
					case CLAYMORE_WIRED_PID:
						// The keyboard row exposes eleven per-key count blocks plus a KPM value
						// and its title, all read from the template by name.
						if (m_lvItemClaymore == null)
						{
							m_lvItemClaymore = new ListViewItem();
							m_lvItemClaymore.Style = (Style)base.FindResource("LvItemStyle_Claymore");
							m_lvItemClaymore.ApplyTemplate();
							StatsDefine.TbClaymoreKey_Q = (m_lvItemClaymore.Template.FindName("TbQ", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_W = (m_lvItemClaymore.Template.FindName("TbW", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_E = (m_lvItemClaymore.Template.FindName("TbE", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_R = (m_lvItemClaymore.Template.FindName("TbR", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_A = (m_lvItemClaymore.Template.FindName("TbA", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_S = (m_lvItemClaymore.Template.FindName("TbS", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_D = (m_lvItemClaymore.Template.FindName("TbD", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_F = (m_lvItemClaymore.Template.FindName("TbF", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_Shift = (m_lvItemClaymore.Template.FindName("TbShift", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_Ctrl = (m_lvItemClaymore.Template.FindName("TbCtrl", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_Space = (m_lvItemClaymore.Template.FindName("TbSpace", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbClaymoreKey_KPM = (m_lvItemClaymore.Template.FindName("TbKPM", m_lvItemClaymore) as TextBlock);
							StatsDefine.TbTitle_ClaymoreKey_KPM = (m_lvItemClaymore.Template.FindName("TbTitle_KPM", m_lvItemClaymore) as TextBlock);
						}
						LvStats.Items.Add(m_lvItemClaymore);
						break;
					case PUGIO_WIRED_PID:
						// Same layout as the SPATHA row: left, right, distance and APM values plus
						// their four titles. Only the style key and the StatsDefine fields differ.
						if (m_lvItemPugio == null)
						{
							m_lvItemPugio = new ListViewItem();
							m_lvItemPugio.Style = (Style)base.FindResource("LvItemStyle_Pugio");
							m_lvItemPugio.ApplyTemplate();
							StatsDefine.TbPugioKey_LeftClick = (m_lvItemPugio.Template.FindName("TbLeftClick", m_lvItemPugio) as TextBlock);
							StatsDefine.TbPugioKey_RightClick = (m_lvItemPugio.Template.FindName("TbRightClick", m_lvItemPugio) as TextBlock);
							StatsDefine.TbTitle_PugioKey_LeftClick = (m_lvItemPugio.Template.FindName("TbTitle_LeftClick", m_lvItemPugio) as TextBlock);
							StatsDefine.TbTitle_PugioKey_RightClick = (m_lvItemPugio.Template.FindName("TbTitle_RightClick", m_lvItemPugio) as TextBlock);
							StatsDefine.TbPugioKey_Distance = (m_lvItemPugio.Template.FindName("TbDistance", m_lvItemPugio) as TextBlock);
							StatsDefine.TbPugioKey_APM = (m_lvItemPugio.Template.FindName("TbAPM", m_lvItemPugio) as TextBlock);
							StatsDefine.TbTitle_PugioKey_Distance = (m_lvItemPugio.Template.FindName("TbTitle_Distance", m_lvItemPugio) as TextBlock);
							StatsDefine.TbTitle_PugioKey_APM = (m_lvItemPugio.Template.FindName("TbTitle_APM", m_lvItemPugio) as TextBlock);
						}
						LvStats.Items.Add(m_lvItemPugio);
						break;
					case GLADIUSII_USB_PID:
						if (m_lvItemGladiusII == null)
						{
							m_lvItemGladiusII = new ListViewItem();
							m_lvItemGladiusII.Style = (Style)base.FindResource("LvItemStyle_GladiusII");
							m_lvItemGladiusII.ApplyTemplate();
							StatsDefine.TbGladiusIIKey_LeftClick = (m_lvItemGladiusII.Template.FindName("TbLeftClick", m_lvItemGladiusII) as TextBlock);
							StatsDefine.TbGladiusIIKey_RightClick = (m_lvItemGladiusII.Template.FindName("TbRightClick", m_lvItemGladiusII) as TextBlock);
							StatsDefine.TbTitle_GladiusIIKey_LeftClick = (m_lvItemGladiusII.Template.FindName("TbTitle_LeftClick", m_lvItemGladiusII) as TextBlock);
							StatsDefine.TbTitle_GladiusIIKey_RightClick = (m_lvItemGladiusII.Template.FindName("TbTitle_RightClick", m_lvItemGladiusII) as TextBlock);
							StatsDefine.TbGladiusIIKey_Distance = (m_lvItemGladiusII.Template.FindName("TbDistance", m_lvItemGladiusII) as TextBlock);
							StatsDefine.TbGladiusIIKey_APM = (m_lvItemGladiusII.Template.FindName("TbAPM", m_lvItemGladiusII) as TextBlock);
							StatsDefine.TbTitle_GladiusIIKey_Distance = (m_lvItemGladiusII.Template.FindName("TbTitle_Distance", m_lvItemGladiusII) as TextBlock);
							StatsDefine.TbTitle_GladiusIIKey_APM = (m_lvItemGladiusII.Template.FindName("TbTitle_APM", m_lvItemGladiusII) as TextBlock);
						}
						LvStats.Items.Add(m_lvItemGladiusII);
						break;
					case GLADIUSII_ORIGIN_USB_PID:
						if (m_lvItemGladiusIIOrigin == null)
						{
							m_lvItemGladiusIIOrigin = new ListViewItem();
							// This style key's spelling differs from the field name's, so renaming
							// either one needs the XAML resource key checked.
							m_lvItemGladiusIIOrigin.Style = (Style)base.FindResource("LvItemStyle_GladiusII_Origin");
							m_lvItemGladiusIIOrigin.ApplyTemplate();
							StatsDefine.TbGladiusIIOriginKey_LeftClick = (m_lvItemGladiusIIOrigin.Template.FindName("TbLeftClick", m_lvItemGladiusIIOrigin) as TextBlock);
							StatsDefine.TbGladiusIIOriginKey_RightClick = (m_lvItemGladiusIIOrigin.Template.FindName("TbRightClick", m_lvItemGladiusIIOrigin) as TextBlock);
							StatsDefine.TbTitle_GladiusIIOriginKey_LeftClick = (m_lvItemGladiusIIOrigin.Template.FindName("TbTitle_LeftClick", m_lvItemGladiusIIOrigin) as TextBlock);
							StatsDefine.TbTitle_GladiusIIOriginKey_RightClick = (m_lvItemGladiusIIOrigin.Template.FindName("TbTitle_RightClick", m_lvItemGladiusIIOrigin) as TextBlock);
							StatsDefine.TbGladiusIIOriginKey_Distance = (m_lvItemGladiusIIOrigin.Template.FindName("TbDistance", m_lvItemGladiusIIOrigin) as TextBlock);
							StatsDefine.TbGladiusIIOriginKey_APM = (m_lvItemGladiusIIOrigin.Template.FindName("TbAPM", m_lvItemGladiusIIOrigin) as TextBlock);
							StatsDefine.TbTitle_GladiusIIOriginKey_Distance = (m_lvItemGladiusIIOrigin.Template.FindName("TbTitle_Distance", m_lvItemGladiusIIOrigin) as TextBlock);
							StatsDefine.TbTitle_GladiusIIOriginKey_APM = (m_lvItemGladiusIIOrigin.Template.FindName("TbTitle_APM", m_lvItemGladiusIIOrigin) as TextBlock);
						}
						LvStats.Items.Add(m_lvItemGladiusIIOrigin);
						break;
					case STRIXIMPACT_USB_PID:
						if (m_lvItemStrixImpact == null)
						{
							m_lvItemStrixImpact = new ListViewItem();
							m_lvItemStrixImpact.Style = (Style)base.FindResource("LvItemStyle_StrixImpact");
							m_lvItemStrixImpact.ApplyTemplate();
							StatsDefine.TbStrixImpactKey_LeftClick = (m_lvItemStrixImpact.Template.FindName("TbLeftClick", m_lvItemStrixImpact) as TextBlock);
							StatsDefine.TbStrixImpactKey_RightClick = (m_lvItemStrixImpact.Template.FindName("TbRightClick", m_lvItemStrixImpact) as TextBlock);
							StatsDefine.TbTitle_StrixImpactKey_LeftClick = (m_lvItemStrixImpact.Template.FindName("TbTitle_LeftClick", m_lvItemStrixImpact) as TextBlock);
							StatsDefine.TbTitle_StrixImpactKey_RightClick = (m_lvItemStrixImpact.Template.FindName("TbTitle_RightClick", m_lvItemStrixImpact) as TextBlock);
							StatsDefine.TbStrixImpactKey_Distance = (m_lvItemStrixImpact.Template.FindName("TbDistance", m_lvItemStrixImpact) as TextBlock);
							StatsDefine.TbStrixImpactKey_APM = (m_lvItemStrixImpact.Template.FindName("TbAPM", m_lvItemStrixImpact) as TextBlock);
							StatsDefine.TbTitle_StrixImpactKey_Distance = (m_lvItemStrixImpact.Template.FindName("TbTitle_Distance", m_lvItemStrixImpact) as TextBlock);
							StatsDefine.TbTitle_StrixImpactKey_APM = (m_lvItemStrixImpact.Template.FindName("TbTitle_APM", m_lvItemStrixImpact) as TextBlock);
						}
						LvStats.Items.Add(m_lvItemStrixImpact);
						break;
					case EVOLVE_USB_PID:
						// Same template part names as the other mouse rows; the EVOLVE row is read
						// from the LvItemStyle_Evolve resource.
						if (m_lvItemEvolve == null)
						{
							m_lvItemEvolve = new ListViewItem();
							m_lvItemEvolve.Style = (Style)base.FindResource("LvItemStyle_Evolve");
							m_lvItemEvolve.ApplyTemplate();
							StatsDefine.TbEvolveKey_LeftClick = (m_lvItemEvolve.Template.FindName("TbLeftClick", m_lvItemEvolve) as TextBlock);
							StatsDefine.TbEvolveKey_RightClick = (m_lvItemEvolve.Template.FindName("TbRightClick", m_lvItemEvolve) as TextBlock);
							StatsDefine.TbTitle_EvolveKey_LeftClick = (m_lvItemEvolve.Template.FindName("TbTitle_LeftClick", m_lvItemEvolve) as TextBlock);
							StatsDefine.TbTitle_EvolveKey_RightClick = (m_lvItemEvolve.Template.FindName("TbTitle_RightClick", m_lvItemEvolve) as TextBlock);
							StatsDefine.TbEvolveKey_Distance = (m_lvItemEvolve.Template.FindName("TbDistance", m_lvItemEvolve) as TextBlock);
							StatsDefine.TbEvolveKey_APM = (m_lvItemEvolve.Template.FindName("TbAPM", m_lvItemEvolve) as TextBlock);
							StatsDefine.TbTitle_EvolveKey_Distance = (m_lvItemEvolve.Template.FindName("TbTitle_Distance", m_lvItemEvolve) as TextBlock);
							StatsDefine.TbTitle_EvolveKey_APM = (m_lvItemEvolve.Template.FindName("TbTitle_APM", m_lvItemEvolve) as TextBlock);
						}
						LvStats.Items.Add(m_lvItemEvolve);
						break;
				}
			}
		}

		/// <summary>
		/// Zeroes the totals and displayed values for each connected device; OnClick calls it just
		/// before starting the timer. Each branch first performs one device read and drops its
		/// result, so whatever that read returns is never added to the fresh totals. The Text
		/// writes need the blocks cached by CreateStatList, and the method must run on the UI
		/// thread.
		/// </summary>
		private void EmptyStatsCounter()
		{
			for (int num = 0; num < MainWindow.getInstance().Device[0].Count; num++)
			{
				switch (Convert.ToInt32(MainWindow.getInstance().Device[4][num]))
				{
					case SPATHA_USB_PID:
					case SPATHA_WIRELESS_PID:
                        // The returned pointer is not copied; this read only comes before the
                        // reset.
                        SPATHAGetKData(MainWindow.getInstance().Device[0][num].ToString());
						StatsDefine.iSpathaKey_LeftClick = 0;
						StatsDefine.iSpathaKey_RightClick = 0;
						StatsDefine.iSpathaKey_Distance = 0;
						StatsDefine.iSpathaKey_APM = 0;
						StatsDefine.TbSpathaKey_LeftClick.Text = "0";
						StatsDefine.TbSpathaKey_RightClick.Text = "0";
						StatsDefine.TbSpathaKey_Distance.Text = "0";
						StatsDefine.TbSpathaKey_APM.Text = "0";
						break;
					case CLAYMORE_WIRED_PID:
						// Same 16-by-8 shape that OnStatsTimer uses; the filled array is thrown
						// away once this call returns.
						int[,] keyStats = new int[16, 8];
						Claymore.Interface.getInstance().getKeyStats(ref keyStats);
						StatsDefine.iClaymoreKey_Q = 0;
						StatsDefine.iClaymoreKey_W = 0;
						StatsDefine.iClaymoreKey_E = 0;
						StatsDefine.iClaymoreKey_R = 0;
						StatsDefine.iClaymoreKey_A = 0;
						StatsDefine.iClaymoreKey_S = 0;
						StatsDefine.iClaymoreKey_D = 0;
						StatsDefine.iClaymoreKey_F = 0;
						StatsDefine.iClaymoreKey_Shift = 0;
						StatsDefine.iClaymoreKey_Ctrl = 0;
						StatsDefine.iClaymoreKey_Space = 0;
						// KPM is cleared together with the key counts, so a previous session's
						// rate does not stay on screen during the new recording.
						StatsDefine.iClaymoreKey_KPM = 0;
						StatsDefine.TbClaymoreKey_Q.Text = "0";
						StatsDefine.TbClaymoreKey_W.Text = "0";
						StatsDefine.TbClaymoreKey_E.Text = "0";
						StatsDefine.TbClaymoreKey_R.Text = "0";
						StatsDefine.TbClaymoreKey_A.Text = "0";
						StatsDefine.TbClaymoreKey_S.Text = "0";
						StatsDefine.TbClaymoreKey_D.Text = "0";
						StatsDefine.TbClaymoreKey_F.Text = "0";
						StatsDefine.TbClaymoreKey_Shift.Text = "0";
						StatsDefine.TbClaymoreKey_Ctrl.Text = "0";
						StatsDefine.TbClaymoreKey_Space.Text = "0";
						StatsDefine.TbClaymoreKey_KPM.Text = "0";
						break;
					case PUGIO_WIRED_PID:
						// The returned counts are not used; the call only precedes the zeroing
						// below.
						Pugio.KeyCount pugioCount = Pugio.Protocol.getInstance().GetKeyStats();
						StatsDefine.iPugioKey_LeftClick = 0;
						StatsDefine.iPugioKey_RightClick = 0;
						StatsDefine.iPugioKey_Distance = 0;
						StatsDefine.iPugioKey_APM = 0;
						StatsDefine.TbPugioKey_LeftClick.Text = "0";
						StatsDefine.TbPugioKey_RightClick.Text = "0";
						StatsDefine.TbPugioKey_Distance.Text = "0";
						StatsDefine.TbPugioKey_APM.Text = "0";
						break;
					case GLADIUSII_USB_PID:
						GladiusII.KeyCount keyCount = GladiusII.Protocol.getInstance().GetKeyStats();
						StatsDefine.iGladiusIIKey_LeftClick = 0;
						StatsDefine.iGladiusIIKey_RightClick = 0;
						StatsDefine.iGladiusIIKey_Distance = 0;
						StatsDefine.iGladiusIIKey_APM = 0;
						StatsDefine.TbGladiusIIKey_LeftClick.Text = "0";
						StatsDefine.TbGladiusIIKey_RightClick.Text = "0";
						StatsDefine.TbGladiusIIKey_Distance.Text = "0";
						StatsDefine.TbGladiusIIKey_APM.Text = "0";
						break;
					case GLADIUSII_ORIGIN_USB_PID:
						GladiusII_Origin.KeyCount gIIOriginCount = GladiusII_Origin.Protocol.getInstance().GetKeyStats();
						StatsDefine.iGladiusIIOriginKey_LeftClick = 0;
						StatsDefine.iGladiusIIOriginKey_RightClick = 0;
						StatsDefine.iGladiusIIOriginKey_Distance = 0;
						StatsDefine.iGladiusIIOriginKey_APM = 0;
						StatsDefine.TbGladiusIIOriginKey_LeftClick.Text = "0";
						StatsDefine.TbGladiusIIOriginKey_RightClick.Text = "0";
						StatsDefine.TbGladiusIIOriginKey_Distance.Text = "0";
						StatsDefine.TbGladiusIIOriginKey_APM.Text = "0";
						break;
					case STRIXIMPACT_USB_PID:
						StrixImpact.KeyCount strixImpactCount = StrixImpact.Protocol.getInstance().GetKeyStats();
						StatsDefine.iStrixImpactKey_LeftClick = 0;
						StatsDefine.iStrixImpactKey_RightClick = 0;
						StatsDefine.iStrixImpactKey_Distance = 0;
						StatsDefine.iStrixImpactKey_APM = 0;
						StatsDefine.TbStrixImpactKey_LeftClick.Text = "0";
						StatsDefine.TbStrixImpactKey_RightClick.Text = "0";
						StatsDefine.TbStrixImpactKey_Distance.Text = "0";
						StatsDefine.TbStrixImpactKey_APM.Text = "0";
						break;
					case EVOLVE_USB_PID:
						// Same single discarded read as the SPATHA branch, using the EVOLVE native
						// library.
						EVOLVEGetKData(MainWindow.getInstance().Device[0][num].ToString());
						StatsDefine.iEvolveKey_LeftClick = 0;
						StatsDefine.iEvolveKey_RightClick = 0;
						StatsDefine.iEvolveKey_Distance = 0;
						StatsDefine.iEvolveKey_APM = 0;
						StatsDefine.TbEvolveKey_LeftClick.Text = "0";
						StatsDefine.TbEvolveKey_RightClick.Text = "0";
						StatsDefine.TbEvolveKey_Distance.Text = "0";
						StatsDefine.TbEvolveKey_APM.Text = "0";
						break;
				}
			}
		}
		#endregion

		#region StatsRecord

		/// <summary>
		/// Runs about once per second on a thread-pool thread while recording. On each tick it adds
		/// one second, reads each device's new counts and adds them to the StatsDefine totals. It
		/// then clamps the totals and posts the display update to the UI thread. APM and KPM are
		/// not touched here; they are computed only on stop, from the final totals.
		/// </summary>
		private void OnStatsTimer(object source, System.Timers.ElapsedEventArgs e)
		{
			// Elapsed time is counted in ticks rather than measured with a clock, so
			// m_dbStatsSecond is the number of ticks handled. For example, 30 ticks count as 30
			// seconds in the rate calculation.
			m_dbStatsSecond += CYSATO.Stats.SECOND;

			for (int num = 0; num < MainWindow.getInstance().Device[0].Count; num++)
			{
				switch (Convert.ToInt32(MainWindow.getInstance().Device[4][num]))
				{
					case SPATHA_USB_PID:
					case SPATHA_WIRELESS_PID:
						// The native call returns a pointer that must reference at least 11 Int32
						// values. Marshal.Copy copies them into managed memory before any
						// indexing; a zero pointer makes Marshal.Copy throw.
						IntPtr hData = SPATHAGetKData(MainWindow.getInstance().Device[0][num].ToString());
						int[] iData = new int[11];
						Marshal.Copy(hData, iData, 0, 11);
						// Index 2 feeds left clicks, index 3 right clicks and index 1 distance;
						// the other eight values are not used. Each read is added to the total, so
						// it is treated as the amount since the previous read.
						StatsDefine.iSpathaKey_LeftClick += iData[2];
						StatsDefine.iSpathaKey_RightClick += iData[3];
						StatsDefine.iSpathaKey_Distance += iData[1];
						// Clamp example: a total of 9999999990 plus a read of 15 gives
						// 10000000005, which is set back to 9999999999. Once a total reaches the
						// cap, it stays there for the rest of the session.
						if (StatsDefine.iSpathaKey_LeftClick >= MAX_LIMIT_10)
						{
							StatsDefine.iSpathaKey_LeftClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iSpathaKey_RightClick >= MAX_LIMIT_10)
						{
							StatsDefine.iSpathaKey_RightClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iSpathaKey_Distance >= MAX_LIMIT_10)
						{
							StatsDefine.iSpathaKey_Distance = MAX_LIMIT_10;
						}
						// TextBlocks belong to the UI thread, and writing them from this timer
						// thread would throw InvalidOperationException. The work item therefore
						// posts the writes through the control's Dispatcher. The lambda reads the
						// StatsDefine totals when it runs, not when it is queued, so it may
						// display a later tick's value.
						ThreadPool.QueueUserWorkItem(o =>
						{
							this.Dispatcher.BeginInvoke((System.Action)(() =>
							{
								StatsDefine.TbSpathaKey_LeftClick.Text = StatsDefine.iSpathaKey_LeftClick.ToString();
								StatsDefine.TbSpathaKey_RightClick.Text = StatsDefine.iSpathaKey_RightClick.ToString();
								StatsDefine.TbSpathaKey_Distance.Text = StatsDefine.iSpathaKey_Distance.ToString();
							}));
						});
						break;
					case CLAYMORE_WIRED_PID:
						// A fresh 16-by-8 matrix is filled by getKeyStats on each tick. Each shown
						// key reads one fixed cell, for example Q from [1,6], E from [1,2] and
						// Space from [3,5].
						int[,] keyStats = new int[16, 8];
						Claymore.Interface.getInstance().getKeyStats(ref keyStats);
						StatsDefine.iClaymoreKey_Q += keyStats[1, 6];
						StatsDefine.iClaymoreKey_W += keyStats[1, 7];
						StatsDefine.iClaymoreKey_E += keyStats[1, 2];
						StatsDefine.iClaymoreKey_R += keyStats[2, 2];
						StatsDefine.iClaymoreKey_A += keyStats[2, 6];
						StatsDefine.iClaymoreKey_S += keyStats[2, 7];
						StatsDefine.iClaymoreKey_D += keyStats[1, 3];
						StatsDefine.iClaymoreKey_F += keyStats[2, 3];
						// Shift and Ctrl each add two cells, rows 0 and 10 of the same column, so
						// both feed a single displayed total.
						StatsDefine.iClaymoreKey_Shift += keyStats[0, 4] + keyStats[10, 4];
						StatsDefine.iClaymoreKey_Ctrl += keyStats[0, 5] + keyStats[10, 5];
						StatsDefine.iClaymoreKey_Space += keyStats[3, 5];

						// Keyboard totals use the six-digit cap. For example, 999990 plus 20 gives
						// 1000010, which is clamped to 999999.
						if (StatsDefine.iClaymoreKey_Q >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_Q = MAX_LIMIT_6;
						}
						if (StatsDefine.iClaymoreKey_W >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_W = MAX_LIMIT_6;
						}
						if (StatsDefine.iClaymoreKey_E >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_E = MAX_LIMIT_6;
						}
						if (StatsDefine.iClaymoreKey_R >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_R = MAX_LIMIT_6;
						}
						if (StatsDefine.iClaymoreKey_A >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_A = MAX_LIMIT_6;
						}
						if (StatsDefine.iClaymoreKey_S >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_S = MAX_LIMIT_6;
						}
						if (StatsDefine.iClaymoreKey_D >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_D = MAX_LIMIT_6;
						}
						if (StatsDefine.iClaymoreKey_F >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_F = MAX_LIMIT_6;
						}
						if (StatsDefine.iClaymoreKey_Shift >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_Shift = MAX_LIMIT_6;
						}
						if (StatsDefine.iClaymoreKey_Ctrl >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_Ctrl = MAX_LIMIT_6;
						}
						if (StatsDefine.iClaymoreKey_Space >= MAX_LIMIT_6)
						{
							StatsDefine.iClaymoreKey_Space = MAX_LIMIT_6;
						}

						// Same hand-off to the UI thread as the mouse branches; KPM is missing
						// here because it is computed only when recording stops.
						ThreadPool.QueueUserWorkItem(o =>
						{
							this.Dispatcher.BeginInvoke((System.Action)(() =>
							{
								StatsDefine.TbClaymoreKey_Q.Text = StatsDefine.iClaymoreKey_Q.ToString();
								StatsDefine.TbClaymoreKey_W.Text = StatsDefine.iClaymoreKey_W.ToString();
								StatsDefine.TbClaymoreKey_E.Text = StatsDefine.iClaymoreKey_E.ToString();
								StatsDefine.TbClaymoreKey_R.Text = StatsDefine.iClaymoreKey_R.ToString();
								StatsDefine.TbClaymoreKey_A.Text = StatsDefine.iClaymoreKey_A.ToString();
								StatsDefine.TbClaymoreKey_S.Text = StatsDefine.iClaymoreKey_S.ToString();
								StatsDefine.TbClaymoreKey_D.Text = StatsDefine.iClaymoreKey_D.ToString();
								StatsDefine.TbClaymoreKey_F.Text = StatsDefine.iClaymoreKey_F.ToString();
								StatsDefine.TbClaymoreKey_Shift.Text = StatsDefine.iClaymoreKey_Shift.ToString();
								StatsDefine.TbClaymoreKey_Ctrl.Text = StatsDefine.iClaymoreKey_Ctrl.ToString();
								StatsDefine.TbClaymoreKey_Space.Text = StatsDefine.iClaymoreKey_Space.ToString();
							}));
						});
						break;
					case PUGIO_WIRED_PID:
						// The protocol object returns a KeyCount whose left, right and distance
						// fields are added as this tick's amounts and then clamped to ten digits.
						Pugio.KeyCount pugioCount = Pugio.Protocol.getInstance().GetKeyStats();
						StatsDefine.iPugioKey_LeftClick += pugioCount.iLeftButton;
						StatsDefine.iPugioKey_RightClick += pugioCount.iRightButton;
						StatsDefine.iPugioKey_Distance += pugioCount.iDistance;
						if (StatsDefine.iPugioKey_LeftClick >= MAX_LIMIT_10)
						{
							StatsDefine.iPugioKey_LeftClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iPugioKey_RightClick >= MAX_LIMIT_10)
						{
							StatsDefine.iPugioKey_RightClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iPugioKey_Distance >= MAX_LIMIT_10)
						{
							StatsDefine.iPugioKey_Distance = MAX_LIMIT_10;
						}
						ThreadPool.QueueUserWorkItem(o =>
						{
							this.Dispatcher.BeginInvoke((System.Action)(() =>
							{
								StatsDefine.TbPugioKey_LeftClick.Text = StatsDefine.iPugioKey_LeftClick.ToString();
								StatsDefine.TbPugioKey_RightClick.Text = StatsDefine.iPugioKey_RightClick.ToString();
								StatsDefine.TbPugioKey_Distance.Text = StatsDefine.iPugioKey_Distance.ToString();
							}));
						});
						break;
					case GLADIUSII_USB_PID:
						// Same pattern as the Pugio branch, using the GladiusII protocol object's
						// KeyCount.
						GladiusII.KeyCount keyCount = GladiusII.Protocol.getInstance().GetKeyStats();
						StatsDefine.iGladiusIIKey_LeftClick += keyCount.iLeftButton;
						StatsDefine.iGladiusIIKey_RightClick += keyCount.iRightButton;
						StatsDefine.iGladiusIIKey_Distance += keyCount.iDistance;
						if (StatsDefine.iGladiusIIKey_LeftClick >= MAX_LIMIT_10)
						{
							StatsDefine.iGladiusIIKey_LeftClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iGladiusIIKey_RightClick >= MAX_LIMIT_10)
						{
							StatsDefine.iGladiusIIKey_RightClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iGladiusIIKey_Distance >= MAX_LIMIT_10)
						{
							StatsDefine.iGladiusIIKey_Distance = MAX_LIMIT_10;
						}
						ThreadPool.QueueUserWorkItem(o =>
						{
							this.Dispatcher.BeginInvoke((System.Action)(() =>
							{
								StatsDefine.TbGladiusIIKey_LeftClick.Text = StatsDefine.iGladiusIIKey_LeftClick.ToString();
								StatsDefine.TbGladiusIIKey_RightClick.Text = StatsDefine.iGladiusIIKey_RightClick.ToString();
								StatsDefine.TbGladiusIIKey_Distance.Text = StatsDefine.iGladiusIIKey_Distance.ToString();
							}));
						});
						break;
					case GLADIUSII_ORIGIN_USB_PID:
						// Same pattern again, through the GladiusII_Origin protocol object.
						GladiusII_Origin.KeyCount gIIOriginCount = GladiusII_Origin.Protocol.getInstance().GetKeyStats();
						StatsDefine.iGladiusIIOriginKey_LeftClick += gIIOriginCount.iLeftButton;
						StatsDefine.iGladiusIIOriginKey_RightClick += gIIOriginCount.iRightButton;
						StatsDefine.iGladiusIIOriginKey_Distance += gIIOriginCount.iDistance;
						if (StatsDefine.iGladiusIIOriginKey_LeftClick >= MAX_LIMIT_10)
						{
							StatsDefine.iGladiusIIOriginKey_LeftClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iGladiusIIOriginKey_RightClick >= MAX_LIMIT_10)
						{
							StatsDefine.iGladiusIIOriginKey_RightClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iGladiusIIOriginKey_Distance >= MAX_LIMIT_10)
						{
							StatsDefine.iGladiusIIOriginKey_Distance = MAX_LIMIT_10;
						}
						ThreadPool.QueueUserWorkItem(o =>
						{
							this.Dispatcher.BeginInvoke((System.Action)(() =>
							{
								StatsDefine.TbGladiusIIOriginKey_LeftClick.Text = StatsDefine.iGladiusIIOriginKey_LeftClick.ToString();
								StatsDefine.TbGladiusIIOriginKey_RightClick.Text = StatsDefine.iGladiusIIOriginKey_RightClick.ToString();
								StatsDefine.TbGladiusIIOriginKey_Distance.Text = StatsDefine.iGladiusIIOriginKey_Distance.ToString();
							}));
						});
						break;
					case STRIXIMPACT_USB_PID:
						// Same pattern again, through the StrixImpact protocol object.
						StrixImpact.KeyCount strixImpactCount = StrixImpact.Protocol.getInstance().GetKeyStats();
						StatsDefine.iStrixImpactKey_LeftClick += strixImpactCount.iLeftButton;
						StatsDefine.iStrixImpactKey_RightClick += strixImpactCount.iRightButton;
						StatsDefine.iStrixImpactKey_Distance += strixImpactCount.iDistance;
						if (StatsDefine.iStrixImpactKey_LeftClick >= MAX_LIMIT_10)
						{
							StatsDefine.iStrixImpactKey_LeftClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iStrixImpactKey_RightClick >= MAX_LIMIT_10)
						{
							StatsDefine.iStrixImpactKey_RightClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iStrixImpactKey_Distance >= MAX_LIMIT_10)
						{
							StatsDefine.iStrixImpactKey_Distance = MAX_LIMIT_10;
						}
						ThreadPool.QueueUserWorkItem(o =>
						{
							this.Dispatcher.BeginInvoke((System.Action)(() =>
							{
								StatsDefine.TbStrixImpactKey_LeftClick.Text = StatsDefine.iStrixImpactKey_LeftClick.ToString();
								StatsDefine.TbStrixImpactKey_RightClick.Text = StatsDefine.iStrixImpactKey_RightClick.ToString();
								StatsDefine.TbStrixImpactKey_Distance.Text = StatsDefine.iStrixImpactKey_Distance.ToString();
							}));
						});
						break;
					case EVOLVE_USB_PID:
						// Same native buffer layout and indices as the SPATHA branch: 1 is
						// distance, 2 left clicks, 3 right clicks.
						IntPtr EVOLVE_KDATA_POINT = EVOLVEGetKData(MainWindow.getInstance().Device[0][num].ToString());
	                    int[] team = new int[11];
		                Marshal.Copy(EVOLVE_KDATA_POINT, team, 0, 11);
						StatsDefine.iEvolveKey_LeftClick += team[2];
						StatsDefine.iEvolveKey_RightClick += team[3];
						StatsDefine.iEvolveKey_Distance += team[1];
						if (StatsDefine.iEvolveKey_LeftClick >= MAX_LIMIT_10)
						{
							StatsDefine.iEvolveKey_LeftClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iEvolveKey_RightClick >= MAX_LIMIT_10)
						{
							StatsDefine.iEvolveKey_RightClick = MAX_LIMIT_10;
						}
						if (StatsDefine.iEvolveKey_Distance >= MAX_LIMIT_10)
						{
							StatsDefine.iEvolveKey_Distance = MAX_LIMIT_10;
						}
						ThreadPool.QueueUserWorkItem(o =>
						{
							this.Dispatcher.BeginInvoke((System.Action)(() =>
							{
								StatsDefine.TbEvolveKey_LeftClick.Text = StatsDefine.iEvolveKey_LeftClick.ToString();
								StatsDefine.TbEvolveKey_RightClick.Text = StatsDefine.iEvolveKey_RightClick.ToString();
								StatsDefine.TbEvolveKey_Distance.Text = StatsDefine.iEvolveKey_Distance.ToString();
							}));
						});
						break;

				}
			}
		}
		#endregion

		#region --------CLICK-----------------
		/// <summary>
		/// Button Click Event
		/// </summary>
		private void OnClick(object sender, EventArgs e)
		{
			
			//Button RECORD
            if (((Button)sender) == BtnRecord)
            {
                // The button's current label is the state test: RECORD means idle, so this branch
                // starts a recording, and any other label falls through to the stop code. The cast
                // of sender to Button throws InvalidCastException for any other sender type.
                if (BtnRecord.Content.Equals(MultiLang.getInstance().getLanguageString(m_iLanguage, "RECORD")))
                {
                    // Start order: set the flag and label, switch each device into its logging
                    // mode, zero the totals, then start the timer.
                    bRecordFlag = true;
                    BtnRecord.Content = MultiLang.getInstance().getLanguageString(m_iLanguage, "STOP");
		            for (int num = 0; num < MainWindow.getInstance().Device[0].Count; num++)
		            {
					    switch (Convert.ToInt32(MainWindow.getInstance().Device[4][num]))
				        {
						    // The keyboard needs no mode switch before its stats are read. Inside
						    // this loop, continue moves to the next device exactly as break would.
						    case CLAYMORE_WIRED_PID:
							    continue;
						    case SPATHA_USB_PID:
						    case SPATHA_WIRELESS_PID:
							    SPATHAEnterKDataMode(MainWindow.getInstance().Device[0][num].ToString());
							    continue;
						    case PUGIO_WIRED_PID:
							    // SetKeyLog(1, true) here pairs with SetKeyLog(1, false) in both
							    // stop paths.
							    Pugio.Protocol.getInstance().SetKeyLog(1, true);
							    continue;
						    case GLADIUSII_USB_PID:
							    GladiusII.Protocol.getInstance().SetKeyLog(1, true);
							    continue;
						    case GLADIUSII_ORIGIN_USB_PID:
							    GladiusII_Origin.Protocol.getInstance().SetKeyLog(1, true);
							    continue;
						    case STRIXIMPACT_USB_PID:
							    StrixImpact.Protocol.getInstance().SetKeyLog(1, true);
							    continue;
						    case EVOLVE_USB_PID:
							    EVOLVEEnterKDataMode(MainWindow.getInstance().Device[0][num].ToString());
							    continue;
				        }
		            }
		            // Zeroing after the modes are entered and before Start means the first tick
		            // adds only to fresh totals.
		            EmptyStatsCounter();
		            m_tStatsRecord.Start();
                    // Clearing keyboard focus from BtnRecord stops Space or Enter, typed while
                    // recording, from activating the focused button and ending the session at
                    // once.
                    DependencyObject objFocused = System.Windows.Input.FocusManager.GetFocusScope(BtnRecord);
                    System.Windows.Input.FocusManager.SetFocusedElement(objFocused, null);
                    System.Windows.Input.Keyboard.ClearFocus();
                    return;
                }
                
                // Stop branch; StopRecord repeats these same steps for callers outside the click
                // handler.
                bRecordFlag = false;
                BtnRecord.Content = MultiLang.getInstance().getLanguageString(m_iLanguage, "RECORD");
                // The timer stops first so that no new tick starts while the rates are computed
                // below.
                m_tStatsRecord.Stop();
                // Stopping before the first tick leaves m_dbStatsSecond at 0, and the factor is
                // then forced to 0, so every rate comes out as 0. Dividing would give infinity,
                // and Convert.ToInt32 throws OverflowException for infinity or NaN.
                if (m_dbStatsSecond == 0)
                {
                    m_dbStatsMinute = 0;
                }
                else
                {
                    // Factor = 60 / seconds, rounded to two decimals with ties away from zero. For
                    // example, 30 s gives 2.00, so 120 clicks give 240. 7 s gives 8.5714, rounded
                    // to 8.57, so 10 clicks give 85.7, which Convert.ToInt32 rounds to 86.
                    m_dbStatsMinute = Math.Round((TIMES_PER_MINUTE / m_dbStatsSecond), 2, MidpointRounding.AwayFromZero);
                }
                for (int num = 0; num < MainWindow.getInstance().Device[0].Count; num++)
                {
                    switch (Convert.ToInt32(MainWindow.getInstance().Device[4][num]))
                    {
                        case SPATHA_USB_PID:
                        case SPATHA_WIRELESS_PID:
                            SPATHALeaveKDataMode(MainWindow.getInstance().Device[0][num].ToString());
                            // APM counts only left and right clicks, not distance. It is capped
                            // like the totals and written straight to the TextBlock, since a
                            // button click arrives on the UI thread.
                            StatsDefine.iSpathaKey_APM = Convert.ToInt32((StatsDefine.iSpathaKey_LeftClick + StatsDefine.iSpathaKey_RightClick) * m_dbStatsMinute);
                            if (StatsDefine.iSpathaKey_APM >= MAX_LIMIT_10)
                            {
                                StatsDefine.iSpathaKey_APM = MAX_LIMIT_10;
                            }
                            StatsDefine.TbSpathaKey_APM.Text = StatsDefine.iSpathaKey_APM.ToString();
                            break;
                        case CLAYMORE_WIRED_PID:
                            // KPM sums all eleven key totals before scaling. For example, 300
                            // keystrokes over 60 seconds give factor 1.00 and a KPM of 300.
                            StatsDefine.iClaymoreKey_KPM = Convert.ToInt32((StatsDefine.iClaymoreKey_Q + StatsDefine.iClaymoreKey_W + StatsDefine.iClaymoreKey_E + StatsDefine.iClaymoreKey_R + StatsDefine.iClaymoreKey_A + StatsDefine.iClaymoreKey_S + StatsDefine.iClaymoreKey_D + StatsDefine.iClaymoreKey_F + StatsDefine.iClaymoreKey_Shift + StatsDefine.iClaymoreKey_Ctrl + StatsDefine.iClaymoreKey_Space) * m_dbStatsMinute);
                            if (StatsDefine.iClaymoreKey_KPM >= MAX_LIMIT_10)
                            {
                                StatsDefine.iClaymoreKey_KPM = MAX_LIMIT_10;
                            }
                            StatsDefine.TbClaymoreKey_KPM.Text = StatsDefine.iClaymoreKey_KPM.ToString();
                            break;
                        case PUGIO_WIRED_PID:
                            // Turns the key log off that the start branch turned on with
                            // SetKeyLog(1, true).
                            Pugio.Protocol.getInstance().SetKeyLog(1, false);
                            StatsDefine.iPugioKey_APM = Convert.ToInt32((StatsDefine.iPugioKey_LeftClick + StatsDefine.iPugioKey_RightClick) * m_dbStatsMinute);
                            if (StatsDefine.iPugioKey_APM >= MAX_LIMIT_10)
                            {
                                StatsDefine.iPugioKey_APM = MAX_LIMIT_10;
                            }
                            StatsDefine.TbPugioKey_APM.Text = StatsDefine.iPugioKey_APM.ToString();
                            break;
                        case GLADIUSII_USB_PID:
                            GladiusII.Protocol.getInstance().SetKeyLog(1, false);
                            StatsDefine.iGladiusIIKey_APM = Convert.ToInt32((StatsDefine.iGladiusIIKey_LeftClick + StatsDefine.iGladiusIIKey_RightClick) * m_dbStatsMinute);
                            if (StatsDefine.iGladiusIIKey_APM >= MAX_LIMIT_10)
                            {
                                StatsDefine.iGladiusIIKey_APM = MAX_LIMIT_10;
                            }
                            StatsDefine.TbGladiusIIKey_APM.Text = StatsDefine.iGladiusIIKey_APM.ToString();
                            break;
                        case GLADIUSII_ORIGIN_USB_PID:
                            GladiusII_Origin.Protocol.getInstance().SetKeyLog(1, false);
                            StatsDefine.iGladiusIIOriginKey_APM = Convert.ToInt32((StatsDefine.iGladiusIIOriginKey_LeftClick + StatsDefine.iGladiusIIOriginKey_RightClick) * m_dbStatsMinute);
                            if (StatsDefine.iGladiusIIOriginKey_APM >= MAX_LIMIT_10)
                            {
                                StatsDefine.iGladiusIIOriginKey_APM = MAX_LIMIT_10;
                            }
                            StatsDefine.TbGladiusIIOriginKey_APM.Text = StatsDefine.iGladiusIIOriginKey_APM.ToString();
                            break;
                        case STRIXIMPACT_USB_PID:
                            StrixImpact.Protocol.getInstance().SetKeyLog(1, false);
                            StatsDefine.iStrixImpactKey_APM = Convert.ToInt32((StatsDefine.iStrixImpactKey_LeftClick + StatsDefine.iStrixImpactKey_RightClick) * m_dbStatsMinute);
                            if (StatsDefine.iStrixImpactKey_APM >= MAX_LIMIT_10)
                            {
                                StatsDefine.iStrixImpactKey_APM = MAX_LIMIT_10;
                            }
                            StatsDefine.TbStrixImpactKey_APM.Text = StatsDefine.iStrixImpactKey_APM.ToString();
                            break;
                        case EVOLVE_USB_PID:
                            EVOLVELeaveKDataMode(MainWindow.getInstance().Device[0][num].ToString());
                            StatsDefine.iEvolveKey_APM = Convert.ToInt32((StatsDefine.iEvolveKey_LeftClick + StatsDefine.iEvolveKey_RightClick) * m_dbStatsMinute);
                            if (StatsDefine.iEvolveKey_APM >= MAX_LIMIT_10)
                            {
                                StatsDefine.iEvolveKey_APM = MAX_LIMIT_10;
                            }
                            StatsDefine.TbEvolveKey_APM.Text = StatsDefine.iEvolveKey_APM.ToString();
                            break;
                    }
                }
                // Only the timing state is reset here. The counts stay displayed until the next
                // start calls EmptyStatsCounter.
                m_dbStatsSecond = 0;
                m_dbStatsMinute = 0;
            }
		}

        /// <summary>
        /// Same stop sequence as OnClick's stop branch, callable from other code. It does not check
        /// bRecordFlag. Called while idle, it still sends leave and SetKeyLog(1, false) to each
        /// device. Because m_dbStatsSecond is then 0, every APM and KPM is recomputed and shown as
        /// 0. It writes controls directly, so it must run on the UI thread.
        /// </summary>
        public void StopRecord()
        {
            bRecordFlag = false;
            BtnRecord.Content = MultiLang.getInstance().getLanguageString(m_iLanguage, "RECORD");
            m_tStatsRecord.Stop();
            // Same zero-seconds guard as in OnClick, keeping Convert.ToInt32 away from an infinite
            // or NaN product.
            if (m_dbStatsSecond == 0)
            {
                m_dbStatsMinute = 0;
            }
            else
            {
                // Same rounded factor as OnClick. For example, 45 s gives 1.33, so 100 clicks give
                // 133.
                m_dbStatsMinute = Math.Round((TIMES_PER_MINUTE / m_dbStatsSecond), 2, MidpointRounding.AwayFromZero);
            }
            for (int num = 0; num < MainWindow.getInstance().Device[0].Count; num++)
            {
                switch (Convert.ToInt32(MainWindow.getInstance().Device[4][num]))
                {
                    case SPATHA_USB_PID:
                    case SPATHA_WIRELESS_PID:
                        // Leaves the data mode that SPATHAEnterKDataMode entered at start, then
                        // derives APM from the final click totals.
                        SPATHALeaveKDataMode(MainWindow.getInstance().Device[0][num].ToString());
                        StatsDefine.iSpathaKey_APM = Convert.ToInt32((StatsDefine.iSpathaKey_LeftClick + StatsDefine.iSpathaKey_RightClick) * m_dbStatsMinute);
                        if (StatsDefine.iSpathaKey_APM >= MAX_LIMIT_10)
                        {
                            StatsDefine.iSpathaKey_APM = MAX_LIMIT_10;
                        }
                        StatsDefine.TbSpathaKey_APM.Text = StatsDefine.iSpathaKey_APM.ToString();
                        break;
                    case CLAYMORE_WIRED_PID:
                        // KPM is built from the capped per-key totals. Each key is at most 999999,
                        // so eleven of them give at most 10999989 before scaling.
                        StatsDefine.iClaymoreKey_KPM = Convert.ToInt32((StatsDefine.iClaymoreKey_Q + StatsDefine.iClaymoreKey_W + StatsDefine.iClaymoreKey_E + StatsDefine.iClaymoreKey_R + StatsDefine.iClaymoreKey_A + StatsDefine.iClaymoreKey_S + StatsDefine.iClaymoreKey_D + StatsDefine.iClaymoreKey_F + StatsDefine.iClaymoreKey_Shift + StatsDefine.iClaymoreKey_Ctrl + StatsDefine.iClaymoreKey_Space) * m_dbStatsMinute);
                        if (StatsDefine.iClaymoreKey_KPM >= MAX_LIMIT_10)
                        {
                            StatsDefine.iClaymoreKey_KPM = MAX_LIMIT_10;
                        }
                        StatsDefine.TbClaymoreKey_KPM.Text = StatsDefine.iClaymoreKey_KPM.ToString();
                        break;
                    case PUGIO_WIRED_PID:
                        // Logging is switched off before APM is computed; the totals used are
                        // those gathered by the ticks already handled.
                        Pugio.Protocol.getInstance().SetKeyLog(1, false);
                        StatsDefine.iPugioKey_APM = Convert.ToInt32((StatsDefine.iPugioKey_LeftClick + StatsDefine.iPugioKey_RightClick) * m_dbStatsMinute);
                        if (StatsDefine.iPugioKey_APM >= MAX_LIMIT_10)
                        {
                            StatsDefine.iPugioKey_APM = MAX_LIMIT_10;
                        }
                        StatsDefine.TbPugioKey_APM.Text = StatsDefine.iPugioKey_APM.ToString();
                        break;
                    case GLADIUSII_USB_PID:
                        GladiusII.Protocol.getInstance().SetKeyLog(1, false);
                        StatsDefine.iGladiusIIKey_APM = Convert.ToInt32((StatsDefine.iGladiusIIKey_LeftClick + StatsDefine.iGladiusIIKey_RightClick) * m_dbStatsMinute);
                        if (StatsDefine.iGladiusIIKey_APM >= MAX_LIMIT_10)
                        {
                            StatsDefine.iGladiusIIKey_APM = MAX_LIMIT_10;
                        }
                        StatsDefine.TbGladiusIIKey_APM.Text = StatsDefine.iGladiusIIKey_APM.ToString();
                        break;
                    case GLADIUSII_ORIGIN_USB_PID:
                        GladiusII_Origin.Protocol.getInstance().SetKeyLog(1, false);
                        StatsDefine.iGladiusIIOriginKey_APM = Convert.ToInt32((StatsDefine.iGladiusIIOriginKey_LeftClick + StatsDefine.iGladiusIIOriginKey_RightClick) * m_dbStatsMinute);
                        if (StatsDefine.iGladiusIIOriginKey_APM >= MAX_LIMIT_10)
                        {
                            StatsDefine.iGladiusIIOriginKey_APM = MAX_LIMIT_10;
                        }
                        StatsDefine.TbGladiusIIOriginKey_APM.Text = StatsDefine.iGladiusIIOriginKey_APM.ToString();
                        break;
                    case STRIXIMPACT_USB_PID:
                        StrixImpact.Protocol.getInstance().SetKeyLog(1, false);
                        StatsDefine.iStrixImpactKey_APM = Convert.ToInt32((StatsDefine.iStrixImpactKey_LeftClick + StatsDefine.iStrixImpactKey_RightClick) * m_dbStatsMinute);
                        if (StatsDefine.iStrixImpactKey_APM >= MAX_LIMIT_10)
                        {
                            StatsDefine.iStrixImpactKey_APM = MAX_LIMIT_10;
                        }
                        StatsDefine.TbStrixImpactKey_APM.Text = StatsDefine.iStrixImpactKey_APM.ToString();
                        break;
                    case EVOLVE_USB_PID:
                        // EVOLVE devices leave their native data mode here, mirroring the SPATHA
                        // branch above.
                        EVOLVELeaveKDataMode(MainWindow.getInstance().Device[0][num].ToString());
                        StatsDefine.iEvolveKey_APM = Convert.ToInt32((StatsDefine.iEvolveKey_LeftClick + StatsDefine.iEvolveKey_RightClick) * m_dbStatsMinute);
                        if (StatsDefine.iEvolveKey_APM >= MAX_LIMIT_10)
                        {
                            StatsDefine.iEvolveKey_APM = MAX_LIMIT_10;
                        }
                        StatsDefine.TbEvolveKey_APM.Text = StatsDefine.iEvolveKey_APM.ToString();
                        break;
                }
            }
            // Clearing both values makes the next session start counting from zero ticks, and
            // means a repeated stop computes a factor of 0.
            m_dbStatsSecond = 0;
            m_dbStatsMinute = 0;
        }
		#endregion
	}
}
