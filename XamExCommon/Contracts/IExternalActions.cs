namespace XamExCommon.Contracts
{
    public interface IExternalActions
    {
        void CallNumber(string number);
        void OpenBrowserWithUrl(string url);
        void OpenEmailClientWithEmail(string email, string subject, string body);
    }
}
