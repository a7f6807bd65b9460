// The namespace of the data model's extension methods; the files name it, and use none of its types.
namespace DataModel.Extensions
{
}
