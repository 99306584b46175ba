/*
 * Empty MonoBehaviour component type that declares no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ShaderVariantCollecter : MonoBehaviour
{
}
