/*
 * Checks that muting from the main menu's Sound button survives a restart on the same save folder,
 * and that the pause menu's PauseSound turns sound back on for the next run.
 */
using Example;
using TapTraffic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SoundSettingTests : GameTest
    {
        /// <summary>
        /// Starts the program again on the same save folder: every object goes, the menu loads.
        /// </summary>
        void Restart()
        {
            // Clearing the host drops every object, so only what was saved carries over.
            Host.Reset();
            Load(Scenes.Menu);
            Player.Wait(2.5f);
        }

        /// <summary>
        /// The icon is interactable only while sound is on.
        /// </summary>
        static bool SoundIconOn { get { return Find<UnityEngine.UI.Button>("SoundIcon").interactable; } }

        [Fact]
        public void SoundSettingSurvivesARestart()
        {
            Restart();
            Assert.True(Player.Click("Sound"));
            Assert.True(SoundManager.Muted);

            Restart();
            Assert.True(SoundManager.Muted);
            Assert.False(SoundIconOn);
            // Muted sound shows as a global volume of 0.
            Assert.Equal(0f, GameHelper.Sound.SoundManager.Instance.GlobalVolume);

            Play(Scenes.Level1);
            Player.Click("Pause");
            Assert.True(Player.Click("PauseSound"));
            Restart();
            Assert.False(SoundManager.Muted);
            Assert.True(SoundIconOn);
        }
    }
}
