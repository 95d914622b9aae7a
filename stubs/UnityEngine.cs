// Stand-in for the Unity engine: scene objects and components, the frame loop with its clock and
// coroutines, labels, animators and Social. It draws nothing: what a player would see is logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public class Component {
		public GameObject gameObject;
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		/// <summary>
		/// Runs the routine to its first yield now, as Unity does, but returns nothing and keeps
		/// the routine going after the object is hidden, where Unity stops it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Resume(routine); }
	}

	public class GameObject {
		public string name;
		public bool activeSelf = true;
		private List<Component> _components = new List<Component>();

		public GameObject(string name) { this.name = name; }

		public void SetActive(bool value) {
			activeSelf = value;
			Debug.Log(name + (value ? " shown" : " hidden"));
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			_components.Add(component);
			Engine.Added(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return _components.OfType<T>().FirstOrDefault(); }
	}

	// The engine's part: Awake on a new component; a frame: Start, the clock, due coroutines.
	public static class Engine {
		private static float _time;
		private static List<Component> _toStart = new List<Component>();
		private static List<(IEnumerator, float)> _waiting = new List<(IEnumerator, float)>();

		internal static void Added(Component component) {
			// Awake runs here even when the object is inactive; Unity waits until the object is
			// active.
			Call(component, "Awake");
			_toStart.Add(component);
		}

		private static void Call(Component component, string method) {
			component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
		}

		public static void Frame(float seconds) {
			var starting = _toStart.ToList();
			_toStart.Clear();
			// Start runs on the next Frame for each new component, active or not; Unity waits
			// until the object is active.
			starting.ForEach(c => Call(c, "Start"));
			_time += seconds;
			foreach (var waiting in _waiting.Where(w => w.Item2 <= _time).ToList()) {
				_waiting.Remove(waiting);
				Resume(waiting.Item1);
			}
		}

		internal static void Resume(IEnumerator routine) {
			if (routine.MoveNext()) {
				_waiting.Add((routine, _time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Animator : Component {
		public void SetTrigger(string name) { Debug.Log(gameObject.name + " plays " + name); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Social {
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
		public static void ReportProgress(string id, double progress, Action<bool> callback) => Active.ReportProgress(id, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		private string _text = "";
		public string text {
			get { return _text; }
			set { _text = value; Debug.Log(gameObject.name + " shows \"" + value + "\""); }
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface IAchievement {
		string id { get; }
		double percentCompleted { get; }
	}

	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportProgress(string id, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}
