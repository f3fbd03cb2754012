using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Template.Client
{
  /// <summary>
  /// Named sets of sprites shared by the client's views.
  /// </summary>
  [Serializable]
  public class ClientManager
  {
    public List<SpriteSet> spriteSets = new List<SpriteSet>();

    /// <summary>
    /// Sprite index of the named set, or null when no set has that name.
    /// </summary>
    public Sprite ReturnSprite(string name, int index) {
      SpriteSet set = spriteSets.FirstOrDefault(spriteSet => spriteSet.name == name);
      return set != null ? set.sprites[index] : null;
    }

    [Serializable]
    public class SpriteSet {
      public string name;
      public List<Sprite> sprites = new List<Sprite>();
    }
  }
}
