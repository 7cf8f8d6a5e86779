/*
 * Persists byte arrays as one file per key inside a namespace directory, under either the app's
 * personal folder or the public Downloads folder, with all file access serialized on a single
 * lock. An optional IStoragePolicyChain decides whether a stored key is still valid: Put registers
 * each key with it, Delete deregisters it, and Get returns default when it rejects a key. Its
 * metadata is saved to a _policy_meta file in the namespace directory whenever the chain signals a
 * change, and reloaded whenever the chain or the namespace changes. documentsPath and nameSpace
 * must be set before the policy is loaded, which is why the constructor sets StoreInSharedTemp
 * before PolicyChain.
 */
using Android.OS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using XamExCommon.Contracts;
using XamExCommon.Data;

namespace XamExCommon.Droid.Infrastructure
{
    public class FileStorage : IDeviceStorage
    {
        private string documentsPath;
        private string nameSpace;
        private bool storeInSharedTemp;
        /// <summary>
        /// When true, file names are the key passed through StringToPathSafeBase64String instead of
        /// the raw key, and GetAllKeys maps names back through Base64PathSafeStringToString.
        /// </summary>
        private bool obfuscateKeys = true;
        private IStoragePolicyChain policyChain;
        /// <summary>
        /// Guards every file and directory operation; Monitor locks are reentrant, so Purge can
        /// call SetNamespace while holding it.
        /// </summary>
        private object lockObject = new object();

        public FileStorage(IStoragePolicyChain policyChain = null)
        {
            StoreInSharedTemp = false;
            PolicyChain = policyChain;
        }

        public bool IsKeyObfuscationEnabled
        {
            get { return obfuscateKeys; }
            set { obfuscateKeys = value; }
        }

        public bool StoreInSharedTemp
        {
            get { return storeInSharedTemp; }
            set
            {
                storeInSharedTemp = value;
                if (storeInSharedTemp)
                {
                    // If this gets deprecated, use ExternalMediaDirs which is available as of Android 5.0. Keep in mind this second one may be on the
                    // same SD card and that can create some race condition, so there is still room for improvement.
                    documentsPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).Path;
                }
                else
                {
                    documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }

                // Switching location resets the namespace to the default "_" and creates that
                // directory under the new root, so any namespace set earlier must be set again.
                SetNamespace(null);
            }
        }

        public IStoragePolicyChain PolicyChain
        {
            get
            {
                return policyChain;
            }

            set
            {
                // Unsubscribing the old chain keeps it from writing metadata into this storage
                // after it has been replaced.
                if (policyChain != null)
                {
                    policyChain.PolicyMetaChanged -= new PolicyChainMetaChangedEventHandler(Policy_PolicyChanged);
                }

                policyChain = value;

                if (policyChain != null)
                {
                    policyChain.PolicyMetaChanged += new PolicyChainMetaChangedEventHandler(Policy_PolicyChanged);
                }

                // Loading right away brings the new chain up to date with metadata already on disk
                // for the current namespace.
                LoadPolicy();
            }
        }

        private void Policy_PolicyChanged(IStoragePolicyChain sender)
        {
            StorePolicy();
        }

        public async Task Delete(string key)
        {
            await Task.Run(() =>
            {
                lock (lockObject)
                {
                    string keyPath = System.IO.Path.Combine(documentsPath, SafeKey(key));
                    if (System.IO.File.Exists(keyPath))
                    {
                        System.IO.File.Delete(keyPath);
                    }
                    
                    if (policyChain != null)
                    {
                        policyChain.DeregisterItem(key);
                    }
                }
            });
        }

        public async Task<T> Get<T>(string key)
        {
            Type type = typeof(T);
            if (!type.IsArray || !typeof(byte).IsAssignableFrom(type.GetElementType()))
            {
                throw new ArgumentException("File storage supports only byte arrays.");
            }

            // The validity check runs before any file read, so an expired key yields null even if
            // its file still exists.
            if (policyChain != null && !policyChain.IsItemValid(key))
            {
                return default(T);
            }

            return await Task.Run(() =>
            {
                lock (lockObject)
                {
                    string keyPath = System.IO.Path.Combine(documentsPath, SafeKey(key));

                    if (System.IO.File.Exists(keyPath))
                    {
                        // T has been checked to be byte[], so the bytes read already have type T
                        // and ChangeType only has to return them as T.
                        return (T)Convert.ChangeType(System.IO.File.ReadAllBytes(keyPath), typeof(T));
                    }

                    return default(T);
                }
            });
        }

