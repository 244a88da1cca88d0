/*
 * Loads assets from Unity Resources folders. UI and object prefabs are found under the _UI and _GO
 * prefixes and instantiated under a parent through NGUITools.AddChild. Audio clips and textures go
 * through one static cache keyed by path alone.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belvovo
{
    public class ResourceLoader 
    {
		// loaded resource controll.
		private static Dictionary<string, Object> dictCaches = new Dictionary<string, Object>();

		public static Transform LoadUI(GameObject parent, string path, bool addUIPath = true)
		{
			// Any path already starting with _UI, such as "_UI/Menu", is left as is, while "Menu"
			// becomes "_UI/Menu".
			if(addUIPath && !path.StartsWith("_UI"))
				path = "_UI/" + path;

			var pureObj = Resources.Load(path, typeof(GameObject)) as GameObject;
			var obj = NGUITools.AddChild(parent, pureObj);		
			return obj.transform;
		}

		public static AudioClip LoadAudio(string path, bool cache = true)
		{
			// A texture at the same path may hold the cache entry; it is then loaded and replaced.
			if(dictCaches.ContainsKey(path) && dictCaches[path] is AudioClip)
			{
				return dictCaches[path] as AudioClip;
			}
			else
			{
				var obj = Resources.Load(path, typeof(AudioClip)) as AudioClip;
				// The cache is read even when cache is false; the flag only controls storing. A
				// missing asset stores null, which fails the type test, so the next call loads
				// again.
				if(cache)	dictCaches[path] = obj;
				return obj;
			}
		}

		public static Texture2D LoadTexture(string path, bool cache = true)
		{
			if(dictCaches.ContainsKey(path) && dictCaches[path] is Texture2D)
			{
				return dictCaches[path] as Texture2D;
			}
			else
			{
				var obj = Resources.Load(path, typeof(Texture2D)) as Texture2D;
				if(cache)	dictCaches[path] = obj;
				return obj;
			}
		}

		public static GameObject LoadObject(string path, bool addObjPath = true)
		{
			if(addObjPath && !path.StartsWith("_GO"))
				path = "_GO/" + path;

			return (GameObject)(Resources.Load(path, typeof(GameObject)));
		}

		public static GameObject LoadObject(GameObject parent, string path, bool addObjPath = true)
		{
			if(addObjPath && !path.StartsWith("_GO"))
				path = "_GO/" + path;

			// The path is already prefixed here, so the inner call does not add _GO a second time.
			var source = LoadObject(path);
			var obj = NGUITools.AddChild(parent, source);

			return obj;
		}

		/// <summary>
		/// Loads the text file.
		/// </summary>
		/// <returns>The text file.</returns>
		/// <param name="path">Path.</param>
		public static TextAsset LoadTextFile(string path)
		{
			return (TextAsset)Resources.Load(path, typeof(TextAsset));
		}

		public static void Unload(Object obj)
		{
			Resources.UnloadAsset(obj);
		}
	}
}
