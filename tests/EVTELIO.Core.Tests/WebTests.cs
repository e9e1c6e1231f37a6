/*
 * Drives the running example site over HTTP and checks its pages, headers, cookies and the files
 * it writes under App_Data. Redirects are not followed, so each redirect is asserted through its
 * Location header, and a cookie container keeps the session across the calls of one test. xUnit
 * creates a new instance, and so a new client, per test, which makes every test start signed out.
 * The notification test also reads the maildir through MailTests.Delivered.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Xunit;

namespace EVTELIO.Core.Tests
{
    // Through the example site, served by tests/run.sh under fastcgi-mono-server4 behind nginx.
    public class WebTests
    {
        static readonly string AppData = Path.Combine(Environment.GetEnvironmentVariable("EVTELIO_EXAMPLE_DIR"), "App_Data");

        /// <summary>
        /// BaseAddress comes from EVTELIO_EXAMPLE_URL, and the paths below are relative to it,
        /// without a leading slash.
        /// </summary>
        readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
            { BaseAddress = new Uri(Environment.GetEnvironmentVariable("EVTELIO_EXAMPLE_URL")) };

        HttpResponseMessage Get(string path, string header = null, string value = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, path);
            if (header != null) request.Headers.Add(header, value);
            return client.SendAsync(request).Result;
        }

        string Page(string path)
        {
            var response = Get(path);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        HttpResponseMessage SignIn()
        {
            var response = client.PostAsync("Home/Login", new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("name", "guest") })).Result;
            // Login answers with a redirect to Index, so a 302 Found marks a successful sign-in.
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            return response;
        }

        static string Cookie(HttpResponseMessage response, string name)
        {
            // Single fails unless exactly one Set-Cookie header starts with the name followed by
            // =.
            return response.Headers.GetValues("Set-Cookie").Single(c => c.StartsWith(name + "="));
        }

        [Fact]
        public void SessionAccountGuardsIndexWithMasterPage()
        {
            // Signed out, Index redirects to the login page; signed in, it renders with the master
            // page's div.
            Assert.Equal("/Home/Login", Get("Home/Index").Headers.Location.OriginalString);

            SignIn();
            Assert.Contains("<div id=\"master\">", Page("Home/Index"));

            Get("Home/Logout");
            Assert.Equal("/Home/Login", Get("Home/Index").Headers.Location.OriginalString);
        }

        [Fact]
        public void CookiesAreCreatedReadTrimmedAndDeleted()
        {
            Assert.StartsWith("LoginUser=name=guest; path=/; expires=", Cookie(SignIn(), "LoginUser"));
            // Each Set-Cookie line starts with name=key=value, and expires follows path=/.
            Assert.StartsWith("Prefs=theme=dark; path=/; expires=", Cookie(Get("Home/Remember"), "Prefs"));

            var page = Page("Home/Index");
            Assert.Contains("<p>LoginUser: name=guest</p>", page);
            Assert.Contains("<p>Prefs: theme=dark</p>", page);

            var logout = Get("Home/Logout");
            foreach (var name in new[] { "LoginUser", "Prefs" })
            {
                // The part after expires= is the date. Logout must set both cookies to a past date
                // so the browser drops them.
                var expires = Cookie(logout, name).Split(new[] { "expires=" }, StringSplitOptions.None)[1];
                Assert.True(DateTime.Parse(expires) < DateTime.Now, name + " expires " + expires);
            }
        }

        [Fact]
        public void IndexHoldsItsMenuAngularRegionAndPluginLink()
        {
            SignIn();
            var page = Page("Home/Index");

            Assert.Contains("id=\"grid_edit\">Edit</a>", page);
            Assert.Contains("id=\"grid_delete\">Delete</a>", page);
            Assert.DoesNotContain("approve", page);
            // The template's {model.name} placeholders arrive as {{content.name}} inside the
            // hidden result div.
            Assert.Contains("<Div Id=\"divResultShow\" style=\"display: none;\"><table><tr ng-repeat=\"content in contents\" on-last-repeat><td>{{content.name}}</td>", page);
            Assert.Contains("$http({ method: 'POST', url: '/Home/Data'}).", page);
            // The link comes from the addLink entry of the site's own PluginViewLocations
            // attribute.
            Assert.Contains("<a href=\"/Home/Plugin\">Plugin page</a>", page);
        }

        [Fact]
        public void PluginViewAndScriptComeFromTheDll()
        {
            Assert.Contains("<h1>Plugin view</h1>", Page("Home/Plugin"));
            // The resource name follows the DLL name in the path, e.g. Example.Scripts.plugin.js
            // inside Example.dll.
            Assert.Contains("Script served from Example.dll", Page("Plugins/Example.dll/Example.Scripts.plugin.js"));
        }

        [Fact]
        public void IndexIsCompressedAsTheRequestAccepts()
        {
            SignIn();
            // The handler does not decompress, so the body is unpacked here to check that it is
            // the real page.
            var gzip = Get("Home/Index", "Accept-Encoding", "gzip");
            Assert.Equal("gzip", gzip.Content.Headers.ContentEncoding.Single());
            Assert.Contains("<div id=\"master\">", new StreamReader(new GZipStream(gzip.Content.ReadAsStreamAsync().Result, CompressionMode.Decompress)).ReadToEnd());

            var deflate = Get("Home/Index", "Accept-Encoding", "deflate");
            Assert.Equal("deflate", deflate.Content.Headers.ContentEncoding.Single());
            Assert.Contains("<div id=\"master\">", new StreamReader(new DeflateStream(deflate.Content.ReadAsStreamAsync().Result, CompressionMode.Decompress)).ReadToEnd());

            // Without Accept-Encoding, the page is sent uncompressed.
            var plain = Get("Home/Index");
            Assert.Empty(plain.Content.Headers.ContentEncoding);
            Assert.Contains("<div id=\"master\">", plain.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void RefusedActionRedirectsOrAnswersPermissionJson()
        {
            SignIn();
            // IsPermitted refuses Admin, so a plain request is redirected while an AJAX request
            // gets the permission JSON.
            Assert.Equal("/NoPermission.html", Get("Home/Admin").Headers.Location.OriginalString);

            var ajax = Get("Home/Admin", "X-Requested-With", "XMLHttpRequest");
            Assert.Equal("application/json", ajax.Content.Headers.ContentType.MediaType);
            Assert.Equal("{\"type\":\"permission\"}", ajax.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void UploadNeedsSignInAndIsStored()
        {
            var name = "upload-" + Guid.NewGuid() + ".txt";
            Func<HttpResponseMessage> upload = () => {
                var form = new MultipartFormDataContent();
                form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("uploaded text")), "file", name);
                return client.PostAsync("Home/Upload", form).Result;
            };

            // A signed-out upload is redirected to login before anything is written.
            Assert.Equal("/Home/Login", upload().Headers.Location.OriginalString);
            Assert.False(File.Exists(Path.Combine(AppData, name)));

            SignIn();
            var response = upload();

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The file keeps its uploaded name under App_Data.
            Assert.Equal("uploaded text", File.ReadAllText(Path.Combine(AppData, name)));
        }

        [Fact]
        public void NotifySendsSmsAndMailAfterTheResult()
        {
            var id = Guid.NewGuid().ToString();
            SignIn();

            Assert.Equal("Sent " + id, Page("Home/Notify/" + id));

            // SendSMS appends the mobile number, a colon, a space and the message, one line per
            // call.
            Assert.Contains("0123456789: Hello " + id + "\n", File.ReadAllText(Path.Combine(AppData, "sms.txt")));
            var mail = MailTests.Delivered("Notify " + id);
            Assert.NotNull(mail);
            Assert.Contains("To: user@example.com", mail);
        }

        [Fact]
        public void EncodedRedirectIsDecodedOnTheWayIn()
        {
            var location = Get("Home/Go").Headers.Location.OriginalString;
            // The slash, space and question mark arrive escaped as $2f, + and $3f.
            Assert.Equal("/Home/Show/a$2fb+c$3fd", location);

            // Substring(1) drops the leading slash so the path resolves against BaseAddress, and
            // Show gets the id decoded.
            Assert.Equal("Value: a/b c?d", Page(location.Substring(1)));
        }

        [Fact]
        public void DownloadSendsTheBytes()
        {
            var response = Get("Home/Download");

            Assert.Equal("application/octet-stream", response.Content.Headers.ContentType.MediaType);
            // The bytes arrive unchanged, including 0 and 255.
            Assert.Equal(new byte[] { 0, 1, 2, 254, 255 }, response.Content.ReadAsByteArrayAsync().Result);
        }
    }
}
