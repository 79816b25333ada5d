using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Each test starts a new process's state: scene, statics, PlayerPrefs; what the code prints is kept. </summary>
public abstract class Harness : IDisposable {

	protected readonly StringWriter Output = new StringWriter();

	protected Harness ()
	{
		Console.SetOut(Output);
		PlayerPrefs.DeleteAll();
		Application.OpenedURLs.Clear();
		Application.platform = RuntimePlatform.Android;
		NewLaunch();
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

	public virtual void Dispose ()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
	}
}
