// Stand-in for TextMeshPro's UI text label: its text and colour, shown while enabled.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public Color color;
    }
}
