// A namespace that DataModel/DeckPassiveSource.cs names in a using directive; nothing the build has lives in it.
namespace UnityDev.Utils
{
}
