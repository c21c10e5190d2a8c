/*
 * Checks the static SettingController properties that keep player settings in PlayerPrefs. Each
 * test starts from empty prefs and game mode 0, since map levels are stored per mode, so reading
 * before writing gives a new player's defaults.
 */
using System;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalroDor.BallX.Tests
{
    public class SettingsTests : IDisposable
    {
        public SettingsTests()
        {
            Dispose();
        }

        public void Dispose()
        {
            PlayerPrefs.DeleteAll();
            Constant.GAME_MODE = 0;
        }

        [Fact]
        public void SavedPlayerSettingsKeepTheirValues()
        {
            SettingController.SCORE = 120;
            SettingController.GAME_COIN = 300;
            SettingController.SOUND_STATE = (int)SettingController.SOUND_ACTIVE.OFF;
            SettingController.RATE_REQUEST = 2;
            SettingController.SET_MAP_LEVEL(5, 12);
            SettingController.SET_MAP_PERFECT(5, 3);
            SettingController.CAN_MORE_ACTION = true;

            Assert.Equal(120, SettingController.SCORE);
            Assert.Equal(300, SettingController.GAME_COIN);
            Assert.Equal((int)SettingController.SOUND_ACTIVE.OFF, SettingController.SOUND_STATE);
            Assert.Equal(2, SettingController.RATE_REQUEST);
            Assert.Equal(12, SettingController.MAP_LEVEL(5));
            Assert.Equal(3, SettingController.MAP_PERFECT(5));
            // 3 perfect of 12 levels is 25 percent.
            Assert.Equal(25, SettingController.MAP_PERCENT_PERFECT(5));
            // Only size 5 has a level here, so the total for mode 0 is 12.
            Assert.Equal(12, SettingController.TOTAL_LEVEL(0));
            // Setting this cooldown flag closes it, as with CAN_GET_REWARED below.
            Assert.False(SettingController.CAN_MORE_ACTION);
            // CURRENT_TIMESTAMP is in Unix seconds and is read before UtcNow, so the difference is
            // 0, or -1 when a second ticks over between the two reads.
            Assert.InRange(Constant.CURRENT_TIMESTAMP - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 0);
        }

        [Fact]
        public void TheScoreIsStoredWithItsOffset()
        {
            Assert.Equal(0, SettingController.SCORE);
            SettingController.SCORE = 10;
            // A score of 10 is stored as 65, so the raw key does not hold the score itself.
            Assert.Equal(65, PlayerPrefs.GetInt("SCORE_KEY"));
        }

        [Fact]
        public void FlagsAreTheKeysPresence()
        {
            Assert.False(SettingController.FIRST_USE);
            Assert.False(SettingController.RATED);
            Assert.False(SettingController.NOADS);

            // Assigning false still writes each key, and presence alone makes each flag read true.
            SettingController.FIRST_USE = false;
            SettingController.RATED = false;
            SettingController.NOADS = false;

            Assert.True(SettingController.FIRST_USE);
            Assert.True(SettingController.RATED);
            Assert.True(SettingController.NOADS);
        }

        [Fact]
        public void SoundStateStartsOnAndIsKeptToZeroOrOne()
        {
            Assert.Equal((int)SettingController.SOUND_ACTIVE.ON, SettingController.SOUND_STATE);
            // 3 reads back as 1, and 2 as 0.
            SettingController.SOUND_STATE = 3;
            Assert.Equal(1, SettingController.SOUND_STATE);
            SettingController.SOUND_STATE = 2;
            Assert.Equal(0, SettingController.SOUND_STATE);
        }

        [Fact]
        public void HintsStartAtFiveAndUsedHintTakesOne()
        {
            Assert.Equal(5, SettingController.HINT_NUMBER);
            SettingController.USED_HINT();
            Assert.Equal(4, SettingController.HINT_NUMBER);
        }

        [Fact]
        public void PercentPerfectWithoutKeysAndWithTheLevelOnly()
        {
            // With neither level nor perfect stored, the percent is -1.
            Assert.Equal(-1, SettingController.MAP_PERCENT_PERFECT(6));

            SettingController.SET_MAP_LEVEL(6, 8);
            // A level without a stored perfect counts as all perfect: 8 of 8, 100 percent.
            Assert.Equal(100, SettingController.MAP_PERCENT_PERFECT(6));
            Assert.Equal(8, SettingController.MAP_PERFECT(6));
        }

        [Fact]
        public void PerfectIsCappedAtTheLevel()
        {
            SettingController.SET_MAP_LEVEL(7, 4);
            SettingController.SET_MAP_PERFECT(7, 9);
            // A perfect of 9 is cut down to the level of 4.
            Assert.Equal(4, SettingController.MAP_PERFECT(7));
        }

        [Fact]
        public void TotalLevelSumsSizesFiveToEighteenOfTheGivenMode()
        {
            SettingController.SET_MAP_LEVEL(5, 3);
            SettingController.SET_MAP_LEVEL(18, 4);
            // Size 19 lies outside 5 to 18 and does not count.
            SettingController.SET_MAP_LEVEL(19, 50);
            Constant.GAME_MODE = 1;
            // SET_MAP_LEVEL stores under the current GAME_MODE while TOTAL_LEVEL takes the mode as
            // an argument: mode 0 sums 3 + 4 = 7, mode 1 has only 10.
            SettingController.SET_MAP_LEVEL(6, 10);

            Assert.Equal(7, SettingController.TOTAL_LEVEL(0));
            Assert.Equal(10, SettingController.TOTAL_LEVEL(1));
        }

        [Fact]
        public void ACooldownFlagClosesWhenSetAndOpensAfterItsTime()
        {
            Assert.True(SettingController.CAN_GET_REWARED);
            SettingController.CAN_GET_REWARED = true;
            Assert.False(SettingController.CAN_GET_REWARED);

            // 10801 seconds is one more than three hours, so the cooldown has run out and the flag
            // opens again.
            PlayerPrefs.SetInt("RW_GOT_HOUR_KEY", Constant.CURRENT_TIMESTAMP - 10801);
            Assert.True(SettingController.CAN_GET_REWARED);
        }
    }
}
