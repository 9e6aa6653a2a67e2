/*
 * Checks the title screen's start-up: the version request, guest and Facebook login reaching the
 * map, return logins on the same install or another install with the same device, a refused login
 * with retry, and the no-internet popup against a failing or absent update server. Each test runs
 * the program through HostRun with explicit command strings and asserts on printed request lines,
 * object markers and saved files. HeroAtTen is a prefs save shared with the map tests so that an
 * upgrade can be bought and uploaded.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class TitleTests
    {
        /// <summary>
        /// Scripts here write the start-up and map waits themselves around this click.
        /// </summary>
        private const string Login = "click GuestLoginButton";
        /// <summary>A save whose hero stands at level 10, where it waits for a paid upgrade.</summary>
        internal const string HeroAtTen = "{\"strings\":{\"PREF_HERO_DATA\":\"{\\\"level\\\":[10]}\"}}";

        [Fact]
        public void UpdateCheckPassesAndGuestLoginReachesTheMap()
        {
            using (HostRun host = new HostRun())
            {
                // Two shows: one on the title after the version check and one after login reaches
                // the map.
                string output = host.Run("wait 3", "show", Login, "wait 15", "show");
                Assert.Contains("GET /game/version_android.txt -> 200", output);
                Assert.Contains("GuestLoginButton/Label: \"Guest\"", output);
                Assert.Contains("POST /users -> 201", output);
                Assert.Contains("scene: MapScene", output);
            }
        }

        [Fact]
        public void FacebookLoginCreatesTheFacebookRowAndReachesTheMap()
        {
            using (HostRun host = new HostRun())
            {
                string output = host.Run("wait 3", "click FBloginButton", "wait 15", "show");
                Assert.Contains("POST /classes/Facebook -> 201", output);
                // The server keeps its rows in server.json in the host folder, where the Facebook
                // id and name must appear.
                Assert.Contains("\"facebookID\":\"100001\",\"facebookName\":\"Test User\"", File.ReadAllText(Path.Combine(host.Folder, "server.json")));
                Assert.Contains("scene: MapScene", output);
            }
        }

        [Fact]
        public void SecondRunOfTheProgramLogsTheSamePlayerBackIn()
        {
            using (HostRun host = new HostRun())
            {
                // Seeding the prefs file lets the first run buy the upgrade to level 11.
                File.WriteAllText(host.PrefsFile, HeroAtTen);
                host.Run("wait 3", Login, "wait 15", "click SkipTutorialButton", "wait 2", "click Tab2Hero", "wait 1",
                    "click upgradeButton", "wait 1", "click yesButton", "wait 2");
                string output = host.Run("wait 3", Login, "wait 15", "click Tab2Hero", "wait 1", "show");
                // The returning player logs in with GET /login/ instead of creating a new user.
                Assert.DoesNotContain("POST /users", output);
                Assert.Contains("GET /login/", output);
                Assert.Contains("Hero Content(Clone)/levelLabel: \"11\"", output);
                // Past its upgrade level the hero offers none.
                Assert.DoesNotContain("Hero Content(Clone)/upgradeButton", output);
            }
        }

        [Fact]
        public void ProgressSavedToTheServerComesBackOnAnotherInstall()
        {
            string url = GameServer.Server.Start();
            // A fresh GUID device id keeps this pair apart from other tests on the same server.
            string device = "device-" + System.Guid.NewGuid().ToString("N");
            // Two installs share the server and device but not prefs, so level 11 can only come
            // from the server.
            using (HostRun first = new HostRun(url, device))
            using (HostRun second = new HostRun(url, device))
            {
                File.WriteAllText(first.PrefsFile, HeroAtTen);
                first.Run("wait 3", Login, "wait 15", "click SkipTutorialButton", "wait 2", "click Tab2Hero", "wait 1",
                    "click upgradeButton", "wait 1", "click yesButton", "wait 2");
                string output = second.Run("wait 3", Login, "wait 15", "click Tab2Hero", "wait 1", "show");
                Assert.Contains("Hero Content(Clone)/levelLabel: \"11\"", output);
                // Experience starts again at 0 after the upgrade.
                Assert.Contains("Hero Content(Clone)/expLabel: \"0/", output);
            }
        }

        [Fact]
        public void LoginTheServerRefusesShowsTheFailedSyncPopupWithRetry()
        {
            using (HostRun host = new HostRun())
            {
                // A save from a server that no longer knows this player.
                File.WriteAllText(host.PrefsFile,
                    "{\"strings\":{\"PARSE_USERDATA\":\"{\\\"objectId\\\":\\\"gone\\\",\\\"sessionToken\\\":\\\"r:gone\\\"}\"}}");
                // Retry is pressed after the failed sync popup shows.
                string output = host.Run("wait 3", Login, "wait 15", "show", "click retryButton", "wait 5", "show");
                Assert.Contains("GET /login/?username=", output);
                Assert.Contains("DataCenterConnection Popup(Clone)/failedTextLabel: \"Failed Sync Data\"", output);
                // Two login requests: the first attempt and the retry.
                Assert.Equal(2, Regex.Matches(output, "GET /login/").Count);
                Assert.DoesNotContain("scene: MapScene", output);
            }
        }

        [Fact]
        public void RetryRechecksAndOnceTheServerAnswersTheLoginShows()
        {
            // An update server that is down (503) at the first check and answers after that.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port, read back from LocalEndpoint below.
            listener.Start();
            // A background thread, so its endless accept loop does not keep the test process
            // alive.
            new System.Threading.Thread(() =>
            {
                // Each connection gets one answer; only the first, with n at 0, is a 503.
                for (int n = 0; ; n++)
                {
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        // The request is read once and ignored.
                        stream.Read(new byte[4096], 0, 4096);
                        // Content-Length 14 is the body's size: {"version": 3} is 14 ASCII
                        // characters.
                        byte[] answer = System.Text.Encoding.ASCII.GetBytes((n == 0 ? "HTTP/1.1 503 Down" : "HTTP/1.1 200 OK")
                            + "\r\nContent-Length: 14\r\nConnection: close\r\n\r\n{\"version\": 3}");
                        stream.Write(answer, 0, answer.Length);
                    }
                }
            }) { IsBackground = true }.Start();
            // The host uses the listener as its update server.
            using (HostRun host = new HostRun("http://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port))
            {
                // Retry is pressed after the first check fails; the popup must show, then close,
                // and the guest login must appear.
                string output = host.Run("wait 8", "click NoInternetRetry", "wait 8");
                Assert.Contains("+ UI Root/StartUpChecker/noInternetPopup/checkInternetLabel: \"No Internet Checking\"", output);
                Assert.Contains("- UI Root/StartUpChecker/noInternetPopup\n", output);
                Assert.Contains("+ UI Root/FBmanager/GuestLoginButton/Label: \"Guest\"", output);
            }
        }

        [Fact]
        public void NoServerShowsTheNoInternetPopupAndTheLoginWaits()
        {
            // A loopback port the test expects no update server on.
            using (HostRun host = new HostRun("http://127.0.0.1:9"))
            {
                string output = host.Run("wait 8", "show");
                Assert.Contains("checkInternetLabel: \"No Internet Available\"", output);
                // Without an answer the login buttons never appear.
                Assert.DoesNotContain("GuestLoginButton/Label", output);
                Assert.DoesNotContain("scene: MapScene", output);
            }
        }
    }
}
