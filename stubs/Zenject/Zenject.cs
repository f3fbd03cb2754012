// Stand-in for the injection library Zenject: a container that binds instances, shared classes and
// prefab factories, and calls the [Inject] methods of an object with arguments resolved by type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Method)]
    public class InjectAttribute : Attribute { }

    public class Factory<T>
    {
        internal Func<T> create;
        public T Create() => create();
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; set; }
        public abstract void InstallBindings();
    }

    public class DiContainer
    {
        readonly Dictionary<Type, Func<object>> providers = new Dictionary<Type, Func<object>>();

        /// <summary>
        /// A second binding for the same type replaces the first in this stub, while Zenject keeps
        /// both, and a single Resolve of that type then fails.
        /// </summary>
        public void BindInstance<T>(T instance) => providers[typeof(T)] = () => instance;

        public ScopeBinder Bind<T>() => new ScopeBinder(this, typeof(T));

        public FactoryBinder<TValue, TFactory> BindFactory<TValue, TFactory>()
            where TValue : class where TFactory : Factory<TValue>, new() => new FactoryBinder<TValue, TFactory>(this);

        public T Resolve<T>() => (T)Resolve(typeof(T));

        object Resolve(Type type) =>
            providers.TryGetValue(type, out var provide) ? provide() : throw new InvalidOperationException("Nothing is bound for " + type.Name);

        public void Inject(object target)
        {
            // Only methods marked [Inject] are called here, while Zenject also fills fields and
            // properties marked [Inject].
            foreach (var method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (method.IsDefined(typeof(InjectAttribute)))
                    method.Invoke(target, method.GetParameters().Select(parameter => Resolve(parameter.ParameterType)).ToArray());
        }

        /// <summary>Injects every MonoBehaviour of the object and of its children.</summary>
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) Inject(behaviour);
            foreach (var child in gameObject.transform.children.ToList()) InjectGameObject(child.gameObject);
        }

        public class ScopeBinder
        {
            readonly DiContainer container;
            readonly Type type;

            internal ScopeBinder(DiContainer container, Type type)
            {
                this.container = container;
                this.type = type;
            }

            /// <summary>One shared instance, created and injected when first asked for.</summary>
            public ScopeBinder AsSingle()
            {
                object single = null;
                container.providers[type] = () =>
                {
                    if (single != null) return single;
                    // This stub creates the instance with its parameterless constructor, while
                    // Zenject passes constructor arguments resolved from the container.
                    single = Activator.CreateInstance(type);
                    container.Inject(single);
                    return single;
                };
                return this;
            }

            /// <summary>Creates the instance at once instead of when first asked for.</summary>
            public void NonLazy() => container.Resolve(type);
        }

        public class FactoryBinder<TValue, TFactory> where TValue : class where TFactory : Factory<TValue>, new()
        {
            readonly DiContainer container;

            internal FactoryBinder(DiContainer container)
            {
                this.container = container;
            }

            /// <summary>Each Create makes a new copy of the prefab, injected, and gives its TValue.</summary>
            public void FromComponentInNewPrefab(GameObject prefab)
            {
                container.BindInstance(new TFactory
                {
                    create = () =>
                    {
                        var copy = UnityEngine.Object.Instantiate(prefab, null);
                        container.InjectGameObject(copy);
                        return copy.GetComponentInChildren<TValue>();
                    }
                });
            }
        }
    }
}
