// The namespace of the game's battle effects; the files name it, and use none of its types.
namespace Battle.Effect
{
}
