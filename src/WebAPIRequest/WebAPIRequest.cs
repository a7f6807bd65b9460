// The namespace of the game's web API requests; the files name it, and use none of its types.
namespace WebAPIRequest
{
}
