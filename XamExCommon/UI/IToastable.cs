namespace XamExCommon.UI
{
    public interface IToastable
    {
        void Show(string message, Toast.Length length);
    }
}
