/*
 * Checks the Intro and Menu scenes: the intro's timed hand-off to the Menu, record labels read
 * from PlayerPrefs, the Play button's hover help and scene change, Quit, and icons for owned
 * idols.
 */
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void IntroClipEndsInTheMenu()
        {
            Load("Intro");
            Do("wait 2.9");
            // Still on the intro at 2.9 s and in the Menu 0.2 s later, so the switch happens
            // between 2.9 and 3.1 s.
            Assert.Equal("Intro", Scene);

            Assert.Contains("[scene] Menu", Do("wait 0.2"));
        }

        [Fact]
        public void MenuShowsTheRecordsKeptInPlayerPrefs()
        {
            Load("Menu");
            Assert.Equal("0", Text("BossRecord"));

            PlayerPrefs.SetInt("highBoss", 2);
            PlayerPrefs.SetInt("highBandit", 7);
            PlayerPrefs.Save();
            // The records are read when the Menu loads, so the saved values show only after a
            // restart and a fresh Load.
            Restart();
            Load("Menu");

            Assert.Equal("2", Text("BossRecord"));
            Assert.Equal("7", Text("BanditRecord"));
        }

        [Fact]
        public void PlayShowsItsHelpAndLoadsTheLobby()
        {
            Load("Menu");

            Assert.Contains("PlayHelp: ", Do("hover Play"));
            Assert.Contains("PlayHelp hidden", Do("unhover Play"));
            Assert.Contains("[scene] Lobby", Do("click Play"));
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            Load("Menu");

            Assert.False(Commands.Execute("click Quit"));
        }

        [Fact]
        public void OwnedIdolsShowTheirIcon()
        {
            // Set before Load so the Menu shows icons for owned idols only.
            Bool("idolebob").Value = true;
            Bool("idoleVieSup").Value = true;

            Load("Menu");

            Assert.NotNull(Find("IconBob"));
            Assert.NotNull(Find("IconVieSup"));
            Assert.Null(Find("IconDoree"));
            Assert.Null(Find("IconPoulpe"));
        }
    }
}
