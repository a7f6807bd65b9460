/*
 * Kinds of alliance board entry, which AllianceBbsWithPersonInfo stores as ints 1 to 5.
 */
namespace Sisters
{
    public enum AllianceActivity
    {
        message = 1,
        assist_request = 2,
        assist_reply = 3,
        revenge_occurrence = 4,
        revenge_success = 5
    }
}
