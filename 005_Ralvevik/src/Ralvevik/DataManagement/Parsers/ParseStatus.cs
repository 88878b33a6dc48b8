/*
 * Lists the outcomes of CSV parsing: success, or which kind of failure ended it.
 */
namespace Ralvevik.DataManagement.Parsers
{
    public enum ParseStatus
    {
        Ok,
        WrongFormat,
        Duplicate,
        InvalidOperation
    }
}
