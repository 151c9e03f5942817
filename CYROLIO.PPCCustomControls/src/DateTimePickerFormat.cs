/*
 * Enumerates two picker formats, Long and Short, numbered zero and one.
 */
namespace CYROLIO.PPCCustomControls
{
    public enum DateTimePickerFormat
    {
        Long = 0,
        Short = 1,
    }
}
