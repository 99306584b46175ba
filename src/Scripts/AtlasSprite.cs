/*
 * Loads every sprite under a Resources path into a name-keyed dictionary and returns sprites by
 * name. Keys are sprite names without any extension. GetSprite returns null before LoadAtlas,
 * after Dispose, or for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;


namespace Star
{
    public class AtlasSprite
    {
        Dictionary<string, Sprite> m_SpriteDict;

        public AtlasSprite()
        {

        }

        public void LoadAtlas(string path)
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>(path);

            // Each load replaces the previous dictionary rather than merging into it.
            m_SpriteDict = new Dictionary<string, Sprite>();

            foreach (var sprite in sprites)
            {
                // Add throws if two sprites share a name once the extension is stripped.
                m_SpriteDict.Add(Path.GetFileNameWithoutExtension(sprite.name), sprite);
            }
        }

        /// <summary>
        /// Needs a prior LoadAtlas, since the dictionary is null before it and after a first
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Keys are copied first because assigning through the indexer while enumerating the
            // live key collection can invalidate the enumerator.
            foreach(var key in new List<string>(m_SpriteDict.Keys))
            {
                m_SpriteDict[key] = null;
            }

            m_SpriteDict.Clear();
            m_SpriteDict = null;
        }

        /// <summary>
        /// Spriteオブジェクトを取得
        /// </summary>
        /// <returns>取得したSpriteを返却</returns>
        /// <param name="imgName">img名.</param>
        public Sprite GetSprite(string imgName)
        {
            if (m_SpriteDict == null)
            {
                return null;
            }

            if (!m_SpriteDict.ContainsKey(imgName))
            {
                return null;
            }

            return m_SpriteDict[imgName];
        }
    }
}
