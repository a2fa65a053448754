/*
 * Exercises the terminal controller against terminals described as files in a temporary folder
 * named by BSSDK_TERMINALS. Each file name is a port ("USB", "COMn") or a LAN address with an
 * optional "_ID", and each line appended to a file is one of that terminal's records (a user ID)
 * or a negative code. A test makes a fresh controller, opens connections or a socket, may register
 * an Observer and start capture, then edits the files. It waits with WaitFor for the stations,
 * addresses, State or observer list to follow. Tests that start capture stop it in a finally, so
 * polling never runs on into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using bs.biostation;
using bs.biostation.sdk;
using bs.observer;
using Xunit;

namespace Tests
{
    /// <summary>Each test describes its terminals in its own folder (BSSDK_TERMINALS, shared by the process).</summary>
    [Collection("BSSDK")]
    public class BioStationTests
    {
        /// <summary>
        /// On each notification it adds one "port:userID" entry per record of each station listed
        /// in the controller's LogRecord, so the list shows which stations were reported and with
        /// which records.
        /// </summary>
        class Observer : IObserver
        {
            public readonly List<string> Seen = new List<string>();
            readonly BioStationController controller;
            public Observer(BioStationController controller) { this.controller = controller; }

            public void Update(object subject)
            {
                // Update is called while the test thread is reading Seen, so both sides take the
                // list's lock.
                lock (Seen)
                    foreach (BioStation station in controller.LogRecord)
                        foreach (BSSDK.BSLogRecord record in station.LogRecord)
                            Seen.Add(station.Port + ":" + record.userID);
            }
        }

        // The controller is a process-wide singleton; each test takes a fresh one as getInstance would give.
        static BioStationController NewController() => (BioStationController)Activator.CreateInstance(typeof(BioStationController), true);

        /// <summary>
        /// Makes a new random folder holding one empty file per name and points BSSDK_TERMINALS at
        /// it. The folder is returned so a test can append records to a terminal's file later. The
        /// variable is process-wide, which is why these tests share the BSSDK collection.
        /// </summary>
        static string Terminals(params string[] names)
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            foreach (var name in names)
                File.WriteAllText(Path.Combine(dir, name), "");
            Environment.SetEnvironmentVariable("BSSDK_TERMINALS", dir);
            return dir;
        }

        /// <summary>
        /// Checks every 100 ms, up to 200 times (about 20 s), then checks once more, so a condition
        /// met during the last sleep still passes.
        /// </summary>
        static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void OpenConnectionFindsUsbAndSerialTerminalsAndSkipsDisabledPorts()
        {
            Terminals("USB", "COM2", "COM5");
            var controller = NewController();
            var disabled = new bool[8];
            // The flag for COMn sits at index n - 1, so setting index 4 skips COM5 although its
            // file exists, and only USB and COM2 are expected.
            disabled[4] = true;
            controller.openConnection(disabled);
            var ports = new List<string>();
            foreach (BioStation station in controller.BioStation)
                ports.Add(station.Port);
            Assert.Equal(new[] { "USB", "COM2" }, ports);
        }

        [Fact]
        public void OpenSocketOpensTheTerminalTheLanSearchFinds()
        {
            Terminals("127.0.0.2_7");
            var controller = NewController();
            Assert.Equal(0, controller.openSocket());
            Assert.Equal("TCP", ((BioStation)Assert.Single(controller.BioStation)).Port);
            Assert.Equal(7u, controller.m_DeviceID[0]);
            Assert.Equal("127.0.0.2", new IPAddress(controller.m_DeviceAddr[0]).ToString());
        }

        [Fact]
        public void NoTerminalThrows()
        {
            Terminals("COM3");
            // Only COM3 exists and its flag at index 2 is set, so openConnection finds nothing;
            // openSocket finds no LAN file either, and both must throw the same message.
            Assert.Equal("Can't Open BioStation Connection", Assert.Throws<Exception>(() => NewController().openConnection(new[] { false, false, true, false, false, false, false, false })).Message);
            Assert.Equal("Can't Open BioStation Connection", Assert.Throws<Exception>(() => NewController().openSocket()).Message);
        }

        [Fact]
        public void ObserversAreNotifiedOfTheStationsWithNewRecordsOnly()
        {
            var dir = Terminals("USB", "COM1");
            // USB holds record 100 before the connection opens, while COM1's records come after
            // capture starts; only COM1's are expected, so stations without new records go
            // unreported.
            File.WriteAllText(Path.Combine(dir, "USB"), "100\n");
            var controller = NewController();
            controller.openConnection(new bool[8]);
            var observer = new Observer(controller);
            controller.AddObserver(observer);
            controller.startCapture();
            try
            {
                File.AppendAllText(Path.Combine(dir, "COM1"), "200\n201\n");
                Assert.True(WaitFor(() => { lock (observer.Seen) return observer.Seen.Count >= 2; }));
                // Once the two expected entries are in, a short wait lets any extra notification
                // land before the list is compared exactly.
                Thread.Sleep(300);
                lock (observer.Seen)
                    Assert.Equal(new[] { "COM1:200", "COM1:201" }, observer.Seen);
            }
            finally { controller.stopCapture(); }
        }

        /// <summary>
        /// Each of these codes, appended to the terminal's file, is expected to make the controller
        /// search the LAN again.
        /// </summary>
        [Theory]
        [InlineData(-101)]
        [InlineData(-102)]
        [InlineData(-105)]
        public void ATerminalThatGoesAwayIsSearchedForAgain(int code)
        {
            var dir = Terminals("127.0.0.2");
            var controller = NewController();
            controller.openSocket();
            controller.startCapture();
            try
            {
                File.WriteAllText(Path.Combine(dir, "127.0.0.3"), "");
                File.AppendAllText(Path.Combine(dir, "127.0.0.2"), code + "\n");
                Assert.True(WaitFor(() => new IPAddress(controller.m_DeviceAddr[0]).ToString() == "127.0.0.3" && controller.BioStation.Count == 1));
            }
            finally { controller.stopCapture(); }
        }

        [Fact]
        public void ATerminalThatComesBackIsReconnectedAndItsNewRecordsSeen()
        {
            var dir = Terminals("127.0.0.2");
            var controller = NewController();
            controller.openSocket();
            var observer = new Observer(controller);
            controller.AddObserver(observer);
            controller.startCapture();
            try
            {
                // A record first sets State to 0, so the wait for -1 waits for the terminal to be missed.
                File.AppendAllText(Path.Combine(dir, "127.0.0.2"), "299\n");
                Assert.True(WaitFor(() => controller.State == 0));
                // Deleting the file makes the terminal go missing, so State falls to -1.
                File.Delete(Path.Combine(dir, "127.0.0.2"));
                Assert.True(WaitFor(() => controller.State == -1));
                File.WriteAllText(Path.Combine(dir, "127.0.0.2"), "299\n300\n"); // back with its log and a new record
                Assert.True(WaitFor(() => { lock (observer.Seen) return observer.Seen.Count > 1; }));
                // Reconnecting must reuse the single station, and of the rewritten log only record
                // 300 is new, so 299 is not reported twice.
                Assert.Single(controller.BioStation);
                lock (observer.Seen)
                    Assert.Equal(new[] { "TCP:299", "TCP:300" }, observer.Seen);
            }
            finally { controller.stopCapture(); }
        }

        [Fact]
        public void ALanTerminalThatDisconnectsIsDroppedAndTheOthersArePolledOn()
        {
            var dir = Terminals("USB", "127.0.0.2");
            var controller = NewController();
            controller.openConnection(new bool[8]);
            controller.openSocket();
            var observer = new Observer(controller);
            controller.AddObserver(observer);
            controller.startCapture();
            try
            {
                // The code -104 is expected to drop the LAN station only, while USB stays and is
                // still polled, as its later record 5 shows.
                File.AppendAllText(Path.Combine(dir, "127.0.0.2"), "-104\n");
                Assert.True(WaitFor(() => controller.BioStation.Count == 1));
                Assert.Equal("USB", ((BioStation)controller.BioStation[0]).Port);
                File.AppendAllText(Path.Combine(dir, "USB"), "5\n");
                Assert.True(WaitFor(() => { lock (observer.Seen) return observer.Seen.Count > 0; }));
                lock (observer.Seen)
                    Assert.Equal(new[] { "USB:5" }, observer.Seen);
            }
            finally { controller.stopCapture(); }
        }

        [Fact]
        public void InitInstanceStopsThePollingAndClosesTheTerminals()
        {
            var dir = Terminals("127.0.0.2");
            // The singleton lives in the private static field instance; its value is saved and
            // restored around initInstance, so the shared controller is left as it was found.
            var instance = typeof(BioStationController).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var saved = instance.GetValue(null);
            var controller = NewController();
            controller.openSocket();
            var station = (BioStation)controller.BioStation[0];
            var observer = new Observer(controller);
            controller.AddObserver(observer);
            controller.startCapture();
            try { controller.initInstance(); }
            finally { instance.SetValue(null, saved); }
            File.AppendAllText(Path.Combine(dir, "127.0.0.2"), "300\n");
            // A record appended after initInstance must not reach the observer within a second,
            // since the polling has stopped.
            Thread.Sleep(1000);
            lock (observer.Seen)
                Assert.Empty(observer.Seen);
            Assert.Equal(-102, station.readLogCache()); // its handle was closed
        }
    }
}
