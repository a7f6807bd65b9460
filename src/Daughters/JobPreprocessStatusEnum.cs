/*
 * Three job preprocessing states, with Clear as the zero default.
 */
namespace Daughters
{
    public enum JobPreprocessStatusEnum
    {
        Clear = 0,
        Merged = 1,
        Wait = 2,
    }
}
