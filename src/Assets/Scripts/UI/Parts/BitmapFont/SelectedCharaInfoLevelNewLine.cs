/*
 * Splits a source text at its slash into two target texts and keeps the slash with the chosen
 * half. For "12/80", BeforeSlash gives "12" and "/80", and AfterSlash gives "12/" and "80".
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedCharaInfoLevelNewLine : MonoBehaviour
{
	public enum eNewLineType
	{
		BeforeSlash = 0,
		AfterSlash,
	}

	[SerializeField] Text m_Source;
	[SerializeField] Text m_BeforeDestination;
	[SerializeField] Text m_AfterDestination;
	[SerializeField] eNewLineType m_NewLineType = eNewLineType.BeforeSlash;

	string m_PreSource = null;

	void Start () {
		
	}
	
	void Update () {
		if( m_Source != null){
			// The cached copy means the split runs only when the source text changes, not on every
			// frame.
			if(this.m_PreSource == null || this.m_PreSource != m_Source.text){
				this.m_PreSource = this.m_Source.text;
				var split = this.m_PreSource.Split( '/' );
				// Text with no slash, or with more than one, leaves the targets as they were and
				// is not tried again until it changes.
				if( split.Length == 2){
					string before = split[0];
					string after = split[1];
					if( m_NewLineType == eNewLineType.BeforeSlash){
						after = "/" + after;
					}else{
						before = before + "/";
					}

					if( m_BeforeDestination != null){
						m_BeforeDestination.text = before;
					}
					if( m_AfterDestination != null){
						m_AfterDestination.text = after;
					}
				}
			}
		}
	}
}
