/*
 * Network-status panel that is shown or hidden through Show. On each enable it clears the injected
 * UITabNavigator's selectables and makes its retry and logout buttons clickable. Pressing retry
 * only locks both buttons until the panel is enabled again or EnableButtons(true) is called. Exit
 * goes through MenuManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Template.Helpers;

namespace Template.Client
{
  public class NetStatusPanel : MonoBehaviour
  {
    public Settings settings = new Settings();
    public Button retryNetworkButton;
    public Button logoutNetworkButton;
    UITabNavigator uITabNavigator;
    MenuManager menuManager;
    
    [Inject]
    public void Construct (UITabNavigator uITabNavigator, MenuManager menuManager) {
      this.uITabNavigator = uITabNavigator;
      this.menuManager = menuManager;
    }
    public void Show(bool enable) {
      gameObject.SetActive(enable);
    }
    void OnEnable() {
      uITabNavigator.ClearSelectables();
      EnableButtons(true);
    }
    public void RetryNetworkButtonClicked(){
      EnableButtons(false);
    }
    public void ExitButtonClicked(){
      menuManager.ExitGame();
    }
    public void EnableButtons(bool enable){
      retryNetworkButton.interactable = enable;
      logoutNetworkButton.interactable = enable;
    }

    [Serializable]
    public class Settings {
      public bool debugOn = false;
    }
  }
}
