// The namespace of the game's game logic helpers; the files name it, and use none of its types.
namespace Logic
{
}
