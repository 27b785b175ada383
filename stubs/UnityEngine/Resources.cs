// Stand-in for Unity's Resources (UnityEngine): the assets the host registered by name. Art that is
// not here comes back as a blank placeholder of the asked type, named after it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The host's part: a prefab registered here is an asset, copied by Instantiate and never run.
		public static void Register(string name, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				go.isAsset = true;
			}
			assets[name] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			if (asset != null && type.IsInstanceOfType(asset))
			{
				return asset;
			}
			if (type == typeof(GameObject))
			{
				GameObject blank = new GameObject(path);
				Register(path, blank);
				return blank;
			}
			Object placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = path;
			return placeholder;
		}

		internal static void Clear()
		{
			assets.Clear();
		}
	}
}
