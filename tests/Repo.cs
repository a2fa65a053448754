using System;
using System.IO;
using Xunit;

// Tests share process-wide state (environment, stand-in devices, windows): they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Paths of the checkout the tests run in.</summary>
    static class Repo
    {
        public static readonly string Root = FindRoot();
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
