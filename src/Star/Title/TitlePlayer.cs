/*
 * Plays a title animation on request and tracks when it ends. Play switches to the playing mode,
 * activates the object and starts the animation. Update polls the animation each frame, and once
 * it stops it optionally hides the object and returns to idle. IsPlaying reports the mode, so it
 * stays true until the first Update after the animation has finished.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star
{
	namespace UI
	{
		/// <summary>
		/// タイトルのプレイヤー.
		/// </summary>
		public class TitlePlayer : MonoBehaviour
		{
			private enum eMode
			{
				None = -1,
				Playing,
			};

			[SerializeField]
			private Animation m_Anim;
			[SerializeField]
			private bool m_RenderOffOnPlayEnd;
			
			private GameObject m_GameObject;

			eMode m_Mode = eMode.None;

			void Update()
			{
				switch(m_Mode)
				{
					case eMode.None:{}break;

					case eMode.Playing:
				{
						if(m_Anim.isPlaying == false)
						{
							// Hiding happens before the mode resets; Update stops on the inactive
							// object, but the mode is already None by then.
							if(m_RenderOffOnPlayEnd == true)
							{
								SetEnableRender(false);
							}
							m_Mode = eMode.None;
						}
					}break;
				}
			}

			/// <summary>
			/// 再生中か.
			/// </summary>
			public bool IsPlaying()
			{
				return m_Mode == eMode.Playing;
			}

			/// <summary>
			/// 再生開始.
			/// </summary>
			public void Play()
			{
				m_Mode = eMode.Playing;
				SetEnableRender(true);
				m_Anim.Play();
			}

			/// <summary>
			/// 表示OnOff切り替え.
			/// </summary>
			public void SetEnableRender(bool flg)
			{
				// Caches gameObject lazily so this works even when called before Play.
				if(m_GameObject == null)
				{
					m_GameObject = this.gameObject;
				}
				m_GameObject.SetActive(flg);
			}
		}
	}
}
