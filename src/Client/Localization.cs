using System;
using System.Collections.Generic;
using System.Linq;

namespace Template.Client
{
  /// <summary>
  /// Table of display texts by key.
  /// </summary>
  [Serializable]
  public class Localization
  {
    public List<Entry> texts = new List<Entry>();

    /// <summary>
    /// The text for the key, or null when the table has none.
    /// </summary>
    public string Txt(string key) {
      return texts.FirstOrDefault(entry => entry.key == key)?.text;
    }

    [Serializable]
    public class Entry {
      public string key;
      public string text;
    }
  }
}
