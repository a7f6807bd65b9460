// The namespace of the game's common UI parts; the files name it, and use none of its types.
namespace UI.Common
{
}
