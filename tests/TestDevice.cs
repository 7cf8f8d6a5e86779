using System;
using System.IO;
using Xunit;
using XamExCommon.Example;

// The stand-in device is one static device, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XamExCommon.Droid.Tests
{
    /// <summary>
    /// The example app started once on the stand-in device, as the system starts it.
    /// </summary>
    public static class TestDevice
    {
        private static MainActivity activity;

        public static MainActivity Activity
        {
            get { return activity ??= MainActivity.Launch(); }
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "xamex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
