// The namespace of the game's asset helpers; the files name it, and use none of its types.
namespace Global.Asset
{
}
