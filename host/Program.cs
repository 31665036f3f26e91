// The start: does the engine's part for the game. It registers the scene builders, loads the splash
// scene and ticks frames while it plays an input script (lines "frame action").
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Scenes.Register();
			Engine.LoadScene(Scenes.Splash);
			using (TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
				Play(script);
			return 0;
		}

		// Actions: "key NAME" (a key down in that frame), "send OBJECT METHOD [ARG]" (a tap on a
		// button wired to METHOD), "gui LABEL" (a GUI.Button click), "background"/"foreground" (the phone
		// leaves or comes back), "quit".
		public static void Play(TextReader script)
		{
			int frame = 0;
			string line;
			while ((line = script.ReadLine()) != null && !Engine.QuitRequested)
			{
				string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length < 2 || words[0].StartsWith("#"))
					continue;
				for (int at = int.Parse(words[0]); frame < at; frame++)
					Engine.Frame();
				string rest = words.Length > 2 ? words[2] : "";
				switch (words[1])
				{
					case "key": Engine.KeyDown(rest); break;
					case "gui": Engine.ClickGui(rest); break;
					case "send": Send(rest); break;
					case "background": Engine.ApplicationPause(true); break;
					case "foreground": Engine.ApplicationPause(false); break;
					case "quit": return;
					default: Console.Error.WriteLine("unknown action: " + line); break;
				}
			}
		}

		public static void Send(string target)
		{
			string[] words = target.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			GameObject go = GameObject.Find(words[0]);
			if (go == null)
				Console.Error.WriteLine("no object " + words[0]);
			else if (words.Length < 3)
				go.SendMessage(words[1]);
			else if (int.TryParse(words[2], out int number))
				go.SendMessage(words[1], number);
			else
				go.SendMessage(words[1], words[2]);
		}
	}
}
