// The start example: does the engine's part of running the game. It builds the first scene, runs
// frames through the program's own start-up to the landing page, then reads a user's input as
// command lines on standard input (typed or piped from a file) until quit, the end of the input
// or Application.Quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        SceneTable.Launch();
        string line;
        while (!StandInEngine.QuitRequested && !Commands.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected && line.Trim() != "") Console.WriteLine("> " + line.Trim());
            string output = Commands.Run(line);
            if (output != "") Console.WriteLine(output);
        }
    }
}
