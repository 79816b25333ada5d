/*
 * Runs the demo from the console. Main starts the server on the data folder, which is the first
 * argument or "data" beside the executable. It sets an English Android device with a 1080 by 1920
 * portrait screen, builds the scene and plays two seconds so the scripts start and download. After
 * that, each input line runs one command through Tap and plays two more seconds, so the command's
 * effects appear before the next line is read.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part: starts the stand-in server, sets the device, builds the scene, plays frames and
/// takes the player's taps from standard input, one a line.
/// </summary>
public static class Program {

	public static void Main (string[] Args)
	{
		using CrosspromoServer Server = new CrosspromoServer(Args.Length > 0 ? Args[0] : Path.Combine(AppContext.BaseDirectory, "data"));
		Application.platform = RuntimePlatform.Android;
		Application.systemLanguage = SystemLanguage.English;
		Screen.width = 1080;
		Screen.height = 1920;
		Screen.orientation = ScreenOrientation.Portrait;
		DemoScene.Build(Server.BaseUrl);
		// Two seconds at 1/30 s per frame is about 60 frames. The float sum decides the exact
		// count.
		Engine.Play(2);

		string Line;
		while ((Line = Console.ReadLine()) != null)
		{
			// A failing command is printed and the loop goes on to the next line.
			try
			{
				Tap(Line.Trim());
				Engine.Play(2);
			}
			catch (Exception Error)
			{
				Console.WriteLine(Error);
			}
		}
	}

	static void Tap (string Command)
	{
		string[] Words = Command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The press only takes effect in the next frame, which Play(2) then runs.
		if (Words.Length == 3 && Words[0] == "tap" && float.TryParse(Words[1], out float X) && float.TryParse(Words[2], out float Y))
			Input.Press(new Vector3(X, Y, 0));
		else if (Command == "coin")
			Find<SyladexCoinController>("SyladexCoin").OpenCrosslinksPanel();
		else if (Command == "push open" || Command == "push close")
		{
			// Find returns null whenever the object is inactive or missing, because
			// GameObject.Find only looks at active objects.
			CrosspromoPushPanel Panel = Find<CrosspromoPushPanel>("PushPanel");
			if (Panel == null) Console.WriteLine("No push panel is shown.");
			else if (Command == "push open") Panel.OpenLink();
			else Panel.CloseWindow();
		}
		else if (Command == "promo")
		{
			CrossPromoShowPush Push = Find<CrossPromoShowPush>("CrossPromoShowPush");
			// The CrossPromoShowPush object itself is always active. Whether a message shows
			// depends on its Canvas child.
			if (Push.Canvas.activeSelf) Push.OpenPromoUrl();
			else Console.WriteLine("No push message is shown.");
		}
		else if (Words.Length == 2 && Words[0] == "app" && int.TryParse(Words[1], out int Number))
		{
			// App numbers are 1-based and follow scene order over active objects only, so the
			// inactive prefab is never counted. For example, with three copies, "app 3" opens the
			// last one.
			CrosspromoAppPanel[] Apps = UnityEngine.Object.FindObjectsOfType<CrosspromoAppPanel>();
			if (Number >= 1 && Number <= Apps.Length) Apps[Number - 1].OpenLink();
			else Console.WriteLine("No app " + Number + " is shown.");
		}
		else if (Command == "banner")
			Find<CrosspromoBannerPanel>("CrosspromoBanner").OpenLink();
		else if (Command == "interstitial")
			Find<AdMobShowInterstitial>("AdMobInterstitial").ShowInterstitial();
		else
			Console.WriteLine("Not a command: " + Command);
	}

	static T Find<T> (string Name)
	{
		GameObject Found = GameObject.Find(Name);
		return Found == null ? default(T) : Found.GetComponent<T>();
	}
}
