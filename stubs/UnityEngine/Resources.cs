// Stand-in for UnityEngine.Resources: reads <app base dir>/Resources/<path>.<ext>.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly HashSet<string> s_imageExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp" };

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(Root, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string fileName = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) == fileName && Path.GetExtension(file) != ".meta")
                {
                    return file;
                }
            }
            return null;
        }

        private static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file);
            string name = Path.GetFileNameWithoutExtension(file);
            byte[] data = File.ReadAllBytes(file);
            Object asset;
            if (s_imageExtensions.Contains(ext))
            {
                Texture2D tex = Texture2D.FromImageBytes(data, name);
                if (type == typeof(Sprite))
                {
                    // Any image loads as a Sprite here, with a centred pivot and 100 pixels per
                    // unit; Unity needs the texture imported as a sprite.
                    asset = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100f);
                }
                else
                {
                    asset = tex;
                }
            }
            else
            {
                asset = new TextAsset(data);
            }
            asset.name = name;
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// Each load reads the file again and makes a new object; Unity hands back the same asset
        /// while it stays loaded.
        /// </summary>
        private static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string file = FindFile(path);
            return file == null ? null : LoadFile(file, systemTypeInstance);
        }
    }
}
