// The start: device options from the command line, then the player's input from standard input, one command a line.
using System;
using System.Globalization;
using UnityEngine;

namespace Example {

public static class Program {
	const string Commands = "commands: wait S | click NAME[#N] | show NAME[#N] | list | pause | resume | offline | online";

	/// <summary>
	/// Bad options end the run with exit code 2: Enum.Parse raises ArgumentException for an unknown
	/// language and int.Parse raises FormatException or OverflowException for a bad seed. Otherwise
	/// the code is 0 once standard input ends.
	/// </summary>
	public static int Main(string[] args) {
		DeviceOptions options;
		try {
			options = DeviceOptions.Parse(args);
		} catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException) {
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine(DeviceOptions.Usage);
			return 2;
		}
		var scene = Scene.Build(options);
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			// Splits on whitespace into at most two parts, so "click Creature1#2" gives the
			// command "click" and the argument "Creature1#2", and a name keeps any inner spaces.
			string[] w = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = w.Length > 1 ? w[1].Trim() : null;
			switch (w[0]) {
				case "wait":
					// A bare "wait" leaves arg null, TryParse then returns false, and the usage is
					// printed; negative seconds are refused too.
					if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) && s >= 0) Host.Wait(s);
					else Console.WriteLine("usage: wait SECONDS");
					break;
				case "click":
					if (arg == null) { Console.WriteLine("usage: click NAME[#N]"); break; }
					string refused = scene.Click(arg);
					if (refused != null) Console.WriteLine("click refused: " + refused);
					break;
				case "show":
					Console.WriteLine(arg == null ? "usage: show NAME[#N]" : scene.Show(arg));
					break;
				case "list": Console.WriteLine(scene.List()); break;
				case "pause": Host.Pause(true); break;
				case "resume": Host.Pause(false); break;
				// These change only the reachability the code reads, not the scene, so checks made
				// later see the new state.
				case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
				case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
				default: Console.WriteLine(Commands); break;
			}
		}
		// Runs only after input ends, so prefs changed during the run are saved once, at exit.
		PlayerPrefs.Save();
		return 0;
	}
}

}
