/*
 * Moves a tagged object that enters this trigger to a destination along one axis. OnTriggerEnter2D
 * turns off isTrigger on this collider and on the destination's collider, plays optional particles
 * and sound here and at the destination, then starts TeleportSeq. TeleportSeq waits teleportDelay,
 * resolves the object or its parent, stores its Rigidbody2D in the shared rigidBody field and
 * calls TeleportTransform before turning the triggers back on. Awake fills in a missing collider
 * and effect parent, and it needs destination to be assigned.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace Template.Helpers
{
    public class Teleport : MonoBehaviour
    {
        [Tooltip("Enable debug messages")] public bool debugOn;
        [Tooltip("The Collider2D that Triggers the teleport")] public Collider2D teleportCollider;
        [Tooltip("Teleport only GameObjects with this Tag")] public string detectionTag;
        [Tooltip("If true will teleport the Parent GameObject")] public bool detectAndTeleportParent;
        [Tooltip("Destination trasform to teleport to")] public Transform destination;
        [Tooltip("Apply offset on teleportation")] public Vector2 teleportOffset;
        [Tooltip("Delay before teleporting")] public float teleportDelay = 0;
        [Range(0.1f, 0.9f)] public float brakeMultiplier;
        public Orientation orientation;
        [Tooltip("Enable Activation Particle effect")] public bool playActivationEffect;
        [Tooltip("Enable Activation Particle effect to destination")] public bool playActivationEffectOnDestination;
        public float destinationEffectDelay;
        [Tooltip("Activation effects parent")] public Transform activationEffectParent;
        [Tooltip("Activation Particle prefab to be instantiated when the Teleport is activated")] public GameObject activationParticlePrefab;
        [Tooltip("AudioClip to be played from AudioManagar upon Teleport activation")] public AudioClip sfxActivation;
        private Collider2D destinationCollider;
        private Rigidbody2D rigidBody;
        private AudioManager audioManager;

        [Inject]
        public void Construct(AudioManager audioManager)
        {
            this.audioManager = audioManager;
        }
        void Awake()
        {
            CheckReferences();
        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            // Objects without detectionTag are ignored here, and the tag is checked again after
            // the delay.
            if (!collision.gameObject.CompareTag(detectionTag)) return;

            // Turning isTrigger off on both ends stops further trigger enter callbacks from these
            // two colliders until TeleportSeq turns them back on.
            SetTriggers(false);
            PlayActivationEffects(collision);
            StartCoroutine(TeleportSeq(teleportDelay, collision));
        }

        public void PlayActivationEffects(Collider2D collision)
        {
            // The direction is computed once, from the entering object's position relative to this
            // teleport along the configured orientation. The destination's own Teleport receives
            // it inverted.
            var detectionRelativeDirection = Tools.RelativeDirection(transform, collision.transform, orientation);

            if (playActivationEffect) ShowActivationParticle(detectionRelativeDirection);
            if (playActivationEffectOnDestination)
            {
                var destinationTeleport = destination.GetComponentInChildren<Teleport>();
                if (destinationTeleport != null) destinationTeleport.ShowActivationParticle(detectionRelativeDirection.Invert());
            }
        }
        /// <summary>
        /// Does nothing unless both a prefab and a parent are set; otherwise the particle is
        /// parented under activationEffectParent and rotated to the given direction. The sound uses
        /// this component's own clip and AudioManager, so an effect shown at the destination plays
        /// the destination's clip.
        /// </summary>
        public void ShowActivationParticle(Direction direction)
        {
            if (activationParticlePrefab == null || activationEffectParent == null) return;

            var activationParticleInstance = Instantiate(activationParticlePrefab, activationEffectParent);
            Tools.RotateByDirection(activationParticleInstance.transform, direction);

            if (audioManager != null && sfxActivation != null)
            {
                audioManager.PlayEffectImmediately(sfxActivation, true);
            }
        }

        IEnumerator TeleportSeq(float startDelay, Collider2D collision)
        {
            yield return new WaitForSeconds(startDelay);
            // Unity's overloaded null check catches a collider destroyed with its object during the
            // delay; reading its gameObject would throw.
            if (collision == null)
            {
                SetTriggers(true);
                yield break;
            }
            // In parent mode the parent must exist and must itself carry detectionTag. If there is
            // no parent, the triggers are restored and nothing moves.
            if (detectAndTeleportParent)
            {
                var detectedParentTransform = collision.transform.parent;
                if (detectedParentTransform == null)
                {
                    SetTriggers(true);
                    yield break;
                }
                rigidBody = detectedParentTransform.GetComponent<Rigidbody2D>();
                if (detectedParentTransform.CompareTag(detectionTag)) TeleportTransform(detectedParentTransform);
            }
            else
            {
                rigidBody = collision.GetComponent<Rigidbody2D>();
                if (collision.CompareTag(detectionTag)) TeleportTransform(collision.transform);
            }
            SetTriggers(true);
        }


        void OnTriggerExit2D(Collider2D collision)
        {
        }
        private void SetTriggers(bool enable)
        {
            if (teleportCollider != null) teleportCollider.isTrigger = enable;
            if (destinationCollider != null) destinationCollider.isTrigger = enable;
        }

        /// <summary>
        /// Zeroes the stored body's velocity, then moves the object along the orientation axis
        /// only. Example: horizontal, destination x 10, offset x 2, object at (3, 5) lands at (12,
        /// 5). Assigning a Vector2 to position also sets z to 0.
        /// </summary>
        private void TeleportTransform(Transform detectedTransform)
        {
            if (rigidBody != null)
                rigidBody.velocity = Vector2.zero;
            else
                Debug.Log(detectedTransform.name + " RigidBody is null");
            detectedTransform.position =
                orientation == Orientation.horizontal
                    ? new Vector2(destination.position.x + teleportOffset.x, detectedTransform.position.y)
                    : orientation == Orientation.vertical
                        ? new Vector2(detectedTransform.position.x, destination.position.y + teleportOffset.y)
                        : Vector2.zero;

            if (debugOn) Debug.Log("Teleport position: " + detectedTransform.position);
        }

        void CheckReferences()
        {
            if (teleportCollider == null) teleportCollider = GetComponentInChildren<Collider2D>();
            // destination must be assigned before Awake, because its child collider is read here
            // in every case.
            destinationCollider = destination.GetComponentInChildren<Collider2D>();
            if (activationEffectParent == null) activationEffectParent = transform;
        }
    }

}
