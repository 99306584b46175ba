/*
 * Loading screen built on the tips base class. OpenQuickIfNotDisplay opens it with no tips
 * category only when its body is hidden, and IsOverlay requires both an active body and
 * IsComplete.
 */
namespace Star
{
	// 豆知識のカテゴリ.
	public enum eTipsCategory
	{
		None = 0,
	}
}

namespace Star.UI
{
	/// <summary>
	/// ローディング画面.
	/// </summary>
	public class LoadingUI : HaveTipsUI
	{
		public enum eDisplayMode
		{
			Default,
		}

		public void Open(eDisplayMode displayMode, eTipsCategory tipsCategory)
		{
			base.Open(tipsCategory);
		}

		// 表示していなければ開く (豆知識なし).
		public void OpenQuickIfNotDisplay()
		{
			if (!m_Body.activeSelf)
			{
				Open(eDisplayMode.Default, eTipsCategory.None);
			}
		}

		// 画面を覆っている(開き終わって閉じていない).
		public bool IsOverlay()
		{
			return m_Body.activeSelf && IsComplete();
		}
	}
}
