/*
 * Drives the connecting and network panels, the game state and the timer through a fresh Scene for
 * each test. Time advances only through Host.RunFrame, so every delay is measured in simulated
 * frames of a chosen length. Quits detects an exit by listening to Application.quitting.
 * Log.Capture reads console output, such as the "plays pulse" sound lines. The static Time and
 * Application state is shared by all tests, and parallel runs are turned off for the assembly in
 * Log.cs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Template.Client;
using Template.Example;
using Template.Helpers;

namespace Template.Tests
{
    public class PanelAndTimerTests
    {
        readonly Scene scene = Scene.Start();

        /// <summary>
        /// Runs count frames of the given length each, one second by default.
        /// </summary>
        static void Frames(int count, float seconds = 1)
        {
            for (int i = 0; i < count; i++) Host.RunFrame(seconds);
        }

        /// <summary>
        /// The handler is attached only around the call, so a quit raised elsewhere is not counted.
        /// </summary>
        static bool Quits(Action exit)
        {
            bool quit = false;
            Action onQuit = () => quit = true;
            Application.quitting += onQuit;
            exit();
            Application.quitting -= onQuit;
            return quit;
        }

        bool ConnectingButtonsShown()
        {
            var panel = scene.connectingPanel;
            // Asserts that the retry and exit buttons are always shown or hidden together, then
            // reports their shared state.
            Assert.Equal(panel.retryCallButton.gameObject.activeSelf, panel.exitButton.gameObject.activeSelf);
            return panel.retryCallButton.gameObject.activeSelf;
        }

        [Fact]
        public void ConnectingPanelShowsRetryAndExitAfterTheDelay()
        {
            scene.connectingPanel.gameObject.SetActive(true);
            Assert.False(ConnectingButtonsShown());
            // Two one-second frames (2 s) keep the buttons hidden. A further half-second frame,
            // 2.5 s in total, shows them, so the delay ends after 2 s and no later than 2.5 s.
            Frames(2);
            Assert.False(ConnectingButtonsShown());
            Frames(1, 0.5f);
            Assert.True(ConnectingButtonsShown());

            scene.connectingPanel.RetryButtonClicked();
            Assert.False(ConnectingButtonsShown());
            Assert.True(Quits(scene.connectingPanel.ExitButtonClicked));
        }

        [Fact]
        public void ConnectingDelayRestartsAfterRetryAndHoldsWhilePaused()
        {
            scene.connectingPanel.gameObject.SetActive(true);
            Frames(1, 1.5f);
            scene.connectingPanel.RetryButtonClicked();
            // That makes 3 s in total but only 1.5 s since retry, and the buttons stay hidden, so
            // retry restarts the delay.
            Frames(1, 1.5f);
            Assert.False(ConnectingButtonsShown());

            scene.container.Resolve<StateManager>().SwitchState(GameState.paused);
            // Three more seconds would bring the time since retry to 4.5 s, past the delay. The
            // buttons stay hidden because pausing holds the wait.
            Frames(3);
            Assert.False(ConnectingButtonsShown());
        }

        [Fact]
        public void NetworkPanelOpensClearedAndEnabledAndRetryDisablesItsButtons()
        {
            var panel = scene.netStatusPanel;
            var navigator = scene.container.Resolve<UITabNavigator>();
            // The selectable added here is cleared again when the panel opens.
            navigator.selectables.Add(panel.retryNetworkButton);

            panel.Show(true);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Empty(navigator.selectables);
            Assert.True(panel.retryNetworkButton.interactable && panel.logoutNetworkButton.interactable);
            panel.RetryNetworkButtonClicked();
            Assert.False(panel.retryNetworkButton.interactable || panel.logoutNetworkButton.interactable);
            panel.Show(false);
            Assert.False(panel.gameObject.activeSelf);
            panel.Show(true);
            Assert.True(panel.retryNetworkButton.interactable && panel.logoutNetworkButton.interactable);
            Assert.True(Quits(panel.ExitButtonClicked));
        }

        [Fact]
        public void GameStateStartsInInitAndOnlyPausedStopsGameTime()
        {
            var state = scene.container.Resolve<StateManager>();
            Assert.Equal(GameState.init, state.gameState);
            Assert.Equal(1, Time.timeScale);

            state.SwitchState(GameState.paused);
            Frames(1);
            Assert.True(state.Paused());
            // With the time scale at zero, a one-second frame adds nothing to Time.time.
            Assert.Equal(0, Time.time);

            // Returning to inGame restores the time scale from baseTimeScale, here 2.
            state.baseTimeScale = 2;
            state.SwitchState(GameState.inGame);
            Assert.True(state.InGame());
            Assert.Equal(2, Time.timeScale);
        }

        [Fact]
        public void TimerShowsTheStartTimeAndCountsDownEachSecond()
        {
            // Before the timer starts, the label shows the five-second start as mm:ss.
            Assert.Equal("00:05", scene.timer.timerTxt.text);
            scene.timer.StartTimer();
            // Two frames give 00:04, not 00:03, because the first frame after StartTimer counts no
            // second.
            Frames(2);
            Assert.Equal("00:04", scene.timer.timerTxt.text);
        }

        [Fact]
        public void EachTickFiresItsEventsAndTheLastSecondsPulseFlashAndShowTimeUp()
        {
            var timer = scene.timer;
            int ticks = 0, timeUps = 0;
            timer.IntervalEvents.AddListener(() => ticks++);
            timer.TimeUpEvents.AddListener(() => timeUps++);
            // timeUpInstance is private, so reflection reads it to see whether the time-up object
            // exists at each tick.
            var timeUpInstance = typeof(Timer).GetField("timeUpInstance", BindingFlags.Instance | BindingFlags.NonPublic);
            var labels = new List<string>();
            var pulses = new List<bool>();
            var flashing = new List<bool>();
            var timeUpShown = new List<bool>();
            timer.StartTimer();
            // This frame gets past the start, so each frame in the loop is exactly one tick.
            Frames(1);
            for (int tick = 1; tick <= 6; tick++)
            {
                pulses.Add(Log.Capture(() => Frames(1)).Contains("plays pulse"));
                Assert.Equal(tick, ticks);
                labels.Add(timer.timerTxt.text);
                flashing.Add(timer.timerTxt.color.Equals(timer.endColor));
                timeUpShown.Add((GameObject)timeUpInstance.GetValue(timer) != null);
            }

            // Traced tick by tick, the labels run 4, 3, 2, 1, 0, 0: the count stops at zero while
            // the interval events keep firing. The pulse sound plays from the tick that shows
            // 00:02 onward. The colour flash is on at 00:02 and off at 00:01. The time-up object
            // exists only after the tick that shows 00:01 and is gone one tick later.
            Assert.Equal(new[] { "00:04", "00:03", "00:02", "00:01", "00:00", "00:00" }, labels);
            Assert.Equal(new[] { false, false, true, true, true, true }, pulses);
            Assert.Equal(new[] { false, false, true, false }, flashing.GetRange(0, 4));
            Assert.Equal(new[] { false, false, false, true, false, false }, timeUpShown);
            Frames(2);
            // Two frames later the time-up events have fired exactly once, even though ticks kept
            // running past zero.
            Assert.Equal(1, timeUps);
        }

        [Fact]
        public void PauseAndStopHoldTheCountAndResetShowsTheStartAgain()
        {
            var timer = scene.timer;
            timer.StartTimer();
            Frames(3);
            timer.Pause(true);
            Frames(1);
            // The held value is read one frame after pausing. Three paused frames leave it
            // unchanged, and two frames after unpausing lower it by only one.
            int held = timer.ReturnTimer();
            Frames(3);
            Assert.Equal(held, timer.ReturnTimer());
            timer.Pause(false);
            Frames(2);
            Assert.Equal(held - 1, timer.ReturnTimer());

            // Stop holds the count in the same way, and Reset puts the start time back on the
            // label.
            timer.Stop();
            Frames(3);
            Assert.Equal(held - 1, timer.ReturnTimer());
            timer.Reset();
            Assert.Equal("00:05", timer.timerTxt.text);
        }

        [Fact]
        public void AdjustTimerClampsBetweenZeroAndTheStart()
        {
            // Adding 100 clamps at the start value of 5, and subtracting 100 clamps at 0.
            scene.timer.AdjustTimer(100, false);
            Assert.Equal(5, scene.timer.ReturnTimer());
            scene.timer.AdjustTimer(-100, false);
            Assert.Equal(0, scene.timer.ReturnTimer());
            Assert.Equal("00:00", scene.timer.timerTxt.text);
        }

        [Fact]
        public void TimerCountsUpShowsSecondsOnlyTellsTimePassedAndHides()
        {
            var timer = scene.timer;
            timer.StartTimer();
            Frames(3);
            // Three frames count two seconds, so two seconds have passed out of the start of five.
            Assert.Equal("00:02", timer.TimePassedString(0));

            timer.countDown = false;
            timer.onlySeconds = true;
            timer.Reset();
            // Counting up with seconds only, Reset shows the bare start value "5", and two frames
            // later the label reads "6".
            Assert.Equal("5", timer.timerTxt.text);
            timer.StartTimer();
            Frames(2);
            Assert.Equal("6", timer.timerTxt.text);
            timer.Activate(false);
            Assert.False(timer.timerGameObject.activeSelf);
        }
    }
}
