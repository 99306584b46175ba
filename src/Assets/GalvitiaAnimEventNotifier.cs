using UnityEngine;

public class GalvitiaAnimEventNotifier : MonoBehaviour
{
}
