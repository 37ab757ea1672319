/*
 * Tests the ResourceReader getters against a known constants table, its array loader on packed
 * buffers built here, and that the registered resolver leaves unknown resource names unanswered.
 * The LoadArray helper writes the layout the reader expects: type name, masked length, kind byte,
 * then elements, all deflate-compressed.
 */
using System;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace ManicTime.Client.Win.Migrator.Tests
{
    public class ObfuscatorRuntimeTests
    {
        [Fact]
        public void Getters_ReturnTheEmbeddedConstantsTable()
        {
            Assert.Equal(42, ResourceReader.GetInt(0));
            Assert.Equal(1234567890123L, ResourceReader.GetLong(0));
            Assert.Equal(1.5f, ResourceReader.GetFloat(0));
            Assert.Equal(2.25, ResourceReader.GetDouble(0));
        }

        [Fact]
        public void LoadArray_ReadsEachKind_AndRejectsAnUnknownOne()
        {
            Assert.Equal(new byte[] { 1, 2, 3 }, LoadArray("System.Byte", 3, 1, w => w.Write(new byte[] { 1, 2, 3 })));
            Assert.Equal("abc".ToCharArray(), LoadArray("System.Char", 3, 2, w => w.Write("abc".ToCharArray())));
            Assert.Equal(new[] { 7, -8 }, LoadArray("System.Int32", 2, 6, w => { w.Write(7); w.Write(-8); }));
            // The same Int32 layout that kind 6 reads is refused with InvalidOperationException
            // under kind 14.
            Assert.Throws<InvalidOperationException>(() => LoadArray("System.Int32", 1, 14, w => w.Write(7)));
        }

        [Fact]
        public void Resolver_AnswersNullForANameNothingHolds()
        {
            AssemblyResolver.RegisterResolver();

            Assert.Null(typeof(Program).Assembly.GetManifestResourceStream("missing"));
        }

        private static Array LoadArray(string typeName, int length, byte kind, Action<BinaryWriter> writeElements)
        {
            MemoryStream packed = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(new DeflateStream(packed, CompressionMode.Compress)))
            {
                writer.Write(typeName);
                // Stored XORed with a fixed constant; the reader undoes the XOR to recover the
                // element count.
                writer.Write(length ^ 815298121);
                writer.Write(kind);
                writeElements(writer);
            }
            // The using block has already closed, so the deflate stream flushed all compressed
            // bytes into packed before ToArray.
            return ResourceReader.LoadArray(packed.ToArray());
        }
    }
}
