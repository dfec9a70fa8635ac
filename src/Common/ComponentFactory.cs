/*
 * Builds components from a string key through ClassFactory. Create turns a null result from
 * CreateInternal into an InvalidEnumArgumentException that carries the key, while CreateInternal
 * passes the factory's result through unchecked.
 */
using System.ComponentModel;

namespace Common
{
    public static class ComponentFactory
    {
        #region Function
        public static BaseComponent<string, BaseObject> Create(string key)
        {
            var component = CreateInternal(key);

            if (null != component)
            {
                return component;
            }

            throw new InvalidEnumArgumentException(key);
        }

        public static BaseComponent<string, BaseObject> CreateInternal(string key)
        {
            return ClassFactory.Create<BaseComponent<string, BaseObject>>(key);
        }

        #endregion
    }
}
