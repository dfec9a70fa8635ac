using UnityEngine;

namespace Common
{
    /// <summary>
    /// Creates objects from their data and clones pooled originals (spelling as the callers use it).
    /// </summary>
    public interface ObjectFacory<T>
    {
        T Create(DataClass.ObjectData data, Transform parent);
        T Clone(T origin);
    }
}
