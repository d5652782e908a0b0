/*
 * Checks the rules beneath the jobs. These cover GameData's saving of best strokes and highest
 * level, the mapping from strokes to stars, and the cap on shot speed. They also cover tracks that
 * repeat whichever way a level is reached, the level names on result screens, and each main-menu
 * attempt starting fresh. The last rules cover the revive countdown and how ad closes and failures
 * end a level. Most tests run the scene through GameTest's Start, Play, Run and Wait; the first
 * drives GameData directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using Game;
using Game.Path;
using Game.Path.Modifiers;
using Game.Services;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests : GameTest
    {
        [Fact]
        public void GameDataKeepsTheBestStrokesAndTheHighestLevel()
        {
            GameData.Init();
            // OnWin keeps the lowest stroke count: 4 then 6 leaves 4, and 2 replaces it. Winning
            // level 3 sets the highest level to 4, and a later win on level 2 does not lower it.
            GameData.OnWin(1, 4);
            GameData.OnWin(1, 6);
            Assert.Equal(4, GameData.GetBestStrokesForLevel(1));
            GameData.OnWin(1, 2);
            Assert.Equal(2, GameData.GetBestStrokesForLevel(1));
            GameData.OnWin(3, 5);
            GameData.OnWin(2, 3);
            Assert.Equal(4, GameData.highestLevel);
            Assert.True(GameData.didWinPrevLevel);

            // A loss stores no strokes, so GetBestStrokesForLevel gives -1, and it clears
            // didWinPrevLevel.
            GameData.OnLose(4);
            Assert.Equal(-1, GameData.GetBestStrokesForLevel(4));
            Assert.False(GameData.didWinPrevLevel);
            Assert.Equal(4, GameData.prevPlayedLevel);
            Assert.False(GameData.firstPlay);
            // Keys stay in the order first written, with values updated in place. That is why
            // level 1's strokes, now 2, still come first.
            Assert.Equal(new[] { "__strokes_level_1__=2", "__level__=4", "__strokes_level_3__=5", "__strokes_level_2__=3" }, File.ReadAllLines(PlayerPrefs.FileName));
        }

        [Fact]
        public void RewardGoalsGiveStarsForStrokes()
        {
            Start();
            var goals = scene.levelManager.GetComponent<RewardGoals>();
            var rewards = new List<RewardType>();
            // Strokes 0 to 7 give: none; three stars for 1 and 2; two for 3 and 4; one for 5 and
            // 6; none for 7.
            for (int strokes = 0; strokes <= 7; strokes++) rewards.Add(goals.GetRewardForNumStrokes(strokes));
            Assert.Equal(new[] { RewardType.None, RewardType.ThreeStars, RewardType.ThreeStars, RewardType.TwoStars, RewardType.TwoStars, RewardType.OneStar, RewardType.OneStar, RewardType.None }, rewards);
        }

        [Fact]
        public void ShotSpeedStopsAtTheMaximum()
        {
            Start();
            Play();
            // An 800-pixel drag is twice the 400-pixel full pull, yet the speed stops at 18.
            Shoot(0f, -800f);
            Assert.Equal(18f, ball.GetComponent<Rigidbody>().velocity.magnitude, 0);
        }

        [Fact]
        public void LevelKeepsItsTrackAndModifiersWhicheverWayItIsReached()
        {
            Start(highestLevel: 2);
            string started = Line("Track");
            // From level 2 the first click reaches 1 and the others are refused there. One next
            // click must then rebuild the track seen at start.
            for (int level = 1; level <= 3; level++) Run("click PrevLevelButton");
            Run("click NextLevelButton");
            Assert.Equal(started, Line("Track"));

            Run("click PrevLevelButton");
            string browsed = Line("Track");
            // Level 1 segments carry only BumpDown modifiers, if any, and going to level 2 and
            // back keeps that track.
            foreach (Segment segment in scene.pathManager.segments)
            {
                foreach (ModifierType modifier in Get<Dictionary<ModifierType, bool>>(segment, "_modifiers").Keys)
                    Assert.Equal(ModifierType.BumpDown, modifier);
            }
            Run("click NextLevelButton");
            Run("click PrevLevelButton");
            Assert.Equal(browsed, Line("Track"));
        }

        [Fact]
        public void WinAndLoseScreensNameTheLevelPlayed()
        {
            Start(highestLevel: 3);
            Run("click PrevLevelButton");
            Play();
            Shoot(0f, -20f);
            Shoot(0f, -20f);
            Sink();
            Assert.StartsWith("GameWinUI: LEVEL 2 | FINISHED", Line("GameWinUI"));

            Run("click HomeButton");
            Play();
            Drop();
            Run("click SkipButton");
            // The lose screen shows a percent complete and names level 2, the level played, not
            // the highest.
            Assert.Matches(@"^GameLoseUI: \d+% COMPLETE \| LEVEL 2 \| TOUCH TO CONTINUE \| \[HomeButton\]$", Line("GameLoseUI"));
        }

        [Fact]
        public void EachAttemptFromTheMainMenuStartsAfresh()
        {
            Start(highestLevel: 4);
            Run("click PrevLevelButton");
            Run("click PrevLevelButton");
            Play();
            Assert.Equal("LevelUI: progress 0% | 2 | 3 | [HomeButton]", Line("LevelUI"));

            // After 15 s the ball has stopped. A touch and release at the same point must move it
            // less than 0.5.
            Shoot(0f, -100f);
            Wait(15f);
            Vector3 stopped = ball.trans.position;
            Run("down 540 500");
            Run("up 540 500");
            Wait(2f);
            Assert.InRange((ball.trans.position - stopped).magnitude, 0f, 0.5f);

            // Using the video in one attempt must not block it in the next: after going home and
            // back, a fall again offers the revive menu.
            Drop();
            Run("click PlayVideoButton");
            Run("click HomeButton");
            Play();
            Drop();
            Assert.Equal(LevelState.ReviveMenu, state);

            Run("click PlayVideoButton");
            Run("click HomeButton");
            Play();
            Shoot(0f, -20f);
            Shoot(0f, -20f);
            Sink();
            // Strokes restart with each attempt, so two shots show 2 strokes.
            Assert.Contains("| 2 STROKES |", Line("GameWinUI"));
        }

        [Fact]
        public void ReviveCountdownPlaysTheVideoAndASecondFallLoses()
        {
            Start();
            Play();
            Drop();
            Wait(2f);
            // A shot during the revive menu counts no stroke.
            Shoot(0f, -200f);
            Assert.Equal(0, Get<int>(scene.levelManager, "_numStrokes"));
            Wait(3.5f);

            // Without input, the countdown ends and the video revive runs by 5.5 s, putting the
            // ball back in play.
            Assert.Equal(LevelState.Playing, state);
            Assert.Single(scene.agentManager.agents);
            Wait(0.6f);
            Drop();
            // A second fall in the same attempt loses outright, with no revive menu.
            Assert.Equal(LevelState.Lose, state);
            Assert.Null(Line("ReviveMenu"));
        }

        [Fact]
        public void ClosedInterstitialLoadsTheSceneAgain()
        {
            Start();
            Play();
            Sink();
            // Waiting 30 s after the win lets an interstitial show on the next touch.
            Wait(30f);
            GameScene played = scene;
            var events = new List<AdManagerEventType>();
            scene.adManager.onEvent.AddListener(data => events.Add(data.eventType));
            Run("down 540 500");
            Run("up 540 500");

            Assert.Equal(new[] { AdManagerEventType.AdShown, AdManagerEventType.AdClosed }, events);
            // Closing the interstitial loads the scene again, a new GameScene object, and it opens
            // level 2.
            Assert.NotSame(played, scene);
            Assert.Equal("LevelUI: progress 0% | 2 | 3 | [HomeButton]", Line("LevelUI"));
        }

        [Fact]
        public void RewardedAdClosedUnrewardedOrFailedLoses()
        {
            Start();
            Play();
            Drop();
            // A rewarded video closed without a reward ends the level as a loss.
            scene.adManager.OnRewardedVideoClosed(null, EventArgs.Empty);
            Assert.Equal(LevelState.Lose, state);

            Run("down 540 500");
            Run("up 540 500");
            Wait(0.6f);
            Drop();
            Assert.Equal(LevelState.ReviveMenu, state);
            // A rewarded ad that fails to load while the revive menu is up also loses.
            scene.adManager.OnRewardedFailedToLoad(null, new AdFailedToLoadEventArgs());
            Assert.Equal(LevelState.Lose, state);
        }
    }
}
