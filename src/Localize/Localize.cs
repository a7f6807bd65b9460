// The namespace of the game's localisation helpers; the files name it, and use none of its types.
namespace Localize
{
}
