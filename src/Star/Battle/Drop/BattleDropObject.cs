/*
 * Plays pooled drop animations during battle, currently only treasure boxes. Setup builds a
 * fixed-size pool per drop type from CACHE_NUMS. PlayTreasureBox takes the first pooled handler
 * that is not playing, configures and starts it, and adds it to the active list. Update ticks the
 * active handlers each frame and removes each one once it stops playing. If every pooled handler
 * is busy, the request is ignored. Setup must run before PlayTreasureBox, which indexes m_Caches
 * by type.
 */
using System;
using System.Collections.Generic;
using Galvitia;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// IsPlaying is what the manager uses both to find free pool slots and to decide when an active
	/// handler is finished.
	/// </summary>
	public abstract class BattleDropObjectHandler
	{
		//================================================================
		//更新
		public abstract void	Update();

		//再生
		public abstract bool	Play(Transform parent, int sortingOrder);

		//停止
		public abstract void	Stop();

		//再生中か
		public abstract bool	IsPlaying();
	}

	public sealed class BattleDropObjectManager
	{
		//================================================================
		private Transform								m_Root = null;
		private List<BattleDropObjectHandler>			m_ActiveHndls = new List<BattleDropObjectHandler>();

		public enum eDropObjType
		{
			None = -1,
			TreasureBox,
			Num,
		}
		/// <summary>
		/// One pool size per eDropObjType index below Num, so a new type needs another entry here;
		/// as written, three treasure boxes can play at once.
		/// </summary>
		private readonly static int[]						CACHE_NUMS = {
																		3,
																		};
		private Dictionary<eDropObjType, BattleDropObjectHandler[]>	m_Caches = new Dictionary<eDropObjType, BattleDropObjectHandler[]>();
    
		//================================================================
		//セットアップ
		public void Setup(Transform cacheRoot)
		{
			m_Root = cacheRoot;

			//データを作る
			m_Caches.Clear();
			// Starting at 0 skips None (-1).
			for (int i = 0; i < (int)eDropObjType.Num; ++i)
			{
				eDropObjType type = (eDropObjType)i;
				int cacheNum = CACHE_NUMS[i];
				BattleDropObjectHandler[] hndls = new BattleDropObjectHandler[cacheNum];

				for (int j = 0; j < cacheNum; ++j)
				{
					// A type with no case leaves its slots null; ScoopCache skips null slots.
					switch(type)
					{
						case eDropObjType.TreasureBox:
							hndls[j] = new BattleTreasureBoxHandler();
							break;
					}
				}

				// Add throws on a duplicate key; the Clear above makes repeated Setup calls
				// replace the pools instead.
				m_Caches.Add(type, hndls);
			}
		}

		//------------------------------------------------
		public void Destroy()
		{
			// Only active handlers are stopped; the pooled instances stay in m_Caches.
			for (int i = 0; i < m_ActiveHndls.Count; ++i)
			{
				if(m_ActiveHndls[i] == null) continue;
				m_ActiveHndls[i].Stop();
				m_ActiveHndls[i] = null;
			}
			m_ActiveHndls.Clear();
		}

		//------------------------------------------------
		public void Update()
		{
			// Walking backwards keeps RemoveAt from shifting an unvisited handler into the current
			// index.
			for (int i = m_ActiveHndls.Count - 1; 0 <= i; --i)
			{
				if(m_ActiveHndls[i] == null) continue;

				m_ActiveHndls[i].Update();

				//再生が終わったら
				if(!m_ActiveHndls[i].IsPlaying())
				{
					// The handler leaves only the active list; it stays in its pool and becomes
					// available to ScoopCache again.
					m_ActiveHndls.RemoveAt(i);
				}
			}
		}

		//================================================================
		//再生できるハンドルを探す
		private BattleDropObjectHandler ScoopCache(eDropObjType type)
		{
			// Throws KeyNotFoundException if Setup has not built this type's pool.
			BattleDropObjectHandler[] pool = m_Caches[type];

			for (int i = 0; i < pool.Length; ++i)
			{
				if(pool[i] != null && !pool[i].IsPlaying())
				{
					return pool[i];
				}
			}

			return null;
		}

		//====================================
		//再生
		public void PlayTreasureBox(BattleDropItem dropItem, Vector3 startPos, Vector3 targetPos, Transform parent, int sortingOrder, System.Action<BattleDropItem> OnCompleteFunc)
		{
			BattleDropObjectHandler hndl = ScoopCache(eDropObjType.TreasureBox);
			if (hndl != null)
			{
				BattleTreasureBoxHandler handler = hndl as BattleTreasureBoxHandler;
				if (handler != null)
				{
					handler.SetParameters(dropItem, startPos, targetPos, OnCompleteFunc);
					// Play's bool result is ignored; the handler is added either way, and the next
					// Update removes it if it is not playing.
					handler.Play(parent, sortingOrder);
					m_ActiveHndls.Add(handler);
				}
			}
		}

		//再生中の宝箱があるかどうか
		public bool IsPlayingTreasureBox()
		{
			// IsPlaying is checked directly, so a box that has finished but that Update has not
			// yet removed does not count.
			for (int i = 0; i < m_ActiveHndls.Count; ++i)
			{
				BattleTreasureBoxHandler handler = m_ActiveHndls[i] as BattleTreasureBoxHandler;
				if(handler != null)
				{
					if(handler.IsPlaying())
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
