// Stands in for the sheet-import runtime's table interface, which every generated table implements.
namespace Google2u
{
    public interface IGoogle2uDB
    {
        IGoogle2uRow GetGenRow(string in_RowString);
    }
}
