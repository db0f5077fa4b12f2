// Stands in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.Content). The game's art is
// not in the repository, so Load gives a blank placeholder of the asked type named after the
// asset, the same object for the same name until Unload.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager : IDisposable
    {
        private Dictionary<string, object> Loaded = new Dictionary<string, object>();
        private bool Disposed = false;

        public ContentManager(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; private set; }

        public string RootDirectory { get; set; }

        public T Load<T>(string assetName)
        {
            if (Disposed)
                throw new ObjectDisposedException("ContentManager");
            if (!Loaded.ContainsKey(assetName))
            {
                object Asset = Activator.CreateInstance(typeof(T), true);
                if (Asset is GraphicsResource)
                    ((GraphicsResource)Asset).Name = assetName;
                Loaded[assetName] = Asset;
            }
            return (T)Loaded[assetName];
        }

        /// <summary>
        /// Disposes every asset loaded so far.
        /// </summary>
        public void Unload()
        {
            foreach (object Asset in Loaded.Values)
            {
                if (Asset is IDisposable)
                    ((IDisposable)Asset).Dispose();
            }
            Loaded.Clear();
        }

        public void Dispose()
        {
            Unload();
            Disposed = true;
        }
    }
}
