/*
 * Puts a heading text from the common text database in front of the given character voice name. It
 * then asks, for thirty frames, for a layout rebuild of the RectTransform four levels above this
 * object.
 */
using UnityEngine;
using Star.UI;
using UnityEngine.UI;

namespace Star.UI
{
    public class SelectedCharaInfoCharacterVoiceNameField : SelectedCharaInfoHaveTitleTextField
    {
        public const int REBUILD_FRAMES = 30;

        int m_Frames = 0;

        public void SetCharacterVoiceName(string text)
        {
            base.SetText(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.GetTextCommon(eText_CommonDB.ProfileProfileCharacterVoiceTextHead) + text);
            m_Frames = REBUILD_FRAMES;
        }

        private void Update()
        {
            if (0 < m_Frames)
            {
                RectTransform target = this.transform as RectTransform;
                for (int i = 0; i < 4; i++)
                {
                    // Walks exactly four parents up, so the object needs that many RectTransform
                    // ancestors.
                    target = target.parent as RectTransform;
                }
                LayoutRebuilder.MarkLayoutForRebuild(target);
                m_Frames--;
            }
        }
    }
}
