using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace Tests
{
    /// <summary>
    /// Runs the host as the player starts it, on a fresh persistent data path unless one is given,
    /// feeds it commands and returns what it printed.
    /// </summary>
    public static class Host
    {
        public static string NewDataPath()
        {
            var path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Writes a new profile, changed by edit, where the game keeps it, as a saved game would be.
        /// </summary>
        public static string DataPathWithProfile(Action<SerializedProfile> edit)
        {
            var path = NewDataPath();
            var profile = new SerializedProfile();
            profile.serializedResources.premium1.Set(10);
            profile.serializedEnergy.energy.Set(30);
            edit(profile);
            byte[] bytes;
            ProfileSerializer.Serialize(profile, out bytes);
            Directory.CreateDirectory(Path.Combine(path, "Cloud"));
            File.WriteAllBytes(Path.Combine(path, "Cloud", "Profile.dat"), bytes);
            return path;
        }

        /// <summary>The profile that the game saved in the data path.</summary>
        public static SerializedProfile SavedProfile(string path)
        {
            SerializedProfile profile;
            ProfileSerializer.Deserialize(File.ReadAllBytes(Path.Combine(path, "Cloud", "Profile.dat")), out profile);
            return profile;
        }

        /// <summary>A profile in which the first story has been seen and these levels are done.</summary>
        public static string Played(params SerializedLevel[] levels)
        {
            return DataPathWithProfile(p =>
            {
                p.serializedLevels.Add(Done("Intro"));
                p.serializedLevels.AddRange(levels);
            });
        }

        /// <summary>Rewards waiting in the profile to be granted in the main menu.</summary>
        public static void Queue(SerializedProfile profile, params string[] rewardIds)
        {
            foreach (var id in rewardIds)
                profile.ungatheredRewards.Add(new SerializedUngatheredReward(SerializedUngatheredReward.CollectionRequirementType.MainMenu, new Reward(id).Serialize()));
        }

        /// <summary>A level of the profile, done, with the trophies collected.</summary>
        public static SerializedLevel Done(string name, params int[] trophies)
        {
            var level = new SerializedLevel(name) { done = true };
            level.collectedLevelTrophies.AddRange(trophies);
            return level;
        }

        /// <summary>From the map of a played profile into the first level, at its start screen.</summary>
        public static readonly string[] EnterFirstLevel = { "click PlayButton", "wait 2", "click Level1", "wait 2", "click PlayLevelButton", "wait 3" };

        /// <summary>Runs the commands in the first level.</summary>
        public static string InFirstLevel(string dataPath, params string[] commands)
        {
            return RunIn(dataPath, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(EnterFirstLevel, commands)));
        }

        public static string Run(params string[] commands)
        {
            return RunIn(NewDataPath(), commands);
        }

        public static string RunIn(string dataPath, params string[] commands)
        {
            return RunWith(("LANG", string.Empty), dataPath, commands);
        }

        /// <summary>
        /// Runs the host with an environment variable set: the system's language (LANG, e.g.
        /// de_DE.UTF-8), or GAME_CHEATS=1 for a development build.
        /// </summary>
        public static string RunWith((string name, string value) variable, string dataPath, params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = dataPath,
            };
            start.Environment["GAME_DATA"] = dataPath;
            start.Environment["LANG"] = string.Empty;
            start.Environment[variable.name] = variable.value;
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                foreach (var command in commands) process.StandardInput.WriteLine(command);
                process.StandardInput.Close();
                if (!process.WaitForExit(60000)) process.Kill();
                return output.Result;
            }
        }

        /// <summary>
        /// Runs the host in this process instead, so that the test can first set a stand-in's
        /// switch for tests (type name, field, value). The host and the game are loaded afresh
        /// for each run, so that no run sees another's static state.
        /// </summary>
        public static string RunHere(string dataPath, (string type, string field, object value) testSwitch, params string[] commands)
        {
            return RunHere(dataPath, context => context.LoadFromAssemblyName(new AssemblyName("Services")).GetType(testSwitch.type).GetField(testSwitch.field).SetValue(null, testSwitch.value), null, commands);
        }

        /// <summary>
        /// Runs the host in this process, so that the test can set a field of the game once the
        /// first scene stands: started hands over the game's assembly before the first command.
        /// </summary>
        public static string RunHere(string dataPath, Action<Assembly> started, params string[] commands)
        {
            return RunHere(dataPath, null, context => started(context.LoadFromAssemblyName(new AssemblyName("Game"))), commands);
        }

        static string RunHere(string dataPath, Action<AssemblyLoadContext> before, Action<AssemblyLoadContext> started, string[] commands)
        {
            var context = new HostLoadContext();
            before?.Invoke(context);
            Environment.SetEnvironmentVariable("GAME_DATA", dataPath);
            TextWriter oldOut = Console.Out;
            TextReader oldIn = Console.In;
            var output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new Commands(commands, () => started?.Invoke(context)));
            try { context.LoadFromAssemblyName(new AssemblyName("host")).EntryPoint.Invoke(null, null); }
            finally { Console.SetOut(oldOut); Console.SetIn(oldIn); context.Unload(); }
            return output.ToString();
        }

        /// <summary>The commands, one a line; before the first one is read, started is called.</summary>
        class Commands : StringReader
        {
            Action started;

            public Commands(string[] commands, Action started) : base(string.Join("\n", commands))
            {
                this.started = started;
            }

            public override string ReadLine()
            {
                started?.Invoke();
                started = null;
                return base.ReadLine();
            }
        }

        /// <summary>Loads the assemblies beside the tests, the host's and the game's, into a context of their own.</summary>
        class HostLoadContext : AssemblyLoadContext
        {
            public HostLoadContext() : base(isCollectible: true) { }

            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        /// <summary>The lines that the n-th `show` printed, from its scene line to its visible line.</summary>
        public static string Show(string output, int n)
        {
            var part = output.Split("scene: ")[n + 1];
            return "scene: " + part.Substring(0, part.IndexOf('\n', part.IndexOf("visible:", StringComparison.Ordinal)) + 1);
        }
    }
}
