using UnityEngine;

/// <summary>
/// Base class of the ad manager.
/// </summary>
public class MonoBehaviour_CustomBase : MonoBehaviour
{
}
