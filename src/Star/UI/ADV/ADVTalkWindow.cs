/*
 * Shows one page of dialogue with ruby labels. It also provides a frame-based wait that the caller
 * polls through IsWait after calling SetWait.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.ADV
{
	/// <summary>
	/// 会話ウィンドウ. ページの文字列と、親文字の上にルビを出す. ウェイト(SetWait)の間は待ち.
	/// </summary>
	public class ADVTalkWindow : MonoBehaviour
	{
		private const float RUBY_OFFSET_Y = 32f;

		[SerializeField]
		private Text m_Text;

		private List<Text> m_RubyTexts = new List<Text>();
		private int m_WaitEndFrame;

		public void SetText(string text, List<Star.ADV.ADVParser.RubyData> rubyList)
		{
			m_Text.text = text;
			for (int i = 0; i < rubyList.Count; i++)
			{
				// Ruby labels are pooled as child Text objects. New ones are created only when a
				// page has more rubies than ever before.
				if (i >= m_RubyTexts.Count)
				{
					m_RubyTexts.Add(new GameObject("Ruby").AddComponent<Text>());
					m_RubyTexts[i].transform.SetParent(m_Text.transform, false);
				}
				Star.ADV.ADVParser.RubyData ruby = rubyList[i];
				m_RubyTexts[i].text = ruby.m_Text;
				// Each ruby is centered horizontally between its start and end positions and
				// raised above the start y. For example, x 10 to 50 at y -48 gives (30, -16).
				m_RubyTexts[i].transform.localPosition = new Vector3((ruby.m_StartPos.x + ruby.m_EndPos.x) * 0.5f, ruby.m_StartPos.y + RUBY_OFFSET_Y, 0f);
				m_RubyTexts[i].gameObject.SetActive(true);
			}
			// Labels left over from earlier pages are hidden, not destroyed.
			for (int i = rubyList.Count; i < m_RubyTexts.Count; i++)
			{
				m_RubyTexts[i].gameObject.SetActive(false);
			}
		}

		public void SetWait(float sec)
		{
			// Converts seconds into frames using this frame's deltaTime. For example, 0.5 s at
			// 1/60 s per frame ends 30 frames later.
			m_WaitEndFrame = Time.frameCount + (int)System.Math.Round(sec / Time.deltaTime);
		}

		public bool IsWait()
		{
			return Time.frameCount < m_WaitEndFrame;
		}
	}
}
