/*
 * Runs a per-frame step machine that shows a body object and can animate in a tips window and play
 * tips for a category. Open sets step In, and Update then moves to WaitTipsOpen while the window's
 * in-animation plays, then to Overray, where it idles. Close moves the machine to Out, which hides
 * the body and returns to None. Abort hides the body and stops the tips at once, without passing
 * through Out.
 */
using UnityEngine;

namespace Star.UI
{
	// 豆知識がある画面でOpen、Closeが動的に行われるUi用のテンプレート
	// OpenTipsWindow　とか機能
	public class HaveTipsUI : MonoBehaviour
	{
		public enum eStep
		{
			None = -1,
			In,
			WaitTipsOpen,
			Overray,
			Out,
		}

		[SerializeField]
		protected GameObject			m_Body			= null;
		[SerializeField]
		protected LoadingUITipsWindow	m_TipsWindow	= null;		// ローディング用Tipsウィンドウ
		[SerializeField]
		private AnimUIPlayer            m_TipsWindowAnim = null;
		[SerializeField]
		private CustomButton			m_TipsWindowButton = null;


		private eStep					m_Step = eStep.None;
		private eTipsCategory			m_TipsCategory = eTipsCategory.None;

		// Start is called before the first frame update
		protected virtual void Start()
		{
			m_Body.SetActive(false);
			if(m_TipsWindowButton != null)
			{
				m_TipsWindowButton.enabled = false;
			}
			m_TipsWindow.Setup();
		}

		public virtual void Abort()
		{
			m_Body.SetActive(false);
			CloseTips();
			m_Step = eStep.None;
		}

		// オープン開始
		protected virtual void Open(eTipsCategory tipsCategory)
		{
			m_TipsCategory = tipsCategory;
			m_Body.SetActive(true);
			m_Step = eStep.In;
		}

		// クローズ開始
		public virtual void Close()
		{
			m_Body.SetActive(true);
			CloseTips();
			SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.SetFadeRatio(fRatio: 0);
			m_Step = eStep.Out;
		}

		public virtual bool IsComplete()
		{
			// None, WaitTipsOpen and Overray all count as complete, so a caller waiting after Open
			// proceeds once the first UpdateIn has run.
			return (m_Step != eStep.In && m_Step != eStep.Out);
		}

		private void Update()
		{
			switch (m_Step)
			{
				case eStep.In:
					UpdateIn();
					break;
				case eStep.WaitTipsOpen:
					UpdateWaitTipsOpen();
					break;
				case eStep.Overray:
					UpdateOverray();
					break;
				case eStep.Out:
					UpdateOut();
					break;
			}
		}

		protected virtual void UpdateIn()
		{
			if (IsOpenTips())
			{
				PlayTipsAnimIn();
			}

			//　アニメーションがある場合は終了後に次に進む
			if (m_TipsWindowAnim.State == AnimUIPlayer.eState.PlayIn)
			{
				m_Step = eStep.WaitTipsOpen;
			}
			else
			{
				m_Step = eStep.Overray;
			}
		}

		protected virtual void UpdateWaitTipsOpen()
		{
			if (m_TipsWindowAnim.State == AnimUIPlayer.eState.PlayIn)
			{
				return;
			}

			PlayTips();
			m_Step = eStep.Overray;
		}

		protected virtual void UpdateOverray()
		{
		}

		protected virtual void UpdateOut()
		{
			m_Body.SetActive(false);
			// Out always finishes within one frame.
			m_Step = eStep.None;
		}


		/**	任意？
		 */
		protected virtual bool IsOpenTips()
		{
			return m_TipsCategory != eTipsCategory.None;
		}

		/**	Tipsボックスをイン
		 */
		protected virtual void PlayTipsAnimIn()
		{
			//　ウィンドウのアニメーション開始
			if (m_TipsCategory != eTipsCategory.None)
			{
				m_TipsWindowAnim.PlayIn();
			}
		}

		/**	Tips再生
		 */
		protected virtual void PlayTips()
		{
			m_TipsWindow.Play(m_TipsCategory);
			if (m_TipsWindowButton != null)
			{
				m_TipsWindowButton.enabled = true;
			}
		}

		/**	Tipsを止める
		 */
		protected virtual void CloseTips()
		{
			//　Play中であればアニメを抜けておく
			m_TipsWindow.Stop();
			if (m_TipsWindowAnim.State == AnimUIPlayer.eState.PlayIn)
			{
				m_TipsWindowAnim.Show();
			}
			//　オープン中、オープン完了を待たないでCloseしていまう場合があるので
			//　ここでは強制的に開いていなくてもオープン可能な風を装ってアニメ更新を促す
			m_TipsWindowAnim.PlayOut();
			if (m_TipsWindowButton != null)
			{
				m_TipsWindowButton.enabled = false;
			}
		}
	}
}
