/*
 * Static palette built from one random hue on each Init. Track, TrackWalls and GoalHole share that
 * hue at falling brightness. Player and Background use a hue shifted by 0.2 with their own
 * saturation and brightness. Init must run before GetColor, which reads the dictionary directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Graphics
{
    public class ColorScheme
    {
        private static Dictionary<ColorType, Color> _typeToColor;

        public static void Init()
        {
            if(_typeToColor == null)
            {
                _typeToColor = new Dictionary<ColorType, Color>();
            }
            else
            {
                // The dictionary is cleared so that the Add calls below do not throw on keys left
                // from an earlier palette.
                _typeToColor.Clear();
            }

            var playerHue = UnityEngine.Random.value;

            var saturation = 0.8f;
            var brightness = 0.6f;
            var col = Color.HSVToRGB(playerHue, saturation, brightness);
            _typeToColor.Add(ColorType.Track, col);

            // The wall brightness becomes 0.6 × 0.7 = 0.42, and on the next step the goal hole
            // gets 0.42 × 0.5 = 0.21.
            brightness *= 0.7f;
            col = Color.HSVToRGB(playerHue, saturation, brightness);
            _typeToColor.Add(ColorType.TrackWalls, col);

            brightness *= 0.5f;
            col = Color.HSVToRGB(playerHue, saturation, brightness);
            _typeToColor.Add(ColorType.GoalHole, col);

            // Repeat wraps the hue back into 0–1. For example, a hue of 0.9 gives 1.1, which
            // becomes 0.1.
            var heroHue = Mathf.Repeat(playerHue + 0.2f, 1.0f);

            saturation = 0.7f;
            brightness = 0.8f;
            col = Color.HSVToRGB(heroHue, saturation, brightness);
            _typeToColor.Add(ColorType.Player, col);

            saturation = 0.5f;
            brightness = 0.3f;
            col = Color.HSVToRGB(heroHue, saturation, brightness);
            _typeToColor.Add(ColorType.Background, col);
        }

        public static void Reset()
        {
            Init();
        }

        public static Color GetColor(ColorType colorType)
        {
            if(_typeToColor.ContainsKey(colorType))
            {
                return _typeToColor[colorType];
            }
            // A type with no entry yields transparent black.
            return Color.clear;
        }

        public static Color GetColorUI(ColorType colorType)
        {
            float h, s, v;
            // The hue and saturation are kept while the brightness is forced to full, so Player's
            // 0.8 becomes 1.0.
            Color.RGBToHSV(GetColor(colorType), out h, out s, out v);
            v = 1.0f;
            return Color.HSVToRGB(h, s, v);
        }
    }
}
