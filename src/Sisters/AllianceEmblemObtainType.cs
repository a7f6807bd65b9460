/*
 * Declares no named values, so its only values come from casts or the default zero.
 */
namespace Sisters
{
    public enum AllianceEmblemObtainType
    {

    }
}
