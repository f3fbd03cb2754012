/*
 * Direction and Orientation feed the portal side and rotation helpers in Tools.
 */
namespace Template.Helpers
{
    public enum Direction { left, right, up, down }

    public enum Orientation { horizontal, vertical }

    public enum GameState { init, inGame, paused }
}
