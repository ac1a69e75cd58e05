using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Caliburn.Micro;
using ClientServer;
using Xunit;

namespace SymeBex.DomainModel.Tests
{
    /// <summary>
    /// Starts stubs/vehicle_server.py on the test ports, wires IoC as a client does, loads the
    /// vehicle type catalogue and logs in as admin; stops the stand-in at the end.
    /// </summary>
    public class ServerFixture : IAsyncLifetime
    {
        /// <summary>
        /// TCP port for the Server connection; the stub's HTTP port 19602 is passed separately and
        /// must match TicketAddress.
        /// </summary>
        public const int Port = 19601;
        public const string TicketAddress = "http://127.0.0.1:19602/";
        private Process _process;

        public async Task InitializeAsync()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs parent folders from the test output directory until one holds
            // stubs/vehicle_server.py.
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "vehicle_server.py")))
                dir = dir.Parent;
            _process = new Process { StartInfo = new ProcessStartInfo("python3",
                $"\"{Path.Combine(dir.FullName, "stubs", "vehicle_server.py")}\" --port {Port} --http-port 19602")
            { UseShellExecute = false, RedirectStandardOutput = true } };
            var started = new TaskCompletionSource<bool>();
            // Any output line completes the wait, and TrySetResult ignores later lines, so only
            // the first line counts as readiness.
            _process.OutputDataReceived += (s, e) => started.TrySetResult(true);
            _process.Start();
            _process.BeginOutputReadLine();
            await started.Task;

            var container = new SimpleContainer();
            container.Singleton<IEventAggregator, EventAggregator>();
            // Registered under the key VehicleServer, so IoC lookups by that key get this
            // connection to the stub.
            container.RegisterInstance(typeof(Server), "VehicleServer", NewServer());
            IoC.GetInstance = container.GetInstance;

            // Removes the catalogue file from the output folder before InitAsync, so the load does
            // not see a file left by an earlier run.
            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "vehicleTypes.json");
            await VehicleTypeManager.Instance.InitAsync();
            var login = await Authentication.Login("admin", "admin123");
            Assert.True(login.IsSuccessed, login.ErrorMessage);
        }

        public static Server NewServer()
        {
            return new Server("127.0.0.1", Port, new VehicleSerializationMap());
        }

        /// <summary>
        /// Posts a report to the stand-in's terminal feed, as a vehicle's GPS terminal would.
        /// </summary>
        public static void PostTerminal(string json)
        {
            using (var wc = new WebClient { Encoding = Encoding.UTF8 })
                wc.UploadString(TicketAddress + "terminal", json);
        }

        public static async Task Until(Func<bool> condition)
        {
            // Polls up to 100 times at 100 ms, about 10 seconds, then asserts once more, so a
            // condition that turns true after the last check still passes.
            for (int i = 0; i < 100 && !condition(); i++)
                await Task.Delay(100);
            Assert.True(condition());
        }

        public Task DisposeAsync()
        {
            // Waiting after Kill lets the process exit fully before the fixture reports itself
            // disposed.
            _process.Kill();
            _process.WaitForExit();
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// xUnit creates one ServerFixture for all classes marked with this collection and runs those
    /// classes one after another, not in parallel.
    /// </summary>
    [CollectionDefinition("VehicleServer")]
    public class VehicleServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
