// Stand-in for the PlayFab client's request and result classes, with only the fields the game uses.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class LoginWithAndroidDeviceIDRequest
	{
		public string AndroidDeviceId, OS, AndroidDevice;
		public bool CreateAccount;
	}

	public class LoginResult
	{
		public string PlayFabId;
		public bool NewlyCreated;
	}

	/// <summary>
	/// Has no Keys list, so GetTitleData here returns all title data, where PlayFab's request can
	/// name the keys wanted.
	/// </summary>
	public class GetTitleDataRequest
	{
	}

	public class GetTitleDataResult
	{
		public Dictionary<string, string> Data;
	}

	public class StatisticUpdate
	{
		public string StatisticName;
		public int Value;
	}

	public class UpdatePlayerStatisticsRequest
	{
		public List<StatisticUpdate> Statistics;
	}

	public class UpdatePlayerStatisticsResult
	{
	}

	public class StatisticValue
	{
		public string StatisticName;
		public int Value;
	}

	public class GetPlayerStatisticsRequest
	{
	}

	public class GetPlayerStatisticsResult
	{
		public List<StatisticValue> Statistics;
	}

	public class GetAccountInfoRequest
	{
		public string PlayFabId;
	}

	public class UserTitleInfo
	{
		public string DisplayName;
	}

	public class UserAccountInfo
	{
		public UserTitleInfo TitleInfo;
	}

	public class GetAccountInfoResult
	{
		public UserAccountInfo AccountInfo;
	}

	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}

	public class UpdateUserTitleDisplayNameResult
	{
	}

	public class GetLeaderboardRequest
	{
		public string StatisticName;
		public int StartPosition, MaxResultsCount;
	}

	public class PlayerLeaderboardEntry
	{
		public string PlayFabId, DisplayName;
		public int StatValue, Position;
	}

	public class GetLeaderboardResult
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}
}
