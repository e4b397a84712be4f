/*
 * Holds the title, message and button texts of a dialog, free of platform types.
 */
namespace DORVIREN.MINDASuite.Core
{
    public class DialogContent
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string PositiveButtonText { get; set; }
        public string NegativeButtonText { get; set; }
    }
}
