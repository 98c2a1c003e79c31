// Stand-in for the game's servers: serves the Catapult events (and the level routes) on loopback
// until it is stopped.
//   dotnet run --project stubs/Server [port]
using System;
using System.Threading;

int port = args.Length > 0 ? int.Parse(args[0]) : GameServer.DEFAULT_PORT;
GameServer server = GameServer.Start(port);
Console.WriteLine("[Server] listening on " + server.Url);
Thread.Sleep(Timeout.Infinite);
