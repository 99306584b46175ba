/*
 * Shares asynchronously loaded character illustration sprites by resource path, using reference
 * counting. The first request for a path starts a load, later requests add a reference to the same
 * handler, and Unload destroys and forgets the handler once no references remain. Update must run
 * every frame so finished loads get applied.
 */
using System.Collections.Generic;
using Galvitia;

namespace Star
{
	/// <summary>
	/// スプライトの読み込み. 同じパスは参照カウントで共有し、読み込み終わったものを毎フレーム反映する.
	/// </summary>
	public class SpriteManager
	{
		private const string CHARA_ILLUST_CHARA_PATH = "texture/charaillust/chara/charaillust_chara_{0}.muast";
		private const int CHARA_ILLUST_WIDTH = 1024;
		private const int CHARA_ILLUST_HEIGHT = 1024;

		private Dictionary<string, SpriteHandler> m_Hndls = new Dictionary<string, SpriteHandler>();

		public SpriteHandler LoadAsyncCharaIllustChara(int charaID)
		{
			// For example, charaID 12 gives
			// "texture/charaillust/chara/charaillust_chara_12.muast", with no zero padding.
			string path = string.Format(CHARA_ILLUST_CHARA_PATH, charaID);
			SpriteHandler hndl;
			if (m_Hndls.TryGetValue(path, out hndl))
			{
				hndl.AddRef();
				return hndl;
			}
			hndl = new SpriteHandler(GalvitiaResourceManager.LoadAsync(path), path);
			hndl.DummyWidth = CHARA_ILLUST_WIDTH;
			hndl.DummyHeight = CHARA_ILLUST_HEIGHT;
			// The path is the key, so Unload must remove the handler under the same path.
			m_Hndls.Add(path, hndl);
			return hndl;
		}

		public void Unload(SpriteHandler hndl)
		{
			// Returns early while other users still hold a reference, that is, while RemoveRef
			// returns more than 0.
			if (hndl == null || hndl.RemoveRef() > 0)
			{
				return;
			}
			hndl.DestroyObj();
			m_Hndls.Remove(hndl.Path);
		}

		public void Update()
		{
			foreach (SpriteHandler hndl in m_Hndls.Values)
			{
				hndl.ApplyObj();
			}
		}
	}
}
