/*
 * Covers stand-alone helpers: random picks, the null-or-empty check, key frame editing, percentage
 * draws, radians, CSV parsing and RSA key parsing. The class does not inherit EngineTest, so no
 * engine reset runs before these tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UtilsTests
    {
        [Fact]
        public void RandomElementComesFromTheSequence()
        {
            var items = new[] { 3, 5, 7 };
            // Select wraps the array in a lazy sequence, so the pick is tested on an input that is
            // not an array.
            for (int i = 0; i < 20; i++) Assert.Contains(items.Select(x => x).GetRandomElement(), items);
            // An empty sequence yields default(int), 0.
            Assert.Equal(0, new int[0].GetRandomElement());
        }

        [Fact]
        public void RandomElementsAreDistinct()
        {
            var items = Enumerable.Range(0, 10).ToList();
            for (int i = 0; i < 20; i++)
            {
                // Six picks from ten are always distinct members of the list.
                var picked = items.GetRandomElements(6);
                Assert.Equal(6, picked.Distinct().Count());
                Assert.All(picked, p => Assert.Contains(p, items));
            }
            // Asking for more than the list holds returns all 10 items, not 15.
            Assert.Equal(10, items.GetRandomElements(15).Count);
        }

        [Fact]
        public void NullOrEmpty()
        {
            Assert.True(((List<int>)null).IsNullOrEmpty());
            Assert.True(new int[0].IsNullOrEmpty());
            Assert.False(new[] { 1 }.IsNullOrEmpty());
        }

        [Fact]
        public void KeyFrameAddedOrReplacedAtTheSameTime()
        {
            var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            // A key at 0.5 lands at index 1, between the two ends; a second key at the same time
            // replaces it, so the length stays 3 and the value becomes 4.
            Assert.Equal(1, curve.AddOrEditKeyFrame(new Keyframe(0.5f, 2)));
            Assert.Equal(3, curve.keys.Length);
            Assert.Equal(1, curve.AddOrEditKeyFrame(new Keyframe(0.5f, 4)));
            Assert.Equal(3, curve.keys.Length);
            Assert.Equal(4, curve.keys[1].value);
        }

        [Fact]
        public void RandomPercentageTakesPercents()
        {
            var draws = Enumerable.Range(0, 200);
            // 0 never hits and 100.01 always does; 50 over 200 draws must land between 50 and 150
            // hits.
            Assert.All(draws, _ => Assert.False(BrasanixUtils.RandomPercentage(0)));
            Assert.All(draws, _ => Assert.True(BrasanixUtils.RandomPercentage(100.01f)));
            Assert.InRange(draws.Count(_ => BrasanixUtils.RandomPercentage(50)), 50, 150);
        }

        [Fact]
        public void ToRadians()
        {
            Assert.Equal(Math.PI, 180.0.ToRadians(), 12);
            Assert.Equal(Mathf.PI / 2, 90f.ToRadians(), 5);
        }

        [Fact]
        public void CsvQuotesAndLineEnds()
        {
            var rows = new List<List<string>>();
            // Covers a quoted comma, doubled quotes and a trailing empty field; a blank CRLF line
            // is skipped; a quoted CRLF is kept; a bare LF ends a row; and a last row without a
            // line end. The callback's index must equal the rows so far, so it stays consecutive
            // even past the skipped line.
            CSVReader.LoadFromString("a,\"b, \"\"c\"\"\",\r\n\r\n\"x\r\ny\",z\nlast", (i, line) => { Assert.Equal(rows.Count, i); rows.Add(line); });
            Assert.Equal(new[] { "a", "b, \"c\"", "" }, rows[0]);
            Assert.Equal(new[] { "x\r\ny", "z" }, rows[1]);
            Assert.Equal(new[] { "last" }, rows[2]);
            Assert.Equal(3, rows.Count);
        }

        [Fact]
        public void CsvFromResources()
        {
            var csv = new CSVReader("Localization");
            // The "Localization" resource has PLAY in its first cell, 14 columns and "***" in the
            // first cell of its last row.
            Assert.Equal("PLAY", csv.Get(0, 0));
            Assert.Equal(14, csv.ColumnCount);
            Assert.Equal("***", csv.Get(csv.RowCount - 1, 0));
        }

        [Fact]
        public void RsaKeyParsed()
        {
            using var key = System.Security.Cryptography.RSA.Create(1024);
            var expected = key.ExportParameters(false);
            byte[] modulus = null, exponent = null;
            // The base64 of a SubjectPublicKeyInfo export is parsed, and the modulus and exponent
            // filled by ref must match the ones the key exports.
            global::RSA.SimpleParseASN1(Convert.ToBase64String(key.ExportSubjectPublicKeyInfo()), ref modulus, ref exponent);
            Assert.Equal(expected.Modulus, modulus);
            Assert.Equal(expected.Exponent, exponent);
        }
    }
}
