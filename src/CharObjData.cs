using UnityEngine;

/// <summary>
/// On a select-screen character item: the character index it shows.
/// </summary>
public class CharObjData : MonoBehaviour
{
    public int CharTheme;
}
