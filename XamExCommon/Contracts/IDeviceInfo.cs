using System;

namespace XamExCommon.Contracts
{
    public interface IDeviceInfo
    {
        string GetBuildNumber();
        string GetDeviceId();
        string GetManufacturer();
        string GetModel();
        string GetOSName();
        string GetOSVersion();
        string GetSystemLanguage();
        double GetDeviceWidth();
        double GetDeviceHeight();
        string GetAppCenterKey();
        bool DoesDrawableResourceExist(string name);
        void CheckAndRequestMapPermissions(Action<bool> requestResponse);
        void ResolvePermissionAction(int requestId, bool granted);
    }
}
