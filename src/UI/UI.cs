// The namespace of the game's UI parts; the files name it, and use none of its types.
namespace UI
{
}
