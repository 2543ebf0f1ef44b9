using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	// Runs the host's commands and returns what they printed.
	public static string Run(params string[] commands)
	{
		var output = new StringWriter();
		TextWriter was = Console.Out;
		Console.SetOut(output);
		try { foreach (string c in commands) Host.Run(c); }
		finally { Console.SetOut(was); }
		return output.ToString();
	}

	// A new run through the intro into the menu, and on into the scene named.
	public static void Start(string scene = "TheMenu")
	{
		Host.Boot();
		Run("wait 2.6");
		if (scene != "TheMenu") Run("click Manager LoadScene " + scene, "wait 0.02");
	}

	// The game with the tutorial done by hand: the small box pushed off, the big one kicked.
	public static void PastTutorial()
	{
		Start("TheGame");
		Run("wait 2", "key RightArrow 2.3", "wait 2", "key LeftArrow 1.2", "key X 1.1");
	}

	public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	public static BoxScript[] Boxes => UnityEngine.Object.FindObjectsOfType<BoxScript>();

	// A box made as ObstacleMaker makes them.
	public static BoxScript Drop(bool big, float x, float y)
	{
		var maker = Get<ObstacleMaker>("Manager");
		var box = ((GameObject)UnityEngine.Object.Instantiate(big ? maker.bigBox : maker.smallBox, new Vector3(x, y, 0), Quaternion.identity)).GetComponent<BoxScript>();
		box.manager = maker;
		return box;
	}
}
