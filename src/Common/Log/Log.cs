// The namespace of the game's logging helpers; the files name it, and use none of its types.
namespace Common.Log
{
}
