/*
 * Support-party character panel with no behaviour beyond its base.
 */
using UnityEngine;

namespace Star
{
	namespace UI
	{
		namespace Edit
		{
			public class SupportPartyCharaPanel : PartyEditCharaPanelBase
			{
			}
		}
	}
}
