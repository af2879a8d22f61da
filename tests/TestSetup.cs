using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RaldaNix.MyDealer.Tests
{
    static class TestSetup
    {
        /// <summary>
        /// Every run keeps its settings, database and cache in a fresh data folder.
        /// </summary>
        [ModuleInitializer]
        internal static void UseFreshDataFolder()
        {
            Environment.SetEnvironmentVariable("MYDEALER_DATA", Path.Combine(Path.GetTempPath(), "mydealer-tests-" + Guid.NewGuid().ToString("N")));
        }
    }
}
