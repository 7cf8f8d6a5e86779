using System.Collections.Generic;
using System.Threading.Tasks;

namespace XamExCommon.Contracts
{
    public interface IDeviceStorage
    {
        bool IsKeyObfuscationEnabled { get; set; }
        bool StoreInSharedTemp { get; set; }
        IStoragePolicyChain PolicyChain { get; set; }
        Task Delete(string key);
        Task<T> Get<T>(string key);
        Task Put<T>(string key, T data);
        string GetFullPath(string key);
        void SetNamespace(string nameSpace);
        Task Purge();
        Task<List<string>> GetAllKeys();
    }
}
