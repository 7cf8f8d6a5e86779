/*
 * Exercises FileStorage on the local file system: putting, getting and deleting byte arrays by
 * key, key listing, namespaces, the shared download folder and a caller's policy chain. Each test
 * instance makes a fresh home folder and points HOME at it, so the personal Documents folder, and
 * with it every stored file, starts empty. The path assertions show the layout: items of the
 * default namespace lie in a folder named _ under the personal folder, next to the policy metadata
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using XamExCommon.Contracts;
using XamExCommon.Droid.Infrastructure;

namespace XamExCommon.Droid.Tests
{
    public class FileStorageTests
    {
        /// <summary>
        /// A new folder for each test instance, as xUnit builds the class once per test.
        /// </summary>
        private readonly string home = TestDevice.NewFolder();
        private readonly string personal;

        public FileStorageTests()
        {
            // The app's personal folder lies in the home folder; each test gets its own.
            Environment.SetEnvironmentVariable("HOME", home);
            personal = Directory.CreateDirectory(Path.Combine(home, "Documents")).FullName;
        }

        [Fact]
        public async Task PutThenGetGivesTheSameBytes()
        {
            var storage = new FileStorage();
            // The key holds a slash and a question mark, neither usable as is in a file name, yet
            // it reads back under the same key.
            await storage.Put("user/avatar?.png", new byte[] { 1, 2, 3 });

            Assert.Equal(new byte[] { 1, 2, 3 }, await storage.Get<byte[]>("user/avatar?.png"));
            Assert.StartsWith(personal, storage.GetFullPath("user/avatar?.png"));
        }

        [Fact]
        public async Task DeleteRemovesTheKeyAndGetAllKeysListsThePutOnes()
        {
            var storage = new FileStorage();
            await storage.Put("a/b+c", new byte[] { 1 });
            await storage.Put("d", new byte[] { 2 });
            await storage.Delete("d");

            Assert.Null(await storage.Get<byte[]>("d"));
            // GetAllKeys gives the keys as they were put, not as they are named on disk, and
            // leaves out the deleted one.
            Assert.Equal(new List<string> { "a/b+c" }, await storage.GetAllKeys());

            storage.IsKeyObfuscationEnabled = false;
            await storage.Put("plain", new byte[] { 3 });
            Assert.Contains("plain", await storage.GetAllKeys());
            Assert.True(File.Exists(Path.Combine(personal, "_", "plain")));
        }

        [Fact]
        public async Task NamespacesAreKeptApartAndPurgeEmptiesOne()
        {
            var storage = new FileStorage();
            storage.SetNamespace("one");
            await storage.Put("key", new byte[] { 1 });
            storage.SetNamespace("two");
            await storage.Put("key", new byte[] { 2 });
            // Purge acts on the current namespace, two, only.
            await storage.Purge();

            Assert.Empty(await storage.GetAllKeys());
            storage.SetNamespace("one");
            Assert.Equal(new byte[] { 1 }, await storage.Get<byte[]>("key"));
        }

        [Fact]
        public async Task SharedTempStoresUnderTheDownloadFolder()
        {
            string external = TestDevice.NewFolder();
            // The shared temp folder is found through EXTERNAL_STORAGE, here a fresh folder too.
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", external);
            var storage = new FileStorage { StoreInSharedTemp = true };
            await storage.Put("shared", new byte[] { 7 });

            Assert.StartsWith(Path.Combine(external, "Download"), storage.GetFullPath("shared"));
            Assert.True(File.Exists(storage.GetFullPath("shared")));
        }

        [Fact]
        public async Task OnlyByteArraysAreStored()
        {
            var storage = new FileStorage();

            // Only byte arrays are accepted; other types fail on write and on read alike.
            await Assert.ThrowsAsync<ArgumentException>(() => storage.Put("text", "hello"));
            await Assert.ThrowsAsync<ArgumentException>(() => storage.Get<string>("text"));
        }

        [Fact]
        public async Task PolicyChainIsKeptInStepAndItsMetadataStored()
        {
            var chain = new KeyListPolicyChain();
            var storage = new FileStorage(chain);
            await storage.Put("kept", new byte[] { 1 });
            await storage.Put("gone", new byte[] { 2 });
            // Put registers a key with the chain and Delete deregisters it, so only kept stays.
            await storage.Delete("gone");
            // Rejecting comes after the put, so the file stays on disk.
            chain.Reject("kept");

            Assert.Equal(new[] { "kept" }, chain.Keys);
            // An item the chain no longer takes as valid reads as null, yet it still appears among
            // the keys below.
            Assert.Null(await storage.Get<byte[]>("kept"));
            // The file holds the chain's serialized keys as of its last change, one per line.
            Assert.Equal("kept", File.ReadAllText(Path.Combine(personal, "_", "_policy_meta")));
            Assert.Equal(new List<string> { "kept" }, await storage.GetAllKeys());

            var reloaded = new KeyListPolicyChain();
            // Only the constructor's side effect is wanted: it loads the stored metadata into the
            // fresh chain.
            new FileStorage(reloaded);
            Assert.Equal(new[] { "kept" }, reloaded.Keys);
        }

        /// <summary>
        /// A chain as a caller hands one in: it keeps the registered keys as its metadata and
        /// tells the storage whenever they change.
        /// </summary>
        private class KeyListPolicyChain : IStoragePolicyChain
        {
            /// <summary>
            /// Keys marked by Reject, which IsItemValid then reports as invalid.
            /// </summary>
            private readonly HashSet<string> rejected = new HashSet<string>();

            /// <summary>
            /// A list, so registering one key twice keeps it twice, and one deregistration removes
            /// only the first.
            /// </summary>
            public List<string> Keys { get; } = new List<string>();

            public event PolicyChainMetaChangedEventHandler PolicyMetaChanged;

            public void Reject(string key)
            {
                rejected.Add(key);
            }

            public void RegisterItem(string key, object data)
            {
                Keys.Add(key);
                // Raised on every change, which lets the storage save the output of SerializeMeta.
                PolicyMetaChanged?.Invoke(this);
            }

            public void DeregisterItem(string key)
            {
                Keys.Remove(key);
                PolicyMetaChanged?.Invoke(this);
            }

            public bool IsItemValid(string key)
            {
                return !rejected.Contains(key);
            }

            public string SerializeMeta()
            {
                // Keys joined by newlines; a key that itself holds a newline reads back as two
                // keys.
                return string.Join("\n", Keys);
            }

            public void DeserializeMeta(string meta)
            {
                Keys.Clear();
                // An empty string gives one empty key, since Split returns a single element.
                Keys.AddRange(meta.Split('\n'));
            }

            public void Purge()
            {
                // Unlike registering and deregistering, clearing raises no PolicyMetaChanged.
                Keys.Clear();
            }
        }
    }
}
