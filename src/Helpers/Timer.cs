/*
 * Runs a one-second tick counter on a coroutine and shows it as mm:ss or raw seconds in a
 * TextMeshPro label. It fires IntervalEvents every tick and TimeUpEvents when a count-down passes
 * zero. Zenject injection copies TimerSettings into timerOn and totalTime and calls Init to show
 * the starting value. StartTimer launches InitSeq, while Pause, Stop and AdjustTimer act on the
 * shared running flag and totalSecs that InitSeq and ColorChangeSeq read on each step. Near the
 * end it can pulse a sound, spawn a time-up prefab and blink the text colour.
 */
using TMPro;
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using Zenject;

namespace Template.Helpers
{

    public class Timer : MonoBehaviour
    {
        public bool countDown = true;
        public Color endColor = Color.red;
        public Color normalColor;

        [HideInInspector] public int totalTime = 60000;
        public bool timeUpEnd = true;
        public bool miliseconds;
        [HideInInspector] public bool timerOn;
        [HideInInspector] public bool running;
        [HideInInspector] public float startTimestamp;

        private int totalSecs;
        private float initTimestamp = 0;
        private int adjustedTime;
        public TextMeshProUGUI timerTxt;
        private TimerSettings timerSettings = new TimerSettings();
        public UnityEvent TimeUpEvents;
        public UnityEvent IntervalEvents;
        public GameObject timerGameObject;
        public bool onlySeconds = false;
        public int secondToPlay;
        public GameObject timeUpPrefab;
        private GameObject timeUpInstance;
        public int changeColorSecond = 0;
        public AudioClip endTimerPulseClip;
        private AudioManager audioManager;

        [Inject]
        void Construct(TimerSettings timerSettings, AudioManager audioManager)
        {
            this.timerSettings = timerSettings;
            this.audioManager = audioManager;
            timerOn = this.timerSettings.timerOn;
            totalTime = this.timerSettings.timerDuration * 1000;
            CheckReferences();
            Init();
        }

        void Awake()
        {
            // Remembers the label's designed colour for later resets and hides the label until
            // Init shows it according to timerOn.
            if (timerTxt == null) return;
            normalColor = timerTxt.color;
            timerTxt.enabled = false;
        }

        public void Init()
        {
            totalSecs = GetTime();
            if (timerTxt == null) return;
            timerTxt.enabled = timerOn;
            timerTxt.color = normalColor;
            ShowTimer(GetMins(totalSecs), GetSecs(totalSecs)); // displays initialtime right off the bat
            // startTimestamp is stamped only once, so TimePassed(true) keeps measuring from the
            // first Init until StartTimeStampReset clears it. Without a label, Init returns before
            // this and no stamp is taken.
            if (startTimestamp == 0) startTimestamp = Time.time;
        }

        public void ClearTimerText()
        {
            if (timerTxt == null) return;
            timerTxt.text = string.Empty;
        }

        public void StartTimer()
        {
            // The coroutine is started by name so that StopCoroutine with the same name can stop
            // it. Restarting while running begins again from the full time.
            if (running)
            {
                if (timeUpInstance != null) Destroy(timeUpInstance);
                StopCoroutine("InitSeq");
                StartCoroutine("InitSeq");
            }
            else
            {
                StartCoroutine("InitSeq");
                Pause(false);
            }
        }

        public void Stop()
        {
            if (timeUpInstance != null) Destroy(timeUpInstance);
            StopCoroutine("InitSeq");
            StopCoroutine("ColorChangeSeq");
            Pause(true);
        }

        public void Reset()
        {
            Stop();
            Init();
        }

        public void Pause(bool enable)
        {
            running = !enable;
            if (timerSettings.debugOn) Debug.Log("Timer " + (running ? "UNPAUSED" : "PAUSED"));
        }


