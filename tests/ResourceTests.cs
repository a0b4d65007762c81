/*
 * Checks that each tile image is compiled into the built program by reading the executable's WPF
 * resource bundle and reporting image names whose lowercased path is absent.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Xunit;

namespace SweepTheWpf.Tests
{
    public class ResourceTests
    {
        // The images that CreateBrushes in SquareGame, TriangleGame and HexagonGame load.
        private static readonly string[] TileImages =
        {
            "square.png", "square_empty.png", "square_hit.png", "square_Flag.png",
            "square_one.png", "square_two.png", "square_three.png", "square_four.png",
            "square_five.png", "square_six.png", "square_seven.png", "square_eight.png"
        };

        [Fact]
        public void EveryTileImageIsCompiledIntoTheProgram()
        {
            // The executable must sit in the test output directory, or loading fails before any
            // assertion runs.
            var program = Assembly.LoadFile(Path.Combine(AppContext.BaseDirectory, "SweepTheWpf.exe"));
            using var stream = program.GetManifestResourceStream("SweepTheWpf.g.resources");
            Assert.NotNull(stream);
            using var reader = new ResourceReader(stream);
            // The keys are read into a list once, so each lookup in the check below does not
            // reread the stream.
            var keys = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToList();

            // For example, "square_Flag.png" is looked up as "resources/square_flag.png".
            var missing = TileImages.Where(name => !keys.Contains("resources/" + name.ToLowerInvariant()));

            Assert.Empty(missing);
        }
    }
}
