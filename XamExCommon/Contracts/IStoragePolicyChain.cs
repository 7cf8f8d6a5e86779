namespace XamExCommon.Contracts
{
    public delegate void PolicyChainMetaChangedEventHandler(IStoragePolicyChain sender);

    /// <summary>
    /// Decides whether a stored key is still valid. The storage's caller hands it in; the storage
    /// registers and deregisters its keys and keeps the chain's metadata beside them.
    /// </summary>
    public interface IStoragePolicyChain
    {
        event PolicyChainMetaChangedEventHandler PolicyMetaChanged;
        void RegisterItem(string key, object data);
        void DeregisterItem(string key);
        bool IsItemValid(string key);
        string SerializeMeta();
        void DeserializeMeta(string meta);
        void Purge();
    }
}
