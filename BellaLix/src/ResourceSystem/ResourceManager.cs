/*
 * Caches resources by id. Load returns a cached resource at once; otherwise it loads the asset,
 * builds a new T, reads the asset into it, and waits for its dependencies before caching and
 * resolving. LoadDependenciesForResources loads dependencies for resources built from embedded
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssetSystem;
using RSG;

namespace ResourceSystem
{
    /// <summary>
    /// Loads resources by id from their assets, with their dependencies, and keeps them by id.
    /// </summary>
    public class ResourceManager : Singleton<ResourceManager>
    {
        protected Dictionary<string, SerializableResource> _resources = new Dictionary<string, SerializableResource>();

        public IPromise<T> Load<T>(string id) where T : SerializableResource, new()
        {
            SerializableResource cached;
            // The cached entry is cast to T, so loading one id as two different types throws an
            // invalid cast.
            if (_resources.TryGetValue(id, out cached))
            {
                return Promise<T>.Resolved((T)cached);
            }

            return new Promise<T>((resolve, reject) =>
            {
                var asset = AssetManager.instance.Load(id);
                if (asset == null)
                {
                    reject(new Exception("No asset found for resource " + typeof(T).Name + " \"" + id + "\""));
                    return;
                }

                var resource = new T();
                resource.id = id;
                resource.LoadFromAsset(asset);
                resource.LoadDependencies()
                    .Then(() =>
                    {
                        // Caching happens only after the dependencies resolve, so a failed load is
                        // never cached. Two loads of one id started before either finishes each
                        // build their own instance.
                        _resources[id] = resource;
                        resolve(resource);
                    })
                    .Catch(reject);
            });
        }

        public IPromise LoadDependenciesForResources(params SerializableResource[] resources)
        {
            return Promise.All(resources.Select(resource => resource.LoadDependencies()));
        }
    }
}
