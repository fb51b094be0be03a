// Stands in for VoxelBusters NativePlugins GameServices and LocalUser: the services answer available, but the player is not signed in and every sign-in is refused.
using System;

namespace VoxelBusters.NativePlugins
{
	public enum eLeaderboardTimeScope
	{
		TODAY
	}

	public class LocalUser
	{
		// known only after a sign-in, which never succeeds here
		public string Identifier { get; private set; }
		public bool IsAuthenticated { get { return false; } }

		public void Authenticate(Action<bool, string> _onCompletion)
		{
			if (_onCompletion != null)
				_onCompletion(false, GameServices.kNotSignedIn);
		}
	}

	public class GameServices
	{
		internal const string kNotSignedIn = "not signed in";

		LocalUser m_localUser = new LocalUser();

		public LocalUser LocalUser { get { return m_localUser; } }

		public bool IsAvailable()
		{
			return true;
		}

		public void ReportScoreWithGlobalID(string _leaderboardGID, long _score, Action<bool, string> _onCompletion)
		{
			if (_onCompletion != null)
				_onCompletion(false, kNotSignedIn);
		}

		public void ShowLeaderboardUIWithGlobalID(string _leaderboardGID, eLeaderboardTimeScope _timeScope, Action<string> _onCompletion)
		{
			if (_onCompletion != null)
				_onCompletion(kNotSignedIn);
		}
	}
}
