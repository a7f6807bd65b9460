// The namespace of the model locator helpers; the files name it, and use none of its types.
namespace ModelLocatorWrapper
{
}
