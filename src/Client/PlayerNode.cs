/*
 * Fills one player tile in one of two ways: with a player's avatar, back and frame sprites, or as
 * an overflow tile showing a "+N" count of further players. Nodes come from the nested Zenject
 * factory and get ClientManager through injection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Template.Helpers;
using TMPro;

namespace Template.Client
{
  public class PlayerNode : MonoBehaviour
  {
    public Image avatarImage;
    public Image backColorImage;
    public Image frameImage;
    public TextMeshProUGUI playerText;
    ClientManager clientManager;
    
    [Inject]
    public void Construct(ClientManager clientManager) {
      this.clientManager = clientManager;
    }
    public void Init(Settings playerNodeSettings, Sprite avatarSprite, Sprite backColorSprite, Sprite frameSprite) {
      // The player form hides the text, so it never shows a leftover count.
      playerText.gameObject.SetActive(false);
      Tools.UpdateSprite(avatarImage, avatarSprite);
      Tools.UpdateSprite(backColorImage, backColorSprite);
      Tools.UpdateSprite(frameImage, frameSprite);
    }
    
    /// <summary>
    /// Overflow form: with 4 remaining players the text reads "+4", and the back sprite goes into
    /// the avatar image. The back-color image is left as it was.
    /// </summary>
    public void Init(int remainingPlayers, Sprite backSprite, Sprite frameSprite) {
      Tools.UpdateText(playerText, "+" + remainingPlayers.ToString());
      Tools.UpdateSprite(avatarImage, backSprite);
      Tools.UpdateSprite(frameImage, frameSprite);
    }
    
    public class Factory : Zenject.Factory<PlayerNode> { }

    [Serializable]
    public class Settings 
    {
      public int userId;
      public string userName;
      public UserAvatarSettings userAvatarSettings = new UserAvatarSettings() ;
      
      public Settings () {}
      public Settings (int userId) {
        this.userId = userId;
      }
    }
  }
}
