/*
 * A quit confirmation dialog: exit closes the application, and both stay and Escape return to the
 * previous view.
 */
using UnityEngine;

#pragma warning disable 0618

public class ExitTipsView : View<ExitTipsView> {
    #region values


    #endregion

    #region functions

    void Awake ( ) {
        base.Awake();
    }

    void Start ( ) {
        base.Start();

    }

    public override void Refresh ( ) {
        base.Refresh();
    }

    void Update () {
        // Ignores Escape unless this dialog is on top, so a view above it is not also closed.
        if (!(MainCanvas.Main.CurrentView is ExitTipsView)) return;

        if ((Input.GetKeyDown(KeyCode.Escape))) {
            MainCanvas.Main.ReturnLastView();
        }
    }

    public void OnClickExit()
    {
        SoundUtils.PlayClick();
        Application.Quit();
    }

    public void OnClickStay()
    {
        SoundUtils.PlayClick();
        MainCanvas.Main.ReturnLastView ();
    }

    #endregion
}
