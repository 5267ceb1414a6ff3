// Stand-in for the PlayFab client and its server, in-process: it does the server's work (an account
// per device id, display names, statistics keeping each player's best, leaderboards highest first
// with positions from 0, the title data) on what is kept in playfab.json in the working directory,
// a JSON object whose TitleData member is an object of strings. Only the calls the game makes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId;
	}

	public class PlayFabError
	{
		public string ErrorMessage;

		public string GenerateErrorReport()
		{
			return ErrorMessage;
		}
	}

	public static class PlayFabClientAPI
	{
		const string FILE = "playfab.json";
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		static string session_id;

		class Player
		{
			public string PlayFabId, DeviceId, DisplayName;
			public Dictionary<string, int> Statistics = new Dictionary<string, int>();
		}

		class Title
		{
			public Dictionary<string, string> TitleData = new Dictionary<string, string>();
			public List<Player> Players = new List<Player>();
		}

		static Title Load()
		{
			return File.Exists(FILE) ? JsonSerializer.Deserialize<Title>(File.ReadAllText(FILE), options) : new Title();
		}

		static void Save(Title title)
		{
			File.WriteAllText(FILE, JsonSerializer.Serialize(title, options));
		}

		// the logged-in player, or null after the error callback was told
		static Player Session(Title title, Action<PlayFabError> errorCallback)
		{
			Player p = title.Players.Find(x => x.PlayFabId == session_id);
			if (p == null)
				errorCallback(new PlayFabError { ErrorMessage = "NotAuthenticated: the client is not logged in" });
			return p;
		}

		public static bool IsClientLoggedIn()
		{
			return session_id != null;
		}

		public static void ForgetAllCredentials()
		{
			session_id = null;
		}

		/// <summary>
		/// The result or error callback runs before this call returns, where PlayFab's client sends
		/// an HTTP request and calls back later. customData and extraHeaders are ignored, as in
		/// every call here.
		/// </summary>
		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title title = Load();
			Player p = title.Players.Find(x => x.DeviceId == request.AndroidDeviceId);
			bool created = p == null && request.CreateAccount;
			if (created)
			{
				p = new Player { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(), DeviceId = request.AndroidDeviceId };
				title.Players.Add(p);
				Save(title);
			}
			if (p == null)
			{
				errorCallback(new PlayFabError { ErrorMessage = "AccountNotFound" });
				return;
			}
			session_id = p.PlayFabId;
			resultCallback(new LoginResult { PlayFabId = p.PlayFabId, NewlyCreated = created });
		}

		public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title title = Load();
			if (Session(title, errorCallback) != null)
				resultCallback(new GetTitleDataResult { Data = title.TitleData });
		}

		public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title title = Load();
			Player p = Session(title, errorCallback);
			if (p == null)
				return;
			foreach (StatisticUpdate s in request.Statistics)
				p.Statistics[s.StatisticName] = p.Statistics.TryGetValue(s.StatisticName, out int best) ? Math.Max(best, s.Value) : s.Value;
			Save(title);
			resultCallback(new UpdatePlayerStatisticsResult());
		}

		public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Player p = Session(Load(), errorCallback);
			if (p != null)
				resultCallback(new GetPlayerStatisticsResult { Statistics = p.Statistics.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList() });
		}

		public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Player p = Session(Load(), errorCallback);
			if (p != null)
				resultCallback(new GetAccountInfoResult { AccountInfo = new UserAccountInfo { TitleInfo = new UserTitleInfo { DisplayName = p.DisplayName } } });
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title title = Load();
			Player p = Session(title, errorCallback);
			if (p == null)
				return;
			p.DisplayName = request.DisplayName;
			Save(title);
			resultCallback(new UpdateUserTitleDisplayNameResult());
		}

		public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title title = Load();
			if (Session(title, errorCallback) == null)
				return;
			List<PlayerLeaderboardEntry> board = title.Players.Where(p => p.Statistics.ContainsKey(request.StatisticName))
				.OrderByDescending(p => p.Statistics[request.StatisticName])
				.Select((p, i) => new PlayerLeaderboardEntry { PlayFabId = p.PlayFabId, DisplayName = p.DisplayName, StatValue = p.Statistics[request.StatisticName], Position = i })
				.Skip(request.StartPosition).Take(request.MaxResultsCount).ToList();
			resultCallback(new GetLeaderboardResult { Leaderboard = board });
		}
	}
}
