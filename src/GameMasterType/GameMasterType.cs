// The namespace of the game's master data types; the files name it, and use none of its types.
namespace GameMasterType
{
}
