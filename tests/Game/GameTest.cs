using System.IO;
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Game
{
    /// <summary>
    /// Plays the game as the start does: its scenes and shared assets, driven by typed commands.
    /// </summary>
    public abstract class GameTest : EngineTest
    {
        protected Scenes Scenes;
        private readonly StringWriter _output = new StringWriter();
        protected readonly Commands Commands;

        protected GameTest()
        {
            Restart();
            Commands = new Commands(_output);
        }

        /// <summary>
        /// A fresh player with the same PlayerPrefs folder, as when the program is started again.
        /// </summary>
        protected void Restart()
        {
            Engine.Reset();
            Scenes = new Scenes(Scenes.DataFile);
            Scenes.Register();
        }

        protected void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Do("wait 0");
        }

        /// <summary>
        /// Runs command lines and returns what they printed.
        /// </summary>
        protected string Do(params string[] lines)
        {
            int start = _output.GetStringBuilder().Length;
            foreach (var line in lines)
            {
                Commands.Execute(line);
            }
            var printed = _output.ToString().Substring(start);
            Assert.DoesNotContain("No button", printed);
            return printed;
        }

        protected IntVariable Int(string name) => Scenes.Get<IntVariable>(name);

        protected BoolVariable Bool(string name) => Scenes.Get<BoolVariable>(name);

        protected static string Scene => SceneManager.GetActiveScene().name;

        protected static GameObject Find(string name) => GameObject.Find(name);

        protected static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;

        protected static BattleSystem Battle => Find("BattleSystem").GetComponent<BattleSystem>();
    }
}
