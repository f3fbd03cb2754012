/*
 * One lesson card in a unit screen, showing a preview sprite, page texts, star toggles and a
 * status badge. UnitGameManager makes it through the factory and must call Init first, since later
 * calls read the manager, the lesson and the star count stored there. UpdateUnitGameData turns a
 * progress record into an ItemState that drives the start button, badge, optional label and lit
 * stars.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;
using Template.Helpers;

namespace Template.Client
{
  public class UnitGameItem : MonoBehaviour
  {
    public Image previewImage;
    public Button startButton;
    public Image overlayTextPanel;
    public TextMeshProUGUI overlayText;
    public Image statusImage;
    public TextMeshProUGUI[] pagesText;
    public Transform starParent;
    public List<Toggle> starToggles = new List<Toggle>();
    [NonSerialized] public Lesson lesson;
    [NonSerialized] public ItemState gameState = ItemState.locked;

    [HideInInspector]
    public Settings settings;
    int totalStars;
    UnitGameManager unitGameManager;    
    ClientManager clientManager;
    
    [Inject]
    public void Construct(ClientManager clientManager) {
      this.clientManager = clientManager;
    }
    public void Init(UnitGameManager unitGameManager, Settings settings, GameObject starPrefab, int totalStars, Lesson lesson) {
      this.unitGameManager = unitGameManager;
      this.settings = settings;
      this.totalStars = totalStars;
      this.lesson = lesson;

      UpdateSprite(settings.previewImage);
      UpdatePages(lesson.pages);
      CreateStars(starPrefab, totalStars);
    }
    public void SetButtonState(ItemState state) {
      if (startButton != null){
        // Only available and complete cards can be started; locked and comingSoon ones stay
        // non-interactive.
        startButton.interactable =  state == ItemState.available || state == ItemState.complete;
      }
    }
    public void UpdateLabel(ItemState state) {
      // Locked and comingSoon get a localized caption and a visible overlay; any other state gets
      // an empty string and a hidden overlay.
      UpdateText(state == ItemState.comingSoon ? unitGameManager.localization.Txt("comingSoon") :
       state == ItemState.locked ?  unitGameManager.localization.Txt("locked") : string.Empty);
      overlayTextPanel.gameObject.SetActive(state == ItemState.comingSoon || state == ItemState.locked);
    }
    public void UpdatePages(List<string> pages) {
      // Page texts are written only on an exact count match: three fields and three pages fill all
      // three, while two pages for three fields change nothing and log a warning.
      if (pagesText.Length == pages.Count) {
        for (int i = 0; i < pages.Count; i++) {
          Tools.UpdateText(pagesText[i], pages[i] );
        }
      } else {
        Debug.LogWarning(lesson.lessonId + " unitGameItem pages - text mismatch");
      }
    }
    public void UpdateSprite(Sprite sprite) {
      Tools.UpdateSprite(previewImage, sprite);
    }
    void CreateStars(GameObject starPrefab, int total) {
      // Old stars are destroyed before new ones are made, so calling Init again does not stack
      // rows.
      ClearStars();
      for (int i = 0; i < total; i++) {
        CreateStar(starPrefab);
      }
    }
    void CreateStar(GameObject starPrefab) {
      GameObject star = Instantiate(starPrefab, starParent);
      Toggle toggle = star.GetComponent<Toggle>();
      toggle.isOn = false;
      starToggles.Add(toggle);
    }
    void ClearStars() {
      foreach(var star in starToggles) {
        if (star != null) {
          Destroy(star.gameObject); 
        } 
      }
      starToggles.Clear();
    }
    public void UpdateUnitGameData(LessonProgress lessonProgress, bool showStatusLabel, bool setStatusImageNativeSize) {
      gameState = lessonProgress.game.gameState.Trim().ToEnum<ItemState>();
      SetButtonState(gameState);
      SetStatusImage(gameState, setStatusImageNativeSize);
      if (showStatusLabel) {
        UpdateLabel(gameState);
      }
      UpdateStars((int)lessonProgress.game.stars);
    }
    void UpdateStars (int open) {
      for(int i = 0; i < totalStars; i++){
        // Stars are only switched on, never off. With 3 stars and 2 earned, the first two are lit
        // and the third keeps its earlier value, which is off right after creation.
        if (i < open) {
          starToggles[i].isOn = true;
        }
      }
    }
    public void SetStatusImage(ItemState state, bool setStatusImageNativeSize) {
      // The badge is hidden only for available. Complete, locked and comingSoon each look up a
      // sprite by key with index 0, and any other state gets null.
      statusImage.gameObject.SetActive(state != ItemState.available);
      Tools.UpdateSprite(statusImage, state == ItemState.complete ? clientManager.ReturnSprite("complete", 0) : 
        state ==  ItemState.locked ? clientManager.ReturnSprite("locked", 0) : 
        state == ItemState.comingSoon ? clientManager.ReturnSprite("comingsoon", 0) : null);
      if (setStatusImageNativeSize) {
        statusImage.SetNativeSize();
      }
    }
    public void UpdateText(string txt) {
      if (overlayText != null && txt != null) {
        overlayText.text = txt;
      }
    }

    public class Factory : Zenject.Factory<UnitGameItem> { }

    [System.Serializable]
    public class Settings {
      public int gameId;
      public string title;
      public Sprite previewImage;
      public string sceneName;
    }
  }
}
