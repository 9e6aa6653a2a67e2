using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Runs the start (host) as the user would, in its own process with its own preferences file and
    /// server stand-in, types the commands and gives back what it printed.
    /// </summary>
    public sealed class HostRun : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        private readonly string serverUrl;

        /// <summary>The run's preferences file (GAME_PREFS_PATH): a test seeds a save in it or reads the save after.</summary>
        public string PrefsFile { get { return Path.Combine(Folder, "playerprefs.json"); } }

        /// <summary>Further settings for the run (e.g. GAME_DEVICE_ID, GAME_FB_USER_ID).</summary>
        public readonly System.Collections.Generic.Dictionary<string, string> Env = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// serverUrl: a server the runs share (else each run starts its own stand-in); device: the device
        /// (guest account) the run plays on; on a shared server each run gets its own unless one is given.
        /// </summary>
        public HostRun(string serverUrl = null, string device = null)
        {
            this.serverUrl = serverUrl;
            if (serverUrl != null) Env["GAME_DEVICE_ID"] = device ?? "device-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Folder);
        }

        public string Run(params string[] commands)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "host.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Folder,
                UseShellExecute = false,
            };
            start.Environment["GAME_PREFS_PATH"] = PrefsFile;
            start.Environment["GAME_DATA_PATH"] = Path.Combine(Folder, "data");
            if (!start.Environment.ContainsKey("GAME_RANDOM_SEED") || string.IsNullOrEmpty(start.Environment["GAME_RANDOM_SEED"])) start.Environment["GAME_RANDOM_SEED"] = "1";
            if (serverUrl == null) start.Environment.Remove("GAME_SERVER_URL");
            else start.Environment["GAME_SERVER_URL"] = serverUrl;
            foreach (var setting in Env) start.Environment[setting.Key] = setting.Value;
            using (Process process = Process.Start(start))
            {
                foreach (string command in commands) process.StandardInput.WriteLine(command);
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                System.Threading.Tasks.Task<string> output = process.StandardOutput.ReadToEndAsync();
                process.WaitForExit();
                return output.Result + error.Result;
            }
        }

        /// <summary>Sets a number of the save, in the preferences file and in the server stand-in's copy of the player (its base64 data).</summary>
        public void SetSavedNumber(string key, long value)
        {
            Func<string, string> set = t => System.Text.RegularExpressions.Regex.Replace(t, "(\"" + key + "\"\\s*:\\s*)\\d+", "${1}" + value);
            File.WriteAllText(PrefsFile, set(File.ReadAllText(PrefsFile)));
            string server = Path.Combine(Folder, "server.json");
            File.WriteAllText(server, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(server), "\"data\":\"([^\"]+)\"",
                m => "\"data\":\"" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(
                    set(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value))))) + "\""));
        }

        public void Dispose()
        {
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
