/*
 * Keeps the current GameState and ties Unity's global Time.timeScale to it. The paused state
 * freezes time at 0, and every other state runs at baseTimeScale. Injection starts it in the init
 * state.
 */
using UnityEngine;
using Zenject;

namespace Template.Helpers
{
    public class StateManager
    {
        public GameState gameState;
        public float baseTimeScale = 1;
        public bool debugOn = true;
        [Inject]
        public void Construct()
        {
            Time.timeScale = baseTimeScale;
            SwitchState(GameState.init);
        }

        public void SwitchState(GameState gameState)
        {
            this.gameState = gameState;
            if (debugOn) Debug.Log("GameState: " + gameState);
            // Every switch rewrites the time scale, so leaving pause restores baseTimeScale.
            Time.timeScale = gameState == GameState.paused ? 0f : baseTimeScale;

        }

        public bool InGame()
        {
            return gameState == GameState.inGame;
        }

        public bool Paused()
        {
            return gameState == GameState.paused;
        }
    }
}
