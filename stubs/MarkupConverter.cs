// Stand-in for MarkupConverter, outside code that no registry serves: the served RtfPipe package does the conversion.
namespace MarkupConverter
{
    public interface IMarkupConverter
    {
        string ConvertRtfToHtml(string rtfText);
    }

    public class MarkupConverter : IMarkupConverter
    {
        public string ConvertRtfToHtml(string rtfText)
        {
            return RtfPipe.Rtf.ToHtml(rtfText);
        }
    }
}
