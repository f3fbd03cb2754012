/*
 * Checks the portal pair by sending OnTriggerEnter2D to portal A with the body's collider, then
 * running quarter-second frames. The touch turns off both portals' triggers, spawns one effect at
 * each portal and plays a sound. One frame later the body has not moved. After the second frame it
 * stands at the destination with zero velocity and both triggers back on, so the delay ends after
 * 0.25 s and no later than 0.5 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Template.Example;
using Template.Helpers;

namespace Template.Tests
{
    public class TeleportTests
    {
        readonly Scene scene = Scene.Start();

        string Touch() =>
            Log.Capture(() => scene.portalA.gameObject.SendMessage("OnTriggerEnter2D", scene.body.GetComponent<Collider2D>()));

        /// <summary>
        /// True only when both portals' colliders are triggers again.
        /// </summary>
        bool TriggersOn() =>
            scene.portalA.GetComponent<Collider2D>().isTrigger && scene.portalB.GetComponent<Collider2D>().isTrigger;

        /// <summary>
        /// Skip(1) drops the portal's own transform, leaving the z angles of the spawned effects.
        /// </summary>
        static float[] ParticleAngles(Teleport portal) =>
            portal.transform.GetComponentsInChildren<Transform>().Skip(1).Select(particle => particle.eulerAngles.z).ToArray();

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Host.RunFrame(0.25f);
        }

        [Fact]
        public void ATaggedBodyIsMovedToTheDestinationAfterTheDelay()
        {
            var log = Touch();

            Assert.False(scene.portalA.GetComponent<Collider2D>().isTrigger || scene.portalB.GetComponent<Collider2D>().isTrigger);
            // For a horizontal portal, A's effect turns to 180 degrees and B's to 0.
            Assert.Equal(new[] { 180f }, ParticleAngles(scene.portalA));
            Assert.Equal(new[] { 0f }, ParticleAngles(scene.portalB));
            Assert.Contains("plays PortalASound", log);
            Frames(1);
            Assert.Equal(new Vector3(-3, 2, 0), scene.body.transform.position);
            Frames(1);
            // Only x moves, from -3 to 11.5, and y stays at 2.
            Assert.Equal(new Vector3(11.5f, 2, 0), scene.body.transform.position);
            Assert.Equal(Vector2.zero, scene.body.velocity);
            Assert.True(TriggersOn());
        }

        [Fact]
        public void AVerticalPortalMovesOnlyYAndTurnsTheEffectsUpAndDown()
        {
            scene.portalA.orientation = Orientation.vertical;
            scene.portalA.teleportOffset = new Vector2(0, 1.5f);

            Touch();
            Frames(2);

            // For a vertical portal, x stays at -3 while y goes from 2 to 1.5, and the effects
            // turn to 90 and 270 degrees.
            Assert.Equal(new Vector3(-3, 1.5f, 0), scene.body.transform.position);
            Assert.Equal(new[] { 90f }, ParticleAngles(scene.portalA));
            Assert.Equal(new[] { 270f }, ParticleAngles(scene.portalB));
        }

        [Fact]
        public void OnlyATaggedBodyOrTaggedParentThatStillExistsIsMoved()
        {
            var body = scene.body.transform;
            var start = body.position;
            scene.body.gameObject.tag = "Untagged";
            Touch();
            // An untagged body causes nothing, and the triggers stay on.
            Assert.True(TriggersOn());
            scene.body.gameObject.tag = "Player";

            Touch();
            // The body is destroyed during the delay, so it is not moved, yet the triggers still
            // come back on.
            Object.Destroy(scene.body.gameObject);
            Frames(2);
            Assert.True(TriggersOn());
            Assert.Equal(start, body.position);
        }

        [Fact]
        public void WithDetectAndTeleportParentOnlyATaggedParentIsMoved()
        {
            scene.portalA.detectAndTeleportParent = true;
            var parent = new GameObject("Parent") { tag = "Player" };
            parent.transform.position = new Vector3(-3, 5, 0);
            // With detectAndTeleportParent set, a tagged body that has no parent is not moved.
            Touch();
            Frames(2);
            Assert.Equal(new Vector3(-3, 2, 0), scene.body.transform.position);
            Assert.True(TriggersOn());

            scene.body.transform.SetParent(parent.transform);
            Touch();
            Frames(2);
            // Once the body has a tagged parent, the parent moves to x 11.5 and keeps its own y of
            // 5.
            Assert.Equal(new Vector3(11.5f, 5, 0), parent.transform.position);

            parent.tag = "Untagged";
            parent.transform.position = new Vector3(-3, 5, 0);
            Touch();
            Frames(2);
            // An untagged parent stays where it is, and the triggers still recover.
            Assert.Equal(new Vector3(-3, 5, 0), parent.transform.position);
            Assert.True(TriggersOn());
        }

        [Fact]
        public void WithoutAParticlePrefabThereIsNoEffectNorSoundButTheBodyMoves()
        {
            scene.portalA.activationParticlePrefab = null;
            scene.portalB.activationParticlePrefab = null;

            var log = Touch();
            Frames(2);

            Assert.Empty(ParticleAngles(scene.portalA));
            Assert.Empty(ParticleAngles(scene.portalB));
            Assert.DoesNotContain("plays", log);
            // Without particle prefabs, no effect is spawned and no sound plays, but the body is
            // still moved.
            Assert.Equal(new Vector3(11.5f, 2, 0), scene.body.transform.position);
        }
    }
}
