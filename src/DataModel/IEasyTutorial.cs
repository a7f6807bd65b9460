/*
 * Read-only page of a simple tutorial: page number, asset bundle, graphic and text.
 */
namespace DataModel
{
    public interface IEasyTutorial
    {
        int PageNo { get; }

        string AssetBundle { get; }

        string Graphic { get; }

        string Description { get; }
    }
}
