/*
 * Moves the directory named by the first command-line argument to the path in the second, printing
 * any exception's message instead of crashing.
 */
using System;

namespace MoveAppFolder
{
    class Program
    {
        static void Main(string[] args)
        {
            // With fewer than two arguments the program exits silently, and extra arguments are
            // ignored.
            if (args.Length >= 2)
            {
                try
                {
                    string originalDir = args[0], newDir = args[1];
                    System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(originalDir);
                    // Skips the move silently if the source is missing or the destination already
                    // exists.
                    if (dir.Exists && !System.IO.Directory.Exists(newDir))
                        dir.MoveTo(newDir);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"错误:{ex.Message}");
                }
            }
        }
    }
}
