/*
 * Quits the application through Application.Quit when ExitGame is called.
 */
using UnityEngine;

namespace Template.Client
{
  public class MenuManager
  {
    public void ExitGame() {
      Application.Quit();
    }
  }
}
