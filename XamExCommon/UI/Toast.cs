namespace XamExCommon.UI
{
    public static class Toast
    {
        public enum Length
        {
            Short,
            Long
        }
    }
}
