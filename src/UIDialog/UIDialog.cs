// The namespace of the game's dialogs; the files name it, and use none of its types.
namespace UIDialog
{
}
