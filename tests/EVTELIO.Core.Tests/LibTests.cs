/*
 * Exercises the small library classes: key and IV derivation, Triple DES encryption through
 * MD5Crypt, the token range, page counts and disk storage of uploads. Each test is self-contained;
 * the upload test works in a fresh temp folder and deletes it at the end.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using EVTELIO.Core.Lib;
using Xunit;

namespace EVTELIO.Core.Tests
{
    public class LibTests
    {
        [Fact]
        public void PkcsKeyAndIvMatchOpenssl()
        {
            // openssl enc -des-cbc -md md5 -S 0102030405060708 -pass pass:secret -P
            var generator = new PKCSKeyGenerator("secret", new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 1, 1);

            // BitConverter writes dashed hex, so the dashes are removed before comparing with what
            // the openssl command prints.
            Assert.Equal("C9E5A1BD216DBE13", BitConverter.ToString(generator.Key).Replace("-", ""));
            Assert.Equal("17E230CEF48F38EE", BitConverter.ToString(generator.IV).Replace("-", ""));
        }

        [Fact]
        public void TripleDesRoundTrip()
        {
            var cipher = MD5Crypt.Encrypt("Hello ü", "any pass phrase", true);
            Assert.NotEqual("Hello ü", cipher);
            Assert.Equal("Hello ü", MD5Crypt.Decrypt(cipher, "any pass phrase", true));

            // With the flag false, the test passes a 24-character key rather than an arbitrary
            // phrase.
            cipher = MD5Crypt.Encrypt("Hello", "0123456789abcdefGHIJKLMN", false);
            Assert.Equal("Hello", MD5Crypt.Decrypt(cipher, "0123456789abcdefGHIJKLMN", false));
        }

        [Fact]
        public void TripleDesRefusesWrongKeyAndEmptyInput()
        {
            var cipher = MD5Crypt.Encrypt("Hello", "right", true);
            string text = null;
            // A wrong key may either throw or yield other text. Both outcomes are accepted as long
            // as the original text is not returned.
            try { text = MD5Crypt.Decrypt(cipher, "wrong", true); }
            catch (CryptographicException) { }
            Assert.NotEqual("Hello", text);

            Assert.ThrowsAny<Exception>(() => MD5Crypt.Encrypt("", "key", true));
            Assert.ThrowsAny<Exception>(() => MD5Crypt.Encrypt("text", "", true));
            Assert.ThrowsAny<Exception>(() => MD5Crypt.Decrypt("", "key", true));
        }

        [Fact]
        public void TokenIsInItsRange()
        {
            int token = TokenGenerator.NumberGenerted();
            // InRange is inclusive at both ends.
            Assert.InRange(token, 12345678, 999999999);
        }

        [Fact]
        public void TotalPagesRoundsUp()
        {
            // TotalPages rounds up: 21 items at 10 per page need 3 pages, while 20 need exactly 2.
            Assert.Equal(3, new PagingInfo { TotalItems = 21, ItemsPerPage = 10 }.TotalPages);
            Assert.Equal(2, new PagingInfo { TotalItems = 20, ItemsPerPage = 10 }.TotalPages);
        }

        class PostedFile : HttpPostedFileBase
        {
            /// <summary>
            /// The file name carries a folder part, so the assertion below shows that only
            /// report.txt is kept.
            /// </summary>
            public override string FileName { get { return "upload/report.txt"; } }
            public override void SaveAs(string filename) { File.WriteAllText(filename, "data"); }
        }

        [Fact]
        public void UploadedFileIsSavedUnderTheFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            IFileStore store = new DiskFileStore();

            store.SaveUploadedFile(new PostedFile(), folder);
            Assert.Equal("data", File.ReadAllText(Path.Combine(folder, "report.txt")));

            store.SaveUploadedFileByFileName(new PostedFile(), folder, "named", false);
            Assert.True(File.Exists(Path.Combine(folder, "named")));

            // With the last flag true, the stored name gets an underscore and the returned Guid
            // appended.
            var id = store.SaveUploadedFileByFileName(new PostedFile(), folder, "named", true);
            Assert.True(File.Exists(Path.Combine(folder, "named_" + id)));
            Directory.Delete(folder, true);
        }
    }
}
