// The start: plays the commands of the file named on the command line, or of standard input.
using System;
using System.IO;

namespace MultiverseHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new Host(Console.Out, Path.Combine(Path.GetTempPath(), "multiverse-host"));
            TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                host.Run(line);
            }
        }
    }
}
