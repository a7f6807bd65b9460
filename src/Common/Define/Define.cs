// The namespace of the game's shared definitions; the files name it, and use none of its types.
namespace Common.Define
{
}
