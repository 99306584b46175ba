/*
 * A titled text field with no behaviour beyond its base class.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Star.UI;

namespace Star.UI
{
    public class SelectedCharaInfoProfileMessageField : SelectedCharaInfoHaveTitleTextField
    {

    }
}
