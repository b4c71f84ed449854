/*
 * Row item kinds for screen lists: none or separator.
 */
namespace QuaroRio.Application.Screens
{
    public enum RowItemType
    {
        NONE, SEPARATOR,
    }
}
