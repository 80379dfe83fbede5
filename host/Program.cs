// Stands in for the Unity player: loads the first scene, runs the frame loop and takes commands from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_WEB_BASE")))
        {
            Environment.SetEnvironmentVariable("UNITY_WEB_BASE", Stubs.GameServer.Start());
        }
        Engine.LoadScene("StartScene");
        Engine.Step();
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Commands.Run(line));
        }
        Stubs.GameServer.Stop();
    }
}
