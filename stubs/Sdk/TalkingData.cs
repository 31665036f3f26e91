// Stand-in for the TalkingData analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission): records nothing.
using System.Collections.Generic;

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId)
	{
	}

	public static void OnEnd()
	{
	}

	public static string GetDeviceId()
	{
		// Always empty here, unlike the real SDK's device identifier.
		return "";
	}

	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
	}
}

public class TDGAAccount
{
	public static TDGAAccount SetAccount(string accountId)
	{
		return new TDGAAccount();
	}
}

public static class TDGAMission
{
	public static void OnBegin(string missionId)
	{
	}

	public static void OnCompleted(string missionId)
	{
	}
}
