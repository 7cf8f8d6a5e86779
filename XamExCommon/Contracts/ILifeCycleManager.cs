using System;

namespace XamExCommon.Contracts
{
    public interface ILifeCycleManager
    {
        void CloseSelf();
        void HandleException(Exception e);
    }
}
