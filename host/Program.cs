// The start. It plays Unity's part and no more: it makes the boot scene's object, a GameObject
// carrying Gem and Main, and runs the frame loop in real time.
//   dotnet run --project host [frames]   (start.sh brings up the server stand-in first)
using System.Threading;
using UnityEngine;

int frames = args.Length > 0 ? int.Parse(args[0]) : 180;
GameObject boot = new GameObject("Boot");
boot.AddComponent<Gem>();
boot.AddComponent<Main>();
System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
for (int frame = 1; frame <= frames; frame++)
{
	Engine.Frame();
	int wait = (int)(frame * Time.deltaTime * 1000f - clock.ElapsedMilliseconds);
	if (wait > 0)
	{
		Thread.Sleep(wait);
	}
}
Debug.Log("[Host] ran " + frames + " frames");
Engine.Reset();
