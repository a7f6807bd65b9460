/// <summary>
/// Daughters.ResourceManager under the name that the files without the Daughters namespace use.
/// </summary>
public class ResourceManager : Daughters.ResourceManager
{
    private ResourceManager()
    {
    }
}
