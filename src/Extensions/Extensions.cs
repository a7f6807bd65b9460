// The namespace of the game's extension methods; the files name it, and use none of its types.
namespace Extensions
{
}
