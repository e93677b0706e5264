using System;

/// <summary>
/// dotnet run --project host [-- --data DIR] [--test-mode]: starts the game on the save folder DIR
/// (default "userdata") and reads one command a line from standard input until quit or the end of
/// the input, which quits too.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = "userdata";
        bool testMode = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                data = args[++i];
            }
            else if (args[i] == "--test-mode")
            {
                testMode = true;
            }
            else
            {
                Console.Error.WriteLine("usage: Host [--data DIR] [--test-mode]");
                return 2;
            }
        }
        var host = new GameHost(data, testMode);
        // Piped input is echoed, so the output reads as a transcript.
        bool echo = Console.IsInputRedirected;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (echo)
            {
                Console.WriteLine("> " + line);
            }
            if (!host.Execute(line))
            {
                return 0;
            }
        }
        host.Execute("quit");
        return 0;
    }
}
