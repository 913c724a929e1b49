// Starts the app as the engine would, pointed at the server named by the arguments
// (default 127.0.0.1 and the code's port), and runs the typed commands of standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        NetWorkScript.ServerIP = args.Length > 0 ? args[0] : "127.0.0.1";
        NetWorkScript.Port = args.Length > 1 ? int.Parse(args[1]) : NetWorkScript.Port;
        var host = new Host();
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (true)
        {
            host.Frame();
            if (lines.TryTake(out var command))
            {
                if (command.Trim() == "quit")
                {
                    break;
                }
                var output = host.Run(command);
                if (output != null)
                {
                    Console.WriteLine(output);
                }
            }
            else if (lines.IsCompleted)
            {
                break;
            }
        }
        // The network threads never end by themselves.
        Environment.Exit(0);
    }
}
