/*
 * Shows a waiting panel whose retry and exit buttons appear only after a configured delay.
 * Enabling the panel or pressing retry hides both buttons and restarts the timer. Update adds up
 * frame time and reveals the buttons once the total passes the delay. Exit goes through the
 * injected MenuManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Template.Helpers;

namespace Template.Client
{
  public class ConnectingPanel : MonoBehaviour
  {
    public Settings settings = new Settings();
    public Button retryCallButton;
    public Button exitButton;
    float delayCounter = 0f;
    MenuManager menuManager;

    [Inject]
    public void Construct (MenuManager menuManager) {
      this.menuManager = menuManager;
    }

    void OnEnable() {
      ShowButtons(false);
      delayCounter = 0;
    }
    void Update() {
      if (!gameObject.activeInHierarchy) return;
      if (retryCallButton != null){
        delayCounter += Time.deltaTime;
        // The check is strictly greater, so with a delay of 3 the buttons appear on the first
        // frame after 3 seconds. Without a retry button the timer never runs, so exit stays hidden
        // too.
        if (delayCounter > settings.retryButtonShowDelay) {
            if (!retryCallButton.gameObject.activeSelf) {
            ShowButtons(true);
          }
        }
      }
    }
    void ShowButtons(bool enable) {
      if (retryCallButton != null) {
        retryCallButton.gameObject.SetActive(enable);
      }
      if (exitButton != null){
        exitButton.gameObject.SetActive(enable);
      }
    }
    public void RetryButtonClicked(){
      ShowButtons(false);
      delayCounter = 0;
    }
    public void ExitButtonClicked(){
      menuManager.ExitGame();
    }

    [Serializable]
    public class Settings {
      public bool debugOn = false;
      public float retryButtonShowDelay;
    }
  }
}
