// The start. It plays Unity's part and no more: it makes the boot scene's object, a GameObject
// carrying Gem and Main, and runs the frame loop.
//   dotnet run --project host [frames]
using UnityEngine;

int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
GameObject boot = new GameObject("Boot");
boot.AddComponent<Gem>();
boot.AddComponent<Main>();
Engine.Run(frames);
Debug.Log("[Host] ran " + frames + " frames");
Engine.Reset();
