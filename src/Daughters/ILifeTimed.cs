/*
 * Gives an object a LifeTimeEnum that can be read and set.
 */
namespace Daughters
{
    public interface ILifeTimed
    {
        LifeTimeEnum LifeTime { get; set; }
    }
}
