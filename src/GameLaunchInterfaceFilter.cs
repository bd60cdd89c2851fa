/*
 * Supplies empty virtual bodies for the Unity-style lifecycle, mouse, focus, pause and GUI
 * callbacks of IGameLaunch. A subclass overrides only the hooks it needs and inherits no-ops for
 * the rest. GameManager builds on it, and nothing here holds state.
 */
using UnityEngine;

public class GameLaunchInterfaceFilter : IGameLaunch
{

    public GameLaunchInterfaceFilter() { }

    public virtual void Initialize() { }

    public virtual void Update() { }

    public virtual void LateUpdate() { }

    public virtual void FixedUpdate() { }

    public virtual void Awake() { }

    public virtual void Start() { }

    public virtual void OnEnable() { }

    public virtual void OnDisable() { }

    public virtual void OnDestroy() { }

    public virtual void OnApplicationQuit() { }

    public virtual void OnMouseEnter() { }

    public virtual void OnMouseOver() { }

    public virtual void OnMouseExit() { }

    public virtual void OnMouseDown() { }

    public virtual void OnMouseUp() { }

    public virtual void OnMouseDrag() { }

    public virtual void OnApplicationFocus(bool isFocus) { }

    public virtual void OnApplicationPause(bool isPause) { }

    public virtual void OnGUI() { }
}
