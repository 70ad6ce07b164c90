using UnityEngine;

/// <summary>
/// Base of every screen. Info is what MainCanvas opens (the view's prefab path), Current the live
/// instance of the view.
/// </summary>
public class View<T> : MonoBehaviour where T : View<T>
{
    public static readonly string Info = "Prefabs/View/" + typeof(T).Name;

    public static T Current { get; private set; }

    protected void Awake()
    {
        Current = (T)this;
    }

    protected void Start()
    {
    }

    protected void OnDestroy()
    {
        if (Current == this)
        {
            Current = null;
        }
    }

    public virtual void Refresh()
    {
    }
}
