/*
 * Maps a game element type to name, description and graphic strings; names and graphics can also
 * be narrowed by element id.
 */
namespace DataStorage
{
    public interface IGameElementDictionary
    {
        string GetName(Sisters.GameElementType type);
        string GetName(Sisters.GameElementType type, int element_m_id);

        string GetDescription(Sisters.GameElementType type);

        string GetGraphic(Sisters.GameElementType type);
        string GetGraphic(Sisters.GameElementType type, int element_m_id);
    }
}
