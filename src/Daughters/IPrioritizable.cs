/*
 * Gives an object a PriorityEnum that can be read and set.
 */
namespace Daughters
{
    public interface IPrioritizable
    {
        PriorityEnum Priority { get; set; }
    }
}
