// The namespace of the game's shared view helpers; the files name it, and use none of its types.
namespace Common.View
{
}
