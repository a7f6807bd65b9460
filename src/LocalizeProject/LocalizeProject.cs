// The namespace of the game's project localisation helpers; the files name it, and use none of its types.
namespace LocalizeProject
{
}
