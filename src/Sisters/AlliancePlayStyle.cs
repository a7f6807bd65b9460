/*
 * Alliance play styles, numbered 1 to 3 from active to casual.
 */
namespace Sisters
{
    public enum AlliancePlayStyle
    {
        active = 1,
        semi_active = 2,
        casual = 3
    }
}
