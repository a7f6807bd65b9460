/*
 * Graphic names for a technology grid: its background, its confirmation background and its class
 * icon.
 */
namespace DataModel
{
    public interface ITechnologyGridGraphics
    {
        string BackgroundGraphic { get; }

        string ConfirmBackgroundGraphic { get; }

        string ClassIconGraphic { get; }
    }
}