        IEnumerator InitSeq()
        {
            initTimestamp = Time.time;
            totalSecs = GetTime();
            adjustedTime = 0;
            // Each pass shows the value, waits one second, then steps. Counting down from 3 shows
            // 3, 2, 1, 0 and reaches -1 after about four seconds. It then leaves the loop, pauses
            // and fires TimeUpEvents if timerOn. Counting up, totalSecs only grows here.
            while (totalSecs >= 0)
            {
                // Pausing holds the loop here before the next display; a second already being
                // waited out still finishes.
                while (!running)
                {
                    yield return null;
                }
                ShowTimer(GetMins(totalSecs), onlySeconds ? totalSecs : GetSecs(totalSecs));
                yield return new WaitForSeconds(1);

                totalSecs += countDown ? -1 : 1;
                // Once the count is at or below changeColorSecond, the pulse clip plays on every
                // tick, including the final -1 step.
                if (timerOn && endTimerPulseClip != null && totalSecs <= changeColorSecond)
                {
                    audioManager.PlayEffectDelayed(0, endTimerPulseClip);
                }
                if (timeUpPrefab != null && timerOn && totalSecs == secondToPlay)
                {
                    timeUpInstance = Instantiate(timeUpPrefab, Vector3.zero, Quaternion.identity);
                    // The instance lives as long as the clip on its AudioSource, which the prefab
                    // must have.
                    Destroy(timeUpInstance, timeUpInstance.GetComponent<AudioSource>().clip.length);
                }
                // Change color on changeColorSecond
                if (changeColorSecond > 0 && totalSecs == changeColorSecond)
                {
                    StartCoroutine("ColorChangeSeq");
                }
                IntervalEvents.Invoke();
            }
            Pause(true);
            if (timerOn) TimeUpEvents.Invoke();
        }

        public void AdjustTimer(int timeInSeconds, bool debugOn)
        {
            // adjustedTime records only the part of the change that fits the range, so TimePassed
            // can subtract it. Example: totalSecs 50, totalTime 60000 and +20 give adjustedTime
            // +10 and totalSecs 60.
            adjustedTime += Mathf.Clamp(timeInSeconds, -totalSecs, totalTime / 1000 - totalSecs); //limiting maximum adjustment to not create overflow
            totalSecs = Mathf.Clamp(totalSecs + timeInSeconds, 0, totalTime / 1000); //clamps values between 0 and totalTime to prevent negative time or overflow past original intended time
            if (debugOn) Debug.Log("AdjustTime: " + timeInSeconds + ", totalTime: " + totalSecs);
            // Only a drop to zero is redrawn at once; other values appear on the next tick.
            if (totalSecs == 0) ShowTimer(GetMins(totalSecs), onlySeconds ? totalSecs : GetSecs(totalSecs));
        }

        public int ReturnTimer()
        {
            return totalSecs;
        }

        public void Activate(bool enable)
        {
            if (timerOn && timerGameObject != null) timerGameObject.SetActive(enable);
        }

        private void ShowTimer(int mins, int secs)
        {
            if (timerTxt != null && timerTxt.enabled)
                timerTxt.text = onlySeconds ? secs.ToString() : FormatTimerText(mins, secs);
        }

        private IEnumerator ColorChangeSeq()
        {
            var toggle = false;
            while (totalSecs >= 0)
            {
                while (!running)
                {
                    yield return null;
                }

                if (timerTxt != null) timerTxt.color = toggle ? normalColor : endColor;
                yield return new WaitForSeconds(0.5f);
                toggle = !toggle;
            }
        }

        public string TimePassedString(int timeAdj)
        {
            int totalLoopTime;

            if (countDown)
            {
                // Counting down, the elapsed value is the starting count minus what is left minus
                // timeAdj. Start 60, left 45 and timeAdj 5 give 10, shown as 00:10.
                totalLoopTime = GetTime() - totalSecs - timeAdj;
            }
            else
            {
                totalLoopTime = GetTime() + totalSecs;
            }

            return FormatTimerText(GetMins(totalLoopTime), GetSecs(totalLoopTime));
        }

        public string FormatTimerText(int mins, int secs)
        {
            return string.Format("{0:00}:{1:00}", mins, secs);
        }

        // Will return time elapsed
        public int TimePassed(bool fromStart)
        {
            // Milliseconds since the first Init stamp or the last InitSeq start, less the adjusted
            // seconds. Example: 30.5 s with adjustedTime 10 gives 20500, clamped to 0..totalTime
            // when counting down.
            var timePassed = (int)((Time.time - (fromStart ? startTimestamp : initTimestamp)) * 1000 - adjustedTime * 1000);
            if (countDown) timePassed = Mathf.Clamp(timePassed, 0, totalTime);
            return timePassed;
        }

        private int GetTime()
        {
            // With miliseconds off, the stored milliseconds are scaled by 60, so totalTime 60000
            // yields 3600 seconds; with it on, the same value yields 60.
            return totalTime * (miliseconds ? 1 : 60) / 1000;
        }

        private static int GetMins(int secs)
        {
            return secs / 60;
        }

        private static int GetSecs(int secs)
        {
            return secs % 60;
        }

        public void StartTimeStampReset()
        {
            startTimestamp = 0;
        }

        void CheckReferences()
        {
            if (timerTxt == null) timerTxt = GetComponentInChildren<TextMeshProUGUI>();
        }
    }

    [System.Serializable]
    public class TimerSettings
    {
        public bool debugOn = false;
        public bool timerOn = true;
        public int timerDuration = 60;
    }
}
