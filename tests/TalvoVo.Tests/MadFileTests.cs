/*
 * Checks MadFile, which stores a string encrypted and signed with an RSA private key and loads it
 * back with the matching public key, in the Standard and LightRc4 formats. The tests rely on a
 * fixed file layout: "MAD" in bytes 0 to 2, the format byte at 3, a CRC32 of the body at 4 to 7,
 * and the body from byte 24. Stores and loads must round-trip, each LightRc4 file must get its own
 * keystream, and each checked error must be reported under its own code. Every test writes into a
 * temp directory that Dispose deletes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SelvaVex;
using SelvaVex.Cryptography;
using Xunit;

namespace TalvoVo.Tests
{
    public sealed class MadFileTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own directory.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory("madfile").FullName;

        public void Dispose() => Directory.Delete(dir, true);

        private static (string PrivateXml, string PublicXml) NewKeyPair()
        {
            using (RSA rsa = RSA.Create(2048))
            {
                // The true argument includes the private parameters needed for storing; the false
                // one gives the public key only, which is enough for loading.
                return (rsa.ToXmlString(true), rsa.ToXmlString(false));
            }
        }

        [Theory]
        [InlineData(MadFileFormat.Standard)]
        [InlineData(MadFileFormat.LightRc4)]
        public void StoresTextEncryptedAndLoadsItBack(MadFileFormat format)
        {
            var (privateXml, publicXml) = NewKeyPair();
            string path = Path.Combine(dir, "save.mad");

            Assert.Equal(MadFileErrorType.Success, MadFile.StoreStringToFile("Привет, cube!", path, privateXml, format).ErrorType);
            // The non-ASCII text checks the UTF-8 round trip, and the missing "cube" shows the
            // body is not stored as plain text.
            Assert.DoesNotContain("cube", File.ReadAllText(path));

            OperationResult<string, MadFileErrorType> loaded = MadFile.LoadStringFromFile(path, publicXml);
            Assert.False(loaded.HasError);
            Assert.Equal("Привет, cube!", loaded.Value);
        }

        [Fact]
        public void EachLightRc4FileHasAKeystreamOfItsOwnAndUnsaltedFilesStillLoad()
        {
            var (privateXml, publicXml) = NewKeyPair();
            string first = Path.Combine(dir, "a.mad"), second = Path.Combine(dir, "b.mad");
            MadFile.StoreStringToFile("level 7", first, privateXml);
            MadFile.StoreStringToFile("level 7", second, privateXml);
            // The same text is stored twice; bodies that differ from byte 24 on show each file
            // gets its own keystream.
            Assert.NotEqual(File.ReadAllBytes(first)[24..], File.ReadAllBytes(second)[24..]);

            // A file with a zero IV: its key is the public key's material without a salt.
            byte[] body = Rc4Managed.Transform(Encoding.UTF8.GetBytes("level 6"),
                RsaKeys.CreateFromPublicKeyXml(publicXml).DerivePublicKeyMaterial(128));
            // Bytes 8 to 23 stay zero here, which the loader reads as an unsalted key.
            byte[] unsalted = new byte[24 + body.Length];
            "MAD"u8.CopyTo(unsalted);
            unsalted[3] = (byte)MadFileFormat.LightRc4;
            // The CRC is written in BitConverter's byte order, covering the body only.
            BitConverter.GetBytes(Crc.ComputeCrc32(body)).CopyTo(unsalted, 4);
            body.CopyTo(unsalted, 24);
            File.WriteAllBytes(first, unsalted);
            Assert.Equal("level 6", MadFile.LoadStringFromFile(first, publicXml).Value);
        }

        [Fact]
        public void ReportsEachErrorItChecks()
        {
            var (privateXml, publicXml) = NewKeyPair();
            string path = Path.Combine(dir, "save.mad");
            MadFileErrorType LoadError() => MadFile.LoadStringFromFile(path, publicXml).Error.ErrorType;

            // No such file.
            Assert.Equal(MadFileErrorType.FileNotFound, LoadError());

            // No "MAD" header.
            File.WriteAllBytes(path, new byte[64]);
            // 64 zero bytes lack the "MAD" magic.
            Assert.Equal(MadFileErrorType.InvalidFileFormat, LoadError());

            // One flipped body byte fails the CRC.
            Assert.Equal(MadFileErrorType.Success, MadFile.StoreStringToFile("level 7", path, privateXml, MadFileFormat.Standard).ErrorType);
            byte[] good = File.ReadAllBytes(path);
            byte[] bad = (byte[])good.Clone();
            // Byte 30 lies inside the body, which starts at 24.
            bad[30] ^= 1;
            File.WriteAllBytes(path, bad);
            Assert.Equal(MadFileErrorType.CorruptFile, LoadError());

            // The same change with its CRC made to match decrypts, but the signature no longer fits.
            BitConverter.GetBytes(Crc.ComputeCrc32(bad[24..])).CopyTo(bad, 4);
            File.WriteAllBytes(path, bad);
            Assert.Equal(MadFileErrorType.IncorrectSignature, LoadError());

            // Another key pair's public key derives another AES key: decrypting fails, or the signature does.
            File.WriteAllBytes(path, good);
            OperationResult<string, MadFileErrorType> other = MadFile.LoadStringFromFile(path, NewKeyPair().PublicXml);
            // Either failure is accepted, because a wrong key may or may not make decryption
            // throw.
            Assert.Contains(other.Error.ErrorType, new[] { MadFileErrorType.GenericException, MadFileErrorType.IncorrectSignature });

            // Storing needs the private key.
            ErrorInfo<MadFileErrorType> stored = MadFile.StoreStringToFile("level 8", path, publicXml, MadFileFormat.LightRc4);
            // A public-only key cannot sign, and the earlier file is left unchanged.
            Assert.Equal(MadFileErrorType.InvalidOperation, stored.ErrorType);
            Assert.Equal(good, File.ReadAllBytes(path));
        }
    }
}
