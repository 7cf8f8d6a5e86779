namespace XamExCommon.Contracts
{
    public interface ITextWidthCalculator
    {
        int Calculate(string text, int fontSize, Xamarin.Forms.FontAttributes attribute);
    }
}
