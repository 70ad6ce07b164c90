using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The canvas at the root of the game's scene: it holds the stack of open views, the home screen
/// (MainMenuView) at its bottom, and opens that home screen at start.
/// </summary>
public class MainCanvas : MonoBehaviour
{
    public static MainCanvas Main;

    public Canvas Canvas;

    private List<MonoBehaviour> mViews = new List<MonoBehaviour>();

    public MonoBehaviour CurrentView
    {
        get { return mViews.Count > 0 ? mViews[mViews.Count - 1] : null; }
    }

    void Awake()
    {
        Main = this;
        Canvas = GetComponent<Canvas>();
    }

    void Start()
    {
        IntoView(MainMenuView.Info);
    }

    /// <summary>
    /// Opens a full-screen view and hides the one under it.
    /// </summary>
    public void IntoView(string info)
    {
        if (CurrentView != null)
        {
            CurrentView.gameObject.SetActive(false);
        }
        Open(info);
    }

    /// <summary>
    /// Opens a view over the current one.
    /// </summary>
    public void OpenPopupView(string info)
    {
        Open(info);
    }

    public void ReturnLastView()
    {
        ReturnLastView(1);
    }

    /// <summary>
    /// Closes the top count views, shows the one now on top and refreshes it.
    /// </summary>
    public void ReturnLastView(int count)
    {
        for (int i = 0; i < count && mViews.Count > 1; i++)
        {
            Close();
        }
        ShowCurrent();
    }

    /// <summary>
    /// Closes every view but the root, and refreshes the root.
    /// </summary>
    public void ReturnRoot()
    {
        while (mViews.Count > 1)
        {
            Close();
        }
        ShowCurrent();
    }

    /// <summary>
    /// Closes the top view without refreshing the one under it.
    /// </summary>
    public void CloseCurrentView()
    {
        if (mViews.Count > 1)
        {
            Close();
        }
    }

    private void Open(string info)
    {
        GameObject viewObj = PrefabManager.New(info);
        viewObj.transform.SetParent(transform, false);
        viewObj.SetActive(true);
        foreach (MonoBehaviour behaviour in viewObj.GetComponents<MonoBehaviour>())
        {
            if (IsView(behaviour))
            {
                mViews.Add(behaviour);
                break;
            }
        }
    }

    private static bool IsView(MonoBehaviour behaviour)
    {
        for (System.Type type = behaviour.GetType(); type != null; type = type.BaseType)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(View<>))
            {
                return true;
            }
        }
        return false;
    }

    private void Close()
    {
        MonoBehaviour top = CurrentView;
        mViews.RemoveAt(mViews.Count - 1);
        Destroy(top.gameObject);
    }

    private void ShowCurrent()
    {
        CurrentView.gameObject.SetActive(true);
        CurrentView.SendMessage("Refresh");
    }
}
