/*
 * A load run by enumeration, reporting its identifier, completion and progress.
 */
using System.Collections;

namespace FenveFen
{
    public interface ILoadable : IEnumerable
    {
        string identifier { get; }
        bool isDone { get; }
        float progress { get; }
    }
}
