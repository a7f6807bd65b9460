/*
 * Resolves string keys to strings and lets callers test whether a key is present.
 */
using Sisters;
namespace DataStorage
{
    public interface IUIDicMapping
    {
        string Get(string key);

        bool Contains(string key);
    }
}
