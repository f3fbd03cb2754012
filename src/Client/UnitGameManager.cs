/*
 * Builds the row of lesson cards for one node and later refreshes them with progress. LessonAssign
 * sets the header title and rebuilds the cards. CreateLessons maps each lesson's game title to
 * configured card settings, and each match becomes a factory-made UnitGameItem under itemParent.
 * UpdateGameItems must come after a build, since it walks the list those cards were added to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using TMPro;
using Template.Helpers;

namespace Template.Client
{
  public class UnitGameManager : MonoBehaviour
  {
    public Transform itemParent;
    public TextMeshProUGUI unitValueTxt;

    [HideInInspector]
    public Settings settings = new Settings();
    Node currentNode;
    UnitGameItem.Factory unitGameItemFactory;
    [HideInInspector]
    public Localization localization;
    List<UnitGameItem> items = new List<UnitGameItem>();
    ClientManager clientManager;
    
    [Inject]
    public void Construct (Settings settings, UnitGameItem.Factory unitGameItemFactory, 
      Localization localization, ClientManager clientManager) {

      this.settings = settings;
      this.unitGameItemFactory = unitGameItemFactory;
      this.localization = localization;
      this.clientManager = clientManager;
    }
    public void LessonAssign(Node node) {
      currentNode = node;
      Tools.UpdateText(unitValueTxt, node.title);
      CreateLessons(node);
    }
    public void CreateLessons(Node node) {
      ClearSet();
      // One title per lesson, in lesson order; duplicates are kept, so two lessons with the same
      // game yield two cards.
      List<string> gameList = node.lessons.Select(lesson => lesson.game.title).ToList();
      UnitGameList unitGameList = CreateUnitGameList(gameList);
      if (unitGameList != null) {
        CreateItemGames(unitGameList.unitGames, node.lessons);
      } else {
        Debug.LogWarning("Lessons for nodeId: " + node.nodeId + " not exists");
      }      
    }
    void CreateItemGames(List<UnitGameItem.Settings> gameItems, List<Lesson> lessons) {
      // Cards pair with lessons by index, so both lists must keep the same order and length. A
      // lesson whose game is not configured gets no card.
      for (int i = 0; i < gameItems.Count; i++) {
        if (gameItems[i] != null) CreateItem(gameItems[i], lessons[i]);
      }
    }
    void CreateItem(UnitGameItem.Settings unitGameItemSettings, Lesson lesson) {
      UnitGameItem unitGameItem = unitGameItemFactory.Create();
      unitGameItem.transform.SetParent(itemParent, false);
      unitGameItem.Init(this, unitGameItemSettings, settings.starPrefab, settings.numberOfStars, lesson);
      // The card's GameObject is named after its gameId, for example "12" for gameId 12.
      unitGameItem.name = unitGameItemSettings.gameId.ToString();
      items.Add(unitGameItem);
    }
    public void UpdateGameItems(NodeProgress node) {
      foreach (var item in items) {
        // Each card looks up its progress record by its own lessonId; the display flags come from
        // the injected Settings.
        item.UpdateUnitGameData(node.ReturnLessonById(item.lesson.lessonId), settings.showStatusLabel, settings.setStatusImageNativeSize);
      }
    }
    public void ClearSet() { 
      foreach (var item in items) {
        if (item != null) {
          Destroy(item.gameObject); 
        } 
      }
      items.Clear();
    }
    public UnitGameList CreateUnitGameList (List<string> gameTitles) {
      UnitGameList unitGameList = new UnitGameList();
      foreach (var gameTitle in gameTitles) {
        // Titles are matched exactly against the configured list. An unknown title adds null at
        // that position, which keeps this list aligned with the lessons by index.
        UnitGameItem.Settings unitGame = settings.unitGameList.unitGames.FirstOrDefault(game => game.title == gameTitle);
        unitGameList.unitGames.Add(unitGame);
      }
      // Always returns a list with one entry per title, even when every entry is null.
      return unitGameList;
    }

    public class Factory : Zenject.Factory<UnitGameManager> { }

    [Serializable]
    public class Settings {
      public GameObject unitGameItemPrefab;
      public GameObject starPrefab;
      public int numberOfStars;
      public bool showStatusLabel;
      public bool setStatusImageNativeSize;
      public UnitGameList unitGameList;
    }
  }
}
