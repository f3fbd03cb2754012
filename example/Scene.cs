/*
 * Builds every GameObject while the root and prefab holders are inactive, so no behaviour wakes
 * before its references and inspector values are set. Then it turns the root on, runs the
 * installer's bindings into the scene's container and injects the hierarchy. Templates (card,
 * star, time-up sound, portal particles) stay under the inactive prefabs holder, so RunFrame never
 * updates them. UnitNode and Progress build the server-shaped data that Program feeds to the unit
 * manager.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;
using Template.Client;
using Template.Helpers;

namespace Template.Example
{
    /// <summary>
    /// The host's part, standing in for the engine's scene: the GameObjects with their components
    /// and inspector values (blank placeholder sprites and clips, the panels hidden), activated,
    /// then the installer run and the scene injected. The example and the tests both start here.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Field initializers run before the constructor body, so root and prefabs already exist,
        /// and are in the host's scene list, when the constructor hides them.
        /// </summary>
        public GameObject root = Make("Scene", null);
        public GameObject prefabs = Make("Prefabs", null);
        public DiContainer container = new DiContainer();
        public GameInstaller installer;
        public AudioManager audioManager;
        public ConnectingPanel connectingPanel;
        public NetStatusPanel netStatusPanel;
        public PlayerNode playerNode;
        public UnitGameManager unitGameManager;
        public Timer timer;
        public Teleport portalA, portalB;
        public Rigidbody2D body;

        public static Scene Start()
        {
            // Clear has to come before construction: the field initializers add root and prefabs
            // to the host's scene list, and clearing afterwards would drop them from every frame.
            Host.Clear();
            var scene = new Scene();
            // Activating the root sends Awake and OnEnable to each behaviour in the active part of
            // the tree, ahead of the bindings and injection below; the hidden panels are skipped
            // until they are shown.
            scene.root.SetActive(true);
            scene.installer.Container = scene.container;
            scene.installer.InstallBindings();
            scene.container.InjectGameObject(scene.root);
            return scene;
        }

        Scene()
        {
            // Both holders start inactive so AddComponent wakes no behaviour before the values
            // below are set; prefabs stays inactive, keeping its templates out of every frame.
            root.SetActive(false);
            prefabs.SetActive(false);
            installer = Add<GameInstaller>("Installer", root);
            audioManager = Add<AudioManager>("Audio", root);
            audioManager.effectSource = audioManager.gameObject.AddComponent<AudioSource>();
            installer.audioManager = audioManager;
            installer.timerSettings.timerDuration = 5;
            // Txt gives null for any key other than these two.
            installer.localization.texts.Add(new Localization.Entry { key = "comingSoon", text = "Coming soon" });
            installer.localization.texts.Add(new Localization.Entry { key = "locked", text = "Locked" });
            // Each set holds one sprite, so index 0 is the only one ReturnSprite can read; any
            // other index throws, and an unknown set name gives null.
            foreach (var status in new[] { "complete", "locked", "comingsoon" })
                installer.clientManager.spriteSets.Add(new ClientManager.SpriteSet { name = status, sprites = { new Sprite { name = status } } });
            BuildPanels();
            BuildCards();
            BuildTimer();
            BuildPortals();
        }

        void BuildPanels()
        {
            connectingPanel = Add<ConnectingPanel>("ConnectingPanel", root);
            connectingPanel.settings.retryButtonShowDelay = 2;
            connectingPanel.retryCallButton = Add<Button>("Retry", connectingPanel.gameObject);
            connectingPanel.exitButton = Add<Button>("Exit", connectingPanel.gameObject);
            // Hidden, so activating the root skips it; Program shows it just before starting the
            // timer.
            connectingPanel.gameObject.SetActive(false);
            netStatusPanel = Add<NetStatusPanel>("NetStatusPanel", root);
            netStatusPanel.retryNetworkButton = Add<Button>("Retry", netStatusPanel.gameObject);
            netStatusPanel.logoutNetworkButton = Add<Button>("Logout", netStatusPanel.gameObject);
            netStatusPanel.gameObject.SetActive(false);
            playerNode = Add<PlayerNode>("PlayerNode", root);
            playerNode.avatarImage = Add<Image>("Avatar", playerNode.gameObject);
            playerNode.backColorImage = Add<Image>("BackColor", playerNode.gameObject);
            playerNode.frameImage = Add<Image>("Frame", playerNode.gameObject);
            playerNode.playerText = Add<TextMeshProUGUI>("Count", playerNode.gameObject);
        }

        void BuildCards()
        {
            // The card template sits under the inactive prefabs holder, so it never receives
            // Update; the installer's card factory is pointed at this object below.
            var card = Add<UnitGameItem>("UnitGameItem", prefabs);
            card.previewImage = Add<Image>("Preview", card.gameObject);
            card.startButton = Add<Button>("Start", card.gameObject);
            card.overlayTextPanel = Add<Image>("Overlay", card.gameObject);
            card.overlayText = Add<TextMeshProUGUI>("OverlayText", card.overlayTextPanel.gameObject);
            card.statusImage = Add<Image>("Status", card.gameObject);
            // Two page labels, one for each of the two pages every lesson in UnitNode carries.
            card.pagesText = new[] { Add<TextMeshProUGUI>("Page1", card.gameObject), Add<TextMeshProUGUI>("Page2", card.gameObject) };
            card.starParent = Make("Stars", card.gameObject).transform;
            var settings = installer.unitGameManagerSettings;
            settings.unitGameItemPrefab = card.gameObject;
            settings.starPrefab = Add<Toggle>("Star", prefabs).gameObject;
            settings.numberOfStars = 3;
            settings.showStatusLabel = true;
            settings.unitGameList = new UnitGameList();
            // UnitNode's lessons name the games Shapes and Count; no lesson there names Colors.
            foreach (var (title, gameId) in new[] { ("Count", 11), ("Shapes", 12), ("Colors", 13) })
                settings.unitGameList.unitGames.Add(new UnitGameItem.Settings { gameId = gameId, title = title, previewImage = new Sprite { name = title } });
            unitGameManager = Add<UnitGameManager>("UnitGameManager", root);
            unitGameManager.itemParent = Make("Items", unitGameManager.gameObject).transform;
            unitGameManager.unitValueTxt = Add<TextMeshProUGUI>("UnitTitle", unitGameManager.gameObject);
        }

        void BuildTimer()
        {
            timer = Add<Timer>("Timer", root);
            timer.miliseconds = true;
            timer.timerTxt = Add<TextMeshProUGUI>("TimerText", timer.gameObject);
            timer.timerTxt.color = Color.white;
            timer.timerGameObject = timer.timerTxt.gameObject;
            timer.changeColorSecond = 2;
            timer.endTimerPulseClip = new AudioClip { name = "pulse", length = 0.2f };
            timer.secondToPlay = 1;
            // Time-up sound template, kept under the inactive prefabs holder like the card.
            var timeUp = Add<AudioSource>("TimeUp", prefabs);
            timeUp.clip = new AudioClip { name = "timeUp", length = 1 };
            timer.timeUpPrefab = timeUp.gameObject;
            // Fresh events, so Program can add its time-up listener.
            timer.IntervalEvents = new UnityEvent();
            timer.TimeUpEvents = new UnityEvent();
        }

        void BuildPortals()
        {
            // Portals at x 0 and x 10, each pointing at the other; the offsets, +1.5 on A and -1.5
            // on B, both point from their portal into the 10-unit gap.
            portalA = Portal("PortalA", new Vector3(0, 0, 0), new Vector2(1.5f, 0));
            portalB = Portal("PortalB", new Vector3(10, 0, 0), new Vector2(-1.5f, 0));
            portalA.destination = portalB.transform;
            portalB.destination = portalA.transform;
            body = Add<Rigidbody2D>("Player", root);
            body.gameObject.tag = "Player";
            body.gameObject.AddComponent<Collider2D>();
            // Starts 3 units left of portal A, moving right at 4 units per second.
            body.transform.position = new Vector3(-3, 2, 0);
            body.velocity = new Vector2(4, 0);
        }

        Teleport Portal(string name, Vector3 position, Vector2 offset)
        {
            var portal = Add<Teleport>(name, root);
            portal.transform.position = position;
            // A trigger collider, the kind whose contacts the engine reports through
            // OnTriggerEnter2D.
            portal.gameObject.AddComponent<Collider2D>().isTrigger = true;
            portal.detectionTag = "Player";
            portal.teleportOffset = offset;
            portal.teleportDelay = 0.5f;
            // With horizontal, Tools.RelativeDirection compares x: the body at x -3 against portal
            // A at x 0 is on the left.
            portal.orientation = Orientation.horizontal;
            portal.playActivationEffect = true;
            portal.playActivationEffectOnDestination = true;
            portal.activationParticlePrefab = Make(name + "Particle", prefabs);
            portal.sfxActivation = new AudioClip { name = name + "Sound", length = 0.5f };
            return portal;
        }

        /// <summary>
        /// Unit 1 (nodeId 5): lesson 1 plays "Shapes", lesson 2 plays "Count".
        /// </summary>
        public static Node UnitNode()
        {
            return new Node
            {
                nodeId = 5,
                title = "Unit 1",
                lessons =
                {
                    new Lesson { lessonId = 1, pages = { "Find the circle", "Find the square" }, game = new Game { title = "Shapes" } },
                    new Lesson { lessonId = 2, pages = { "One", "Two" }, game = new Game { title = "Count" } },
                },
            };
        }

        /// <summary>
        /// Adds one LessonProgress per tuple, in order; ReturnLessonById gives the first match, so
        /// with a repeated id the later entry is never found.
        /// </summary>
        public static NodeProgress Progress(params (int lessonId, string gameState, float stars)[] lessons)
        {
            var progress = new NodeProgress();
            foreach (var (lessonId, gameState, stars) in lessons)
                progress.lessons.Add(new LessonProgress { lessonId = lessonId, game = new Game { gameState = gameState, stars = stars } });
            return progress;
        }

        static GameObject Make(string name, GameObject parent)
        {
            var gameObject = new GameObject(name);
            // A parentless object stays at the top level; every new GameObject joins the host's
            // scene list either way.
            if (parent != null) gameObject.transform.SetParent(parent.transform);
            return gameObject;
        }

        static T Add<T>(string name, GameObject parent) where T : Component, new()
        {
            return Make(name, parent).AddComponent<T>();
        }
    }
}
