using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameTests;

using Assert = Xunit.Assert;

// Shared by the run tests: a run started from the home page, items laid on the road ahead, notifications heard.
public abstract class RunTest : GameTest
{
	protected static IToolService Tools => ServiceFactory.SharedFactory.GetToolService();
	protected static Player P => Player.sharedPlayer();
	protected static T Laid<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>()[0];
	// A tap on an in-run tool button ("0-enlarge", "1-shield", "2-magnet").
	protected static void Tap(string button) => GameObject.Find(button).SendMessage("buyActiveTool");
	protected static float Timed(Func<bool> done) { float start = Time.time; FramesUntil(done, 900); return Time.time - start; }

	// Guide done, then GameStarter from the home page; returns once the intro hands control over.
	protected static Player StartRun(int dieRush = 0)
	{
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
		Tools.SetToolCount(TOOL_TYPE.DIE_RUSH, dieRush);
		Engine.LoadScene("seer_homepage");
		GameStarter.SharedGameStarter.StartGame(2);
		FramesUntil(() => P != null && P.isControl);
		return P;
	}

	// Runs on until the player's world z reaches z (the roads run along +z; the first level starts at 116).
	protected static void RunTo(float z, int limit = 3000) => FramesUntil(() => P.transform.position.z >= z, limit);

	// Runs on until an active T that a level laid lies ahead of the player; returns the nearest.
	protected static T Ahead<T>(int limit = 3000) where T : Component
	{
		T found = null;
		FramesUntil(() => (found = UnityEngine.Object.FindObjectsOfType<T>().Where(t => t.gameObject.activeInHierarchy && t.transform.position.z > P.transform.position.z)
			.OrderBy(t => t.transform.position.z).FirstOrDefault()) != null, limit);
		return found;
	}

	public class Heard : MonoBehaviour
	{
		public List<int> themes = new List<int>();
		public int miles, resumes;
		void OnSeerSceneChange() => themes.Add(SceneManager.currentScene);
		void INGAME_NEW_DISTANCE_REACHED() => miles++;
		void INGAME_ON_RESUME_OBSTACLE_MANAGER() => resumes++;
	}

	protected static Heard Listen(string notification)
	{
		Heard heard = Host.Scenes.Add<Heard>("Heard");
		NotificationCenter.DefaultCenter.AddObserver(heard, notification);
		return heard;
	}
}
