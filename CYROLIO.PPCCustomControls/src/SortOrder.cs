/*
 * Enumerates three sort orders; None takes the highest value, two.
 */
namespace CYROLIO.PPCCustomControls
{
    public enum SortOrder
    {
        Ascending = 0,
        Descending = 1,
        None = 2,
    }
}
