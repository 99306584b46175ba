/*
 * Sends a request that records an ADV as occurred, and handles its reply. Request_AdvAdd stores
 * the ADV id and callback in fields and queues the request. OnResponse_AdvAdd reads those same
 * fields, so it relies on them still holding the values from the request being answered. On
 * success it records the id in user data, advances the tutorial during five specific steps, then
 * runs the callback.
 */
using System;
using Galvitia;

namespace Star
{
	public class ADVAPI
	{
		private int m_AdvID = -1;
		private event Action m_OnResponse_AdvAdd = null;

		public ADVAPI() { }

		/// <summary>
		/// ADV追加
		/// Add a ADV.
		/// </summary>
		/// <param name="advID">advID</param>
		/// <param name="callback">Callback.</param>
		public void Request_AdvAdd(int advID, Action callback, bool isOpenConnectingIcon = true)
		{
			ADVRequestTypes.Add param = new ADVRequestTypes.Add();
			m_AdvID = advID;
			m_OnResponse_AdvAdd = callback;
			param.advId = advID.ToString();

			eTutorialSeq tutorialSeq = GameSystem.Inst.TutorialMng.GetTutorialSeq();
			switch( tutorialSeq ) {
				case eTutorialSeq.PresentGot_NextIsADVGachaPrevPlay:
				case eTutorialSeq.GachaDecided_NextIsADVGachaAfterPlay:
				case eTutorialSeq.ADVGachaAfterPlayed_NextIsADVPrologueIntro1Play:
				case eTutorialSeq.ADVPrologueIntro1Played_NextIsADVPrologueIntro2Play:
				case eTutorialSeq.QuestLogSeted_NextIsADVPrologueEnd:
					// stepCode is the step being entered: the current sequence value plus one (a
					// sequence valued 10 sends 11).
					param.stepCode = (int)tutorialSeq + 1;
					break;
			}

			MeigewwwParam wwwParam = ADVRequest.Add( param, OnResponse_AdvAdd );
			NetworkQueueManager.Request( wwwParam );

			if( isOpenConnectingIcon ){
				GameSystem.Inst.ConnectingIcon.Open();
			}
		}

		private void OnResponse_AdvAdd(MeigewwwParam wwwParam)
		{
			// A null response returns without running or clearing the stored callback.
			ADVResponseTypes.Add response = ADVResponse.Add( wwwParam, ResponseCommon.DialogType.None, null );
			if( response == null )
			{
				return;
			}

			WWWTypes.ResultCode resultCode = response.GetResult();
			if( resultCode != WWWTypes.ResultCode.SUCCESS )
			{
				// On any non-success code an error dialog is shown and the callback is not run.
				APIUtility.ShowErrorWindowOk( resultCode.ToMessageString(), null );
				return;
			}

			GameSystem.Inst.UserDataMng.UserAdvData.AddOccurredAdvID( m_AdvID );
			
			// These are the same five steps that set stepCode in the request, so the tutorial
			// advances by exactly the step that was sent.
			switch( GameSystem.Inst.TutorialMng.GetTutorialSeq() ) {
				case eTutorialSeq.PresentGot_NextIsADVGachaPrevPlay:
				case eTutorialSeq.GachaDecided_NextIsADVGachaAfterPlay:
				case eTutorialSeq.ADVGachaAfterPlayed_NextIsADVPrologueIntro1Play:
				case eTutorialSeq.ADVPrologueIntro1Played_NextIsADVPrologueIntro2Play:
				case eTutorialSeq.QuestLogSeted_NextIsADVPrologueEnd:
					GameSystem.Inst.TutorialMng.ApplyNextTutorialSeq();
					break;
			}

			m_OnResponse_AdvAdd.Call();
			// Cleared so the callback runs once per request.
			m_OnResponse_AdvAdd = null;
		}
	}
}
