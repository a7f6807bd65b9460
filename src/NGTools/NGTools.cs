// The namespace of the game's NGUI tool helpers; the files name it, and use none of its types.
namespace NGTools
{
}
