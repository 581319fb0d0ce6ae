using System;
using System.Linq;
using UnityEngine;
using Xunit;
public class ZzTmpProbe {
	[Fact]
	public void Probe() {
		Runner r = Harness.Fresh(7);
		foreach (string c in new[] { "wait 8", "press TimeChallengeClick", "wait 3", "press LargeDialogPlayButtonPress", "wait 10" }) r.Execute(c);
		var tc = Player.Objects.Select(o => o.GetComponent<TimeChallengeController>()).First(x => x != null);
		Console.WriteLine(Runner.Show());
		r.Execute("press Wheel4/RotateButtonClicked"); r.Execute("wait 1");
		Console.WriteLine("after one press: " + tc.boardRef.wheelScripts[4].GetWheelPosition());
		Console.WriteLine(Runner.Show());
		foreach (WordData w in tc.GetLevel().levelWordData.Values.Where(x => !x.banned).OrderBy(x => x.wordLen).Take(6)) {
			Console.Write(w.word + " " + w.points + ":");
			for (int i = 0; i < w.wordLen; i++) Console.Write(" W" + w.wheelIDS[i] + "@" + w.wheelPositions[w.wheelIDS[i]] + "/" + w.segIDS[i]);
			Console.WriteLine("   now: " + string.Join(",", tc.boardRef.wheelScripts.Select(x => x.GetWheelPosition())));
		}
	}
}
