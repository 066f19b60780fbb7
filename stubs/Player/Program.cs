// The host program: `dotnet run --project stubs/Player`, then one command a line on standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Host.Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Host.Do(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output.TrimEnd('\n'));
            }
            if (line.Trim() == "quit")
            {
                return;
            }
        }
        Host.Do("quit");
    }
}
