// The suggestion server stand-in: dotnet run --project stubs/SuggestServer -- PORT
using System;
using System.Threading;

var server = new SuggestServer.Server(int.Parse(args[0]));
Console.WriteLine("suggestions on 127.0.0.1:" + server.Port);
Thread.Sleep(Timeout.Infinite);
