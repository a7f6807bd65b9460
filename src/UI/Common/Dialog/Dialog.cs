// The namespace of the game's common dialogs; the files name it, and use none of its types.
namespace UI.Common.Dialog
{
}
