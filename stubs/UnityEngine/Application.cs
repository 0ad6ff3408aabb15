// Stand-in for the Unity engine: Application (a desktop player here; scene loads are recorded and printed).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		static string dataFolder;

		/// <summary>
		/// Always LinuxPlayer, so code that checks for Android or iPhone takes its other branch.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-game");
					Directory.CreateDirectory(dataFolder);
				}
				return dataFolder;
			}
			set { dataFolder = value; }
		}
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>
		/// No scene loads; objects already present stay.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Driver.ScenesAsked.Add(name);
			Console.WriteLine("[scene] " + name);
		}
		public static void LoadLevel(int index) { LoadLevel(index.ToString()); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
		public static void Quit() { Console.WriteLine("[quit]"); }
	}
}
