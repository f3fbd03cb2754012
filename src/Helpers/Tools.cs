/*
 * Small static helpers: label and image setters that tolerate a missing target, portal-side tests
 * and rotations by Direction, and string-to-enum parsing.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Template.Helpers
{
    /// <summary>
    /// Shared helpers for labels, images, portal sides and enum parsing.
    /// </summary>
    public static class Tools
    {
        public static void UpdateSprite(Image image, Sprite sprite)
        {
            // A missing image or label is skipped rather than thrown on.
            if (image != null) image.sprite = sprite;
        }

        public static void UpdateText(TextMeshProUGUI textMesh, string text)
        {
            if (textMesh != null) textMesh.text = text;
        }

        /// <summary>
        /// The side of the portal that other is on: horizontal compares x, vertical compares y.
        /// </summary>
        public static Direction RelativeDirection(Transform portal, Transform other, Orientation orientation)
        {
            // Example: other at x -3 against a portal at x 0 gives left; an equal coordinate
            // counts as right, or as up when vertical.
            if (orientation == Orientation.horizontal)
                return other.position.x < portal.position.x ? Direction.left : Direction.right;
            return other.position.y < portal.position.y ? Direction.down : Direction.up;
        }

        public static void RotateByDirection(Transform target, Direction direction)
        {
            // Right is 0, up 90, left 180 and down 270 degrees about z.
            float angle = direction == Direction.up ? 90 : direction == Direction.left ? 180 : direction == Direction.down ? 270 : 0;
            target.eulerAngles = new Vector3(0, 0, angle);
        }

        public static T ToEnum<T>(this string value) where T : struct
        {
            // Throws ArgumentException for a name that is not a member; the match is
            // case-sensitive.
            return Enum.Parse<T>(value);
        }

        public static Direction Invert(this Direction direction)
        {
            // Down falls through to up.
            return direction == Direction.left ? Direction.right :
                direction == Direction.right ? Direction.left :
                direction == Direction.up ? Direction.down : Direction.up;
        }
    }
}
