/*
 * Base for window-factory registries: subclasses fill _bindings in their constructors. GetFactory
 * looks up by exact type and throws KeyNotFoundException for an unregistered data type.
 */
using System;
using System.Collections.Generic;

namespace Apocalypse.Services.UI
{
    public abstract class UIWindowFactories : IUIWindowFactories
    {
        protected readonly Dictionary<Type, Zenject.IFactory<UIWindowView>> _bindings = new Dictionary<Type, Zenject.IFactory<UIWindowView>>();

        protected UIWindowFactories() 
        { }

        public Zenject.IFactory<UIWindowView> GetFactory(Type windowDataType)
        {
            return _bindings[windowDataType];
        }
    }
}
