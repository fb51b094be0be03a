/*
 * Holds the process-wide tamper callback, plus the flag that turns verification on for every
 * secure variable.
 */
namespace SGuard
{
	static class NotifyEvent
	{
        // Callback Function
        public delegate void CallbackFalsificationNotify();
        public static event CallbackFalsificationNotify CallbackFalsificationNotifyHandler = null;

        public static bool bEnable = false;


		public static void NotifyFalsification()
		{
			if( CallbackFalsificationNotifyHandler != null )
			{
				CallbackFalsificationNotifyHandler();
			}
		}


		public static void SetCallback( CallbackFalsificationNotify callback )
		{
			// The given callback replaces any earlier handler instead of being added to it.
			NotifyEvent.bEnable = true;
            NotifyEvent.CallbackFalsificationNotifyHandler = callback;
		}
	}
}
