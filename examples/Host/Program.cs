// The start. It plays the engine's part with the stand-in (it builds what a scene would hold, sets the
// inspector fields and runs frames) and makes the calls that the rest of the game would make, one block
// a job, printing what came back.
using System;
using UnityEngine;

Console.WriteLine("== Empty scene");
Frames(3);
Host.Quit();
Console.WriteLine("ran 3 frames to t = {0:F1} s and quit", Time.time);

Console.WriteLine("== Licence");
const string madeUpKey = "QWERT-YUIOP-ASDFG-HJKLZ";
Console.WriteLine("user id: {0}", LicenceChalengeCalculator.GetUserIdFromLicenceKey(madeUpKey));
Console.WriteLine("format check of {0}: {1}", madeUpKey, LicenceChalengeCalculator.LicenceAppearsValid(madeUpKey) ? "passed" : "refused");

static void Frames(int count, float deltaTime = 0.1f)
{
	for (var i = 0; i < count; i++)
	{
		Host.RunFrame(deltaTime);
	}
}
