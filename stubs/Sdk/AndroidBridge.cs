// Stand-in for the Android device behind the bridge: no SIM card unless the environment variable GAME_SIM_OPERATOR or a test sets SimOperator (any other name than the game's own is an unknown operator); carrier pay screens answer unpaid unless a test sets AnswerPaid.
using System;
using UnityEngine;

public static class AndroidBridge
{
	public static string SimOperator = Environment.GetEnvironmentVariable("GAME_SIM_OPERATOR") ?? "NO_SIM";
	public static bool AnswerPaid;
	static readonly string[] KnownOperators = { "CMCC", "UNICOM", "CHINANET", "NO_SIM" };

	// The phone reports an operator whose name it doesn't know as UNKNOWN.
	internal static string ReportedOperator => Array.IndexOf(KnownOperators, SimOperator) >= 0 ? SimOperator : "UNKNOWN";

	internal static void Invoke(string methodName, object[] args)
	{
		string arg = args.Length > 0 ? args[0] as string ?? "" : "";
		switch (methodName)
		{
			case "runOnUiThread":
				((AndroidJavaRunnable)args[0])();
				break;
			case "StartActivity0":
				Answer("Default SharedCTCCSDK", AnswerPaid ? "Success" : "Fail", arg);
				break;
			case "MISDkPay":
				Answer("Default SharedMISDK", AnswerPaid ? "Success" : "Fail", arg);
				break;
			case "UnicomPay":
				Answer((string)args[1], AnswerPaid ? "Success" : "Fail", arg);
				break;
		}
	}

	internal static void Answer(string gameObjectName, string methodName, string arg)
	{
		Action send = null;
		send = () =>
		{
			Engine.OnFrame -= send;
			GameObject go = GameObject.Find(gameObjectName);
			if (go != null)
				go.SendMessage(methodName, arg);
		};
		Engine.OnFrame += send;
	}
}
