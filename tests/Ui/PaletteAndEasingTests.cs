/*
 * Tests colour palette presets and easing curves. A palette is filled from JSON into a
 * ScriptableObject and then queried by colour id and group id. Easings are sampled and compared
 * with closed-form points. Orientation is checked along a quarter-circle slerp. A saved easing is
 * read back from the middle of a larger byte array.
 */
using System;
using System.Linq;
using Evdarel.ColorPalette;
using Evdarel.Easings;
using Ralvevik.MVRP.Model;
using UnityEngine;
using Xunit;

namespace Tests.Ui
{
    public class PaletteAndEasingTests
    {
        /// <summary>
        /// The colours the JSON in Palette() writes, used as expected values.
        /// </summary>
        private static readonly Color Red = new Color(1, 0, 0, 1), Pressed = new Color(0, 0, 1, 1), Normal = new Color(0, 1, 0, 1);

        private static ColorPalettePreset Palette()
        {
            var palette = ScriptableObject.CreateInstance<ColorPalettePreset>();
            // FromJsonOverwrite fills the serialized fields by name: one colour "Red" and one
            // group "Button" that sets only its normal and pressed colours.
            JsonUtility.FromJsonOverwrite("{\"_colors\":[{\"_id\":\"Red\",\"_color\":{\"r\":1,\"g\":0,\"b\":0,\"a\":1}}]," +
                                          "\"_groups\":[{\"_id\":\"Button\",\"_colors\":{\"m_NormalColor\":{\"r\":0,\"g\":1,\"b\":0,\"a\":1}," +
                                          "\"m_PressedColor\":{\"r\":0,\"g\":0,\"b\":1,\"a\":1}}}]}", palette);
            return palette;
        }

        [Fact]
        public void AColourIdGivesItsColourAGroupIdItsNormalColourAndAnUnknownIdWhite()
        {
            var palette = Palette();
            Assert.True(palette.HasColorWithId("Red"));
            Assert.False(palette.HasColorWithId("Button"));
            Assert.True(palette.HasGroupWithId("Button"));
            Assert.False(palette.HasGroupWithId("Red"));
            Assert.False(palette.HasColorWithId(null));

            Assert.Equal(Red, palette.GetColor("Red"));
            Assert.Equal(Normal, palette.GetColor("Button"));
            // An id that is neither a colour nor a group gives white rather than throwing.
            Assert.Equal(Color.white, palette.GetColor("Missing"));
        }

        [Fact]
        public void AGroupIdGivesItsStatesAndAColourIdTheSameColourInEveryState()
        {
            var palette = Palette();
            var group = palette.GetColorBlock("Button");
            Assert.Equal(Normal, group.normalColor);
            Assert.Equal(Pressed, group.pressedColor);

            var single = palette.GetColorBlock("Red");
            // A single colour id fills every state of the block with that colour.
            Assert.All(new[] { single.normalColor, single.highlightedColor, single.pressedColor, single.selectedColor, single.disabledColor },
                c => Assert.Equal(Red, c));
            Assert.Equal(1f, single.colorMultiplier);
        }

        /// <summary>
        /// Compares by distance within a tolerance, because the sampled points come from float
        /// arithmetic.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-4f) =>
            Assert.True((expected - actual).magnitude < tolerance, $"{expected} != {actual}");

        [Fact]
        public void EachEasingRunsFromItsFirstToItsLastPointThroughItsCurvesMidpoint()
        {
            Vector3 a = new Vector3(2, 0, 0), b = new Vector3(0, 2, 0), c = new Vector3(0, 0, 2), d = new Vector3(4, 4, 4);
            var easing = Easing.CreateEmpty();
            var points = easing.Points;

            easing.SetupLinear(a, b);
            // Out-of-range times clamp: t = -1 gives the first point and t = 2 gives the last.
            Near(a, easing.Sample(-1f));
            Near(b, easing.Sample(2f));
            Near((a + b) / 2, easing.Sample(0.5f));

            easing.SetupSlerp(a, b);
            Near(b, easing.Sample(1f));
            // Halfway along the slerp from (2,0,0) to (0,2,0) is the 45° point at radius 2, about
            // (1.414, 1.414, 0).
            Near(new Vector3(1, 1, 0).normalized * 2, easing.Sample(0.5f));

            easing.SetupQuadraticBezier(a, b, c);
            Near(c, easing.Sample(1f));
            // At t = 0.5, the quadratic Bezier weights (1-t)², 2t(1-t) and t² are 0.25, 0.5 and
            // 0.25.
            Near(0.25f * a + 0.5f * b + 0.25f * c, easing.Sample(0.5f));

            easing.SetupCubicBezier(a, b, c, d);
            Near(a, easing.Sample(0f));
            Near(d, easing.Sample(1f));
            // At t = 0.5, the cubic weights are 1/8, 3/8, 3/8 and 1/8.
            Near((a + 3 * b + 3 * c + d) / 8, easing.Sample(0.5f));

            // Setting up again reuses the one point list, and a Null easing samples the origin.
            Assert.Same(points, easing.Points);
            easing.SetupNull();
            Assert.Equal(Vector3.zero, easing.Sample(0.5f));
        }

        [Fact]
        public void TheOrientationLooksAlongThePathWithItsUpAwayFromTheGlobe()
        {
            var easing = Easing.CreateEmpty();
            easing.SetupSlerp(new Vector3(0, 0, 3), new Vector3(3, 0, 0));

            // The slerp sweeps a quarter circle of radius 3 in the xz-plane, with angle t·π/2:
            // position 3(sin, 0, cos), forward along the tangent (cos, 0, -sin), and up along the
            // radius.
            foreach (var t in new[] { 0f, 0.5f, 1f })
            {
                var (position, rotation) = easing.SampleWithTangentOrientation(t);
                var angle = t * Mathf.PI / 2;
                Near(new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle)) * 3, position);
                Near(new Vector3(Mathf.Cos(angle), 0, -Mathf.Sin(angle)), rotation * Vector3.forward, 0.01f);
                Near(position.normalized, rotation * Vector3.up, 0.01f);
            }
        }

        [Fact]
        public void ASavedEasingIsReadBackFromWhereItStartsInTheSave()
        {
            var easing = Easing.CreateEmpty();
            easing.SetupQuadraticBezier(new Vector3(1, 2, 3), new Vector3(-4, 5.5f, 6), new Vector3(7, 8, -9));
            // The easing's bytes sit between 42 and 7, so the read must start at offset 4 and stop
            // exactly at the end of the easing, leaving 7 as the next int.
            var saved = BitConverter.GetBytes(42).Concat(easing.Serialize()).Concat(BitConverter.GetBytes(7)).ToArray();

            var converter = new ByteArrayConverter(saved, 4);
            var read = Easing.Deserialize(converter);

            Assert.Equal(EasingType.QuadraticBezier, read.EasingType);
            Assert.Equal(easing.Points, read.Points);
            Assert.Equal(7, converter.ReadInt());
        }
    }
}
