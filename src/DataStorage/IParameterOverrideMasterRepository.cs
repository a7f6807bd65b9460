/*
 * Looks up a parameter override by a string key and a long time value.
 */
namespace DataStorage
{
    public interface IParameterOverrideMasterRepository
    {
        Sisters.AoeParameterOverride GetAoeParameterOverride(string key, long time);
    }
}
