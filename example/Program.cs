/*
 * Runs in stages, each followed by reading back what the components wrote into their labels,
 * toggles, sprites and buttons: first the unit cards from a node and its progress, then the player
 * tile, then the timer and a portal contact over fourteen half-second frames, and last the network
 * panel's clicks.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Template.Client;
using Template.Helpers;

namespace Template.Example
{
    /// <summary>
    /// Starts the scene through the installer, then hands in what a player and the physics would
    /// (button clicks, a trigger contact) over a few seconds of frames, printing what each part shows.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Start clears the host's objects and clock first, so each run begins at frame 0 and
            // time 0.
            var scene = Scene.Start();
            Console.WriteLine("State: " + scene.container.Resolve<StateManager>().gameState + ", time scale " + Time.timeScale);

            scene.unitGameManager.LessonAssign(Scene.UnitNode());
            // Lesson 1 gets progress with 2.7 stars; lesson 2 is locked with none.
            scene.unitGameManager.UpdateGameItems(Scene.Progress((1, " complete ", 2.7f), (2, "locked", 0)));
            Console.WriteLine("Unit: " + scene.unitGameManager.unitValueTxt.text);
            foreach (var card in scene.unitGameManager.itemParent.GetComponentsInChildren<UnitGameItem>())
                Console.WriteLine("Card " + card.name + ": " + string.Join(" / ", card.pagesText.Select(page => page.text))
                    + ", stars " + string.Concat(card.starToggles.Select(star => star.isOn ? "*" : "-"))
                    + ", " + card.gameState + ", can start: " + card.startButton.interactable
                    + ", status " + card.statusImage.sprite?.name + ", overlay: " + card.overlayText.text);

            scene.playerNode.Init(3, new Sprite { name = "back" }, new Sprite { name = "frame" });
            Console.WriteLine("Player tile: " + scene.playerNode.playerText.text + ", avatar slot " + scene.playerNode.avatarImage.sprite.name);

            // The root is already active, so showing the hidden panel sends its behaviours Awake
            // and OnEnable.
            scene.connectingPanel.gameObject.SetActive(true);
            scene.timer.TimeUpEvents.AddListener(() => Console.WriteLine("Time is up"));
            scene.timer.StartTimer();
            Console.WriteLine("Body at " + scene.body.transform.position + ", touches portal A");
            // Stands in for the physics contact: SendMessage calls OnTriggerEnter2D on each
            // behaviour of portal A's object, with the body's collider as its argument.
            scene.portalA.gameObject.SendMessage("OnTriggerEnter2D", scene.body.GetComponent<Collider2D>());
            // Fourteen frames of 0.5 s give 7 s of game time at time scale 1, longer than the 5 s
            // timer and the 2 s retry delay set in Scene.
            for (int frame = 1; frame <= 14; frame++)
            {
                Host.RunFrame(0.5f);
                Console.WriteLine($"{Time.time:0.0} s: timer {scene.timer.timerTxt.text}, connecting buttons "
                    + (scene.connectingPanel.retryCallButton.gameObject.activeSelf ? "shown" : "hidden")
                    + ", body at " + scene.body.transform.position);
            }

            // Registered before the exit click, so a quit caused by that click is printed.
            Application.quitting += () => Console.WriteLine("Game quits");
            scene.netStatusPanel.Show(true);
            scene.netStatusPanel.RetryNetworkButtonClicked();
            Console.WriteLine("Network panel retry clicked, buttons interactable: " + scene.netStatusPanel.retryNetworkButton.interactable);
            scene.netStatusPanel.ExitButtonClicked();
        }
    }
}
