using UnityEngine;

namespace Common
{
    /// <summary>
    /// Creates objects from their data and clones pooled originals.
    /// </summary>
    public interface ObjectFactory<T>
    {
        T Create(DataClass.ObjectData data, Transform parent);
        T Clone(T origin);
    }
}
