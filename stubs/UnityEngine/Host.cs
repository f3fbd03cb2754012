// Not the engine's API but the host's part: runs one frame of game time, and clears the scene and
// time for the next run.
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// One frame of the given seconds, scaled by Time.timeScale: Update on every running
        /// MonoBehaviour, then the coroutines that are due, then the destroys that are due.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = GameObject.scene.ToList().SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours)
                if (behaviour.Running) behaviour.Send("Update");
            foreach (var behaviour in behaviours) behaviour.StepRoutines();
            Object.DestroyDue();
        }

        public static void Clear()
        {
            GameObject.scene.Clear();
            Object.ClearDestroys();
            Time.frameCount = 0;
            Time.deltaTime = 0;
            Time.time = 0;
            Time.timeScale = 1;
        }
    }
}
