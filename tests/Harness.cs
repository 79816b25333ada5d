using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Each test starts a new process's state: scene, statics, PlayerPrefs; what the code prints is kept. </summary>
public abstract class Harness : IDisposable {

	protected readonly StringWriter Output = new StringWriter();
	protected readonly string Data = Directory.CreateTempSubdirectory().FullName;
	CrosspromoServer Server;

	protected Harness ()
	{
		Console.SetOut(Output);
		PlayerPrefs.DeleteAll();
		Application.OpenedURLs.Clear();
		Application.platform = RuntimePlatform.Android;
		Application.systemLanguage = SystemLanguage.English;
		Screen.width = 1080;
		Screen.height = 1920;
		File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "icon.png"), Path.Combine(Data, "icon.png"));
		NewLaunch();
	}

	/// <summary> A launch of the example's scene against the stand-in server on the test's data. </summary>
	protected void Launch ()
	{
		NewLaunch();
		Server ??= new CrosspromoServer(Data);
		DemoScene.Build(Server.BaseUrl);
		Engine.Play(2);
	}

	protected void Write (string Name, string Root, params string[] Entries)
	{
		File.WriteAllText(Path.Combine(Data, Name), "<?xml version=\"1.0\"?><" + Root + ">" + string.Concat(Entries.Select(E => "<Entry>" + E + "</Entry>")) + "</" + Root + ">");
	}

	/// <summary> The lines printed so far that hold Part. </summary>
	protected string[] Said (string Part)
	{
		return Output.ToString().Split('\n').Where(L => L.Contains(Part)).Select(L => L.Trim()).ToArray();
	}

	/// <summary> A later launch: the scene and the statics are new, PlayerPrefs stay. </summary>
	protected static void NewLaunch ()
	{
		Engine.Clear();
		AdMobStatic.Banners = null;
		AdMobStatic.Interstitials = null;
		AdMobStatic.BannerViews = null;
		AdMobStatic.InterstitialAds = null;
		AdMobStatic.InterstitialShowFrequences = null;
		AdMobStatic.CurrentInterstitials.Clear();
		CrosspromoStatic.ShowedInThisLaunch = false;
		CrosspromoStatic.PushMessageShowedInThisLaunch = false;
		CrosspromoStatic.AppLaunchReportSent = false;
	}

	/// <summary> Adds a component to an inactive object, sets it, then wakes it, as a scene load does. </summary>
	protected static T Place<T> (string Name, Action<T> Set) where T : Component, new()
	{
		GameObject Placed = new GameObject(Name);
		Placed.SetActive(false);
		T Added = Placed.AddComponent<T>();
		Set(Added);
		Placed.SetActive(true);
		return Added;
	}

	public void Dispose ()
	{
		Server?.Dispose();
		Directory.Delete(Data, true);
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
	}
}
