// The start of the game: loads the menu, then plays typed commands from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Console.Write(Host.Start());
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null) Console.Write(Host.Do(line));
    }
}