        public async Task Put<T>(string key, T data)
        {
            Type type = typeof(T);
            if (!type.IsArray || !typeof(byte).IsAssignableFrom(type.GetElementType()))
            {
                throw new ArgumentException("File storage supports only byte arrays.");
            }

            byte[] bytesCopy = data as byte[];
            if (bytesCopy == null)
            {
                // A null value is stored as an empty file, though the policy chain still receives
                // the original null.
                bytesCopy = new byte[] { };
            }

            await Task.Run(() =>
            {
                lock (lockObject)
                {
                    string keyPath = System.IO.Path.Combine(documentsPath, SafeKey(key));

                    System.IO.File.WriteAllBytes(keyPath, bytesCopy);
                }
            });

            // Registration happens only after the write finishes, so a failed write leaves the key
            // unregistered.
            if (policyChain != null)
            {
                policyChain.RegisterItem(key, data);
            }
        }

        public string GetFullPath(string key)
        {
            return System.IO.Path.Combine(documentsPath, SafeKey(key));
        }

        private string SafeKey(string key)
        {
            return System.IO.Path.Combine(nameSpace, obfuscateKeys ? key.StringToPathSafeBase64String() : key);
        }

        public void SetNamespace(string nameSpace)
        {
            // A null, empty or whitespace namespace maps to the directory "_". Changing the
            // namespace also reloads policy metadata from the new directory.
            this.nameSpace = string.IsNullOrWhiteSpace(nameSpace) ? "_" : nameSpace;

            lock (lockObject)
            {
                 string fullpath = System.IO.Path.Combine(documentsPath, this.nameSpace);
                 if (!System.IO.Directory.Exists(fullpath))
                 {
                     System.IO.Directory.CreateDirectory(fullpath);
                 }
            }

            LoadPolicy();
        }

        private void LoadPolicy()
        {
            if (policyChain != null)
            {
                string path = System.IO.Path.Combine(documentsPath, nameSpace, "_policy_meta");
                if (System.IO.File.Exists(path))
                {
                    System.Diagnostics.Stopwatch s = new System.Diagnostics.Stopwatch();
                    s.Start();

                    string meta = System.IO.File.ReadAllBytes(path).ConvertToString();
                    if (!string.IsNullOrWhiteSpace(meta))
                    {
                        policyChain.DeserializeMeta(meta);
                    }

                    s.Stop();
                }
            }
        }
        
        private void StorePolicy()
        {
            if (policyChain != null)
            {
                string meta = policyChain.SerializeMeta();
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(documentsPath, nameSpace, "_policy_meta"), meta.ConvertToByteArray());
            }
        }

        public async Task Purge()
        {
            string path = System.IO.Path.Combine(documentsPath, nameSpace);
            
            if (policyChain != null)
            {
                policyChain.Purge();
            }

            lock (lockObject)
            {
                if (System.IO.Directory.Exists(path))
                {
                    // Deleting the directory recursively removes every stored file and the policy
                    // metadata. SetNamespace then recreates it empty and reloads the policy, which
                    // finds no metadata file.
                    System.IO.Directory.Delete(path, true);

                    SetNamespace(nameSpace);
                }
            }

            await Task.CompletedTask;
        }

        public async Task<List<string>> GetAllKeys()
        {
            string path = System.IO.Path.Combine(documentsPath, nameSpace);
            string[] files = Array.FindAll(System.IO.Directory.GetFiles(path), file => System.IO.Path.GetFileName(file) != "_policy_meta");
            for (int i = 0; i < files.Length; i++)
            {
                string fileName = System.IO.Path.GetFileName(files[i]);
                // Each file name in the namespace directory but the policy metadata's becomes a
                // key, decoded back when key encoding is on.
                files[i] = obfuscateKeys ? fileName.Base64PathSafeStringToString() : fileName;
            }

            await Task.CompletedTask;

            return new List<string>(files);
        }
    }
}
