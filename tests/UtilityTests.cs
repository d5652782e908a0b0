/*
 * Tests the math helpers alone, without starting a scene. Probability values are built with
 * GameScene.Make and behave as independent values under copy, add, clamp, scale and Test. A
 * ProbabilitySpace draws items by normalised weight. Angle handles vector angles, arithmetic,
 * trigonometry and interpolation.
 */
using Example;
using Talnofen.Math;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Has no GameTest base: objects are made directly, with no scene.
    /// </summary>
    public class UtilityTests
    {
        [Fact]
        public void ProbabilityCopiesDoNotShare()
        {
            var original = GameScene.Make<Probability>(("_value", 0.2f));
            // The copy is changed alone: 0.2 + 0.5 = 0.7, clamped to 0.6, while the original stays
            // 0.2.
            var copy = original;
            copy.Add(GameScene.Make<Probability>(("_value", 0.5f)));
            copy.Clamp(GameScene.Make<Probability>(("_value", 0.6f)));

            Assert.Equal(0.2f, original.value, 5);
            Assert.Equal(0.6f, copy.value, 5);
            Assert.Equal(0.1f, Probability.Scale(original, 0.5f).value, 5);
            Assert.False(GameScene.Make<Probability>(("_value", 0f)).Test());
            // Test fails at 0 and passes above 1.
            Assert.True(GameScene.Make<Probability>(("_value", 1.01f)).Test());
        }

        [Fact]
        public void ProbabilitySpaceDrawsByWeight()
        {
            var space = new GameObject("Space").AddComponent<IntSpace>();
            space.Add(1, GameScene.Make<Probability>(("_value", 3f)));
            space.Add(2, GameScene.Make<Probability>(("_value", 1f)));
            // Weights 3 and 1 normalise to 0.75 and 0.25. With seed 7, 4000 draws should give
            // about 3000 ones, within 2800–3200.
            space.NormalizeProbabilitySpace();
            Random.InitState(7);
            int ones = 0;
            for (int i = 0; i < 4000; i++)
            {
                if (space.randomItem == 1) ones++;
            }
            Assert.InRange(ones, 2800, 3200);

            space.Clear();
            space.Add(5, GameScene.Make<Probability>(("_value", 1f)));
            // A space with one item must always draw it.
            Assert.Equal(5, space.randomItem);
        }

        [Fact]
        public void AngleArithmetic()
        {
            Assert.Equal(90f, Angle.VectorAngle(new Vector2(0f, 2f)).degrees, 3);
            // Angles run from +X: (0, 2) gives 90°, and (-1, -1) gives -135°.
            Assert.Equal(-135f, Angle.VectorAngle(new Vector2(-1f, -1f)).degrees, 3);

            var angle = Angle.Degrees(30f);
            angle.Add(Angle.Degrees(60f));
            Assert.Equal(90f, angle.degrees, 3);
            Assert.Equal(1f, angle.sine, 5);
            Assert.Equal(45f, (angle - Angle.Degrees(45f)).degrees, 3);
            Assert.Equal(180f, (angle * 2f).degrees, 3);
            Assert.Equal(120f, (Angle.fullCircle / 3f).degrees, 3);
            Assert.Equal(Mathf.PI, Angle.pi.radians, 5);
            Assert.Equal(45f, Angle.Lerp(Angle.zero, angle, 0.5f).degrees, 3);
        }

        /// <summary>
        /// Gives ProbabilitySpace&lt;int&gt; a named, non-generic type that the test can add as a
        /// component.
        /// </summary>
        public class IntSpace : ProbabilitySpace<int> { }
    }
}
