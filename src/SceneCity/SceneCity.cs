// The namespace of the town scene's parts; the files name it, and use none of its types.
namespace SceneCity
{
}
