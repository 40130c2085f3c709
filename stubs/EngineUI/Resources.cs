// Stands in for the engine's Resources: the files under <app folder>/Resources/<path>, one asset a file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // One asset per file, as the engine hands out the same asset on every load.
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The assets of type T in the folder, by file name (ordinal); *.mat a Material, *.png a Sprite, *.txt a TextAsset.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> assets = new List<T>();
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder))
            {
                return assets.ToArray();
            }
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                T asset = Load(file) as T;
                if (asset != null)
                {
                    assets.Add(asset);
                }
            }
            return assets.ToArray();
        }

        private static Object Load(string file)
        {
            Object asset;
            if (loaded.TryGetValue(file, out asset))
            {
                return asset;
            }
            switch (Path.GetExtension(file))
            {
                case ".mat":
                    asset = new Material();
                    break;
                case ".png":
                    asset = new Sprite();
                    break;
                case ".txt":
                    asset = new TextAsset(File.ReadAllText(file));
                    break;
                default:
                    return null;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            loaded[file] = asset;
            return asset;
        }
    }
}
