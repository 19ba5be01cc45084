using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Unity player's part: registers the build's scenes, starts the player on Intro and plays the
/// commands typed on standard input until Quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        new Scenes(Scenes.DataFile).Register();
        Engine.StartPlayer();
        SceneManager.LoadScene("Intro");
        var commands = new Commands(Console.Out);
        commands.Execute("wait 0");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            if (!commands.Execute(line))
            {
                return;
            }
        }
        // Closing the player at the end of input quits the game.
        Application.Quit();
    }
}
