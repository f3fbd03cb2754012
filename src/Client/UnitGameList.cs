/*
 * Serializable list of game card settings that can be searched by title. ReturnUnitGame gives the
 * first exact match, or null when none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Template.Helpers;
using System.Linq;

namespace Template.Client
{
  [Serializable]
  public class UnitGameList {
    public List<UnitGameItem.Settings> unitGames = new List<UnitGameItem.Settings>();

    public UnitGameItem.Settings ReturnUnitGame (string title) {
      return unitGames.FirstOrDefault(game => game.title == title);
    }
  }
}
