using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Unity player's part: registers the build's scenes and starts the player.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Engine.StartPlayer();
    }
}
