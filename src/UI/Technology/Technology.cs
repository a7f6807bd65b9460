// The namespace of the game's technology tree UI; the files name it, and use none of its types.
namespace UI.Technology
{
}
