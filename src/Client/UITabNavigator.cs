using System.Collections.Generic;
using UnityEngine.UI;

namespace Template.Client
{
  /// <summary>
  /// Holds the targets that tab moves between.
  /// </summary>
  public class UITabNavigator
  {
    public List<Selectable> selectables = new List<Selectable>();

    public void ClearSelectables() {
      selectables.Clear();
    }
  }
}
