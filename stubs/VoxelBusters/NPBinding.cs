// Stands in for VoxelBusters NativePlugins NPBinding, NPSettings, Utility, UtilitySettings, RateMyApp and IRateMyAppDelegate.
namespace VoxelBusters.NativePlugins
{
	// the plug-in's features, each made on first use
	public static class NPBinding
	{
		static Billing s_billing;
		static GameServices s_gameServices;
		static NotificationService s_notificationService;
		static Utility s_utility;

		/// <summary>
		/// Each feature is a plain object, made on first read and then shared by every caller, with
		/// no native plug-in behind it.
		/// </summary>
		public static Billing Billing { get { return s_billing ?? (s_billing = new Billing()); } }
		public static GameServices GameServices { get { return s_gameServices ?? (s_gameServices = new GameServices()); } }
		public static NotificationService NotificationService { get { return s_notificationService ?? (s_notificationService = new NotificationService()); } }
		public static Utility Utility { get { return s_utility ?? (s_utility = new Utility()); } }
	}

	public static class NPSettings
	{
		static BillingSettings s_billing;
		static UtilitySettings s_utility;

		public static BillingSettings Billing { get { return s_billing ?? (s_billing = new BillingSettings()); } }
		public static UtilitySettings Utility { get { return s_utility ?? (s_utility = new UtilitySettings()); } }
	}

	public interface IRateMyAppDelegate
	{
		bool CanShowRateMyAppDialog();
		void OnBeforeShowingRateMyAppDialog();
	}

	// holds its delegate; the rating dialog is native and never shown here
	public class RateMyApp
	{
		public class Settings
		{
			public string Message { get; set; }
		}

		public IRateMyAppDelegate Delegate { get; set; }
	}

	public class Utility
	{
		RateMyApp m_rateMyApp = new RateMyApp();

		public RateMyApp RateMyApp { get { return m_rateMyApp; } }
	}

	public class UtilitySettings
	{
		RateMyApp.Settings m_rateMyApp = new RateMyApp.Settings();

		public RateMyApp.Settings RateMyApp { get { return m_rateMyApp; } }
	}
}
