// Stands in for starting the native Java app: options, then the lines of a script file or of standard input.
namespace Fabric.Stubs.NativeHost;

public static class Program
{
    /// <summary>
    /// Options: --server HOST:PORT (the stand-in server; default 127.0.0.1:5443), --data FILE (what only the
    /// device keeps; default device.json beside the program), --seed FILE (the company; default seed.json, the
    /// server's seed), --jobclock ID (a simulated JobClock with this hex device id in Bluetooth range), and a
    /// script file to run instead of standard input.
    /// </summary>
    public static int Main(string[] args)
    {
        string Option(string name, string fallback)
        {
            var i = Array.FindIndex(args, a => a == "--" + name || a.StartsWith("--" + name + "="));
            if (i < 0) return fallback;
            return args[i].Contains('=') ? args[i].Split('=', 2)[1] : args[i + 1];
        }
        var options = new[] { "--server", "--data", "--seed", "--jobclock" };
        var script = args.Where((a, i) => !a.StartsWith("--") && (i == 0 || !options.Contains(args[i - 1]))).FirstOrDefault();

        using var host = new Host(Option("server", "127.0.0.1:5443"),
            Option("seed", Path.Combine(AppContext.BaseDirectory, "seed.json")),
            Option("data", Path.Combine(AppContext.BaseDirectory, "device.json")),
            Console.Out);
        host.Start();
        if (Option("jobclock", null) is string jobClock)
            global::Android.Bluetooth.BluetoothRadio.Add(new global::JobClock.Simulator.SimulatedJobClock(Convert.ToUInt32(jobClock, 16)));
        using var input = script == null ? Console.In : new StreamReader(script);
        for (string line; (line = input.ReadLine()) != null;)
        {
            if (script != null) Console.WriteLine("> " + line);
            if (!host.Run(line)) break;
        }
        return 0;
    }
}
