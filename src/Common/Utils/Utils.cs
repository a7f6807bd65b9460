// The namespace of the game's shared utilities; the files name it, and use none of its types.
namespace Common.Utils
{
}
