// The start: plays the phone for the app; reads commands from standard input and prints the screen after each.
using System;
using System.IO;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Directory.GetCurrentDirectory(), "data"), locale = "da-DK";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--locale" && i + 1 < args.Length) locale = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: AndroidHost [--data DIR] [--locale NAME]\ncommands: " + Phone.Commands);
                    return 2;
                }
            }
            var phone = new Phone(data, locale);
            // What the app itself writes to the console is its log (logcat), not the screen.
            var screen = Console.Out;
            Console.SetOut(Console.Error);
            screen.Write(phone.Start());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0)
                    continue;
                if (Console.IsInputRedirected)
                    screen.WriteLine("> " + line);
                screen.Write(phone.Execute(line));
            }
            // The app's own threads may still run; the phone goes off with them.
            Environment.Exit(0);
            return 0;
        }
    }
}
