/*
 * Singleton holding the main, UI and effect cameras for other code.
 */
using UnityEngine;

public class CameraManager : Singleton<CameraManager>
{
    public Camera MainCamera;
    public Camera UICamera;
    public Camera EffectCamera;
}
