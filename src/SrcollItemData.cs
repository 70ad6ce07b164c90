using UnityEngine;

/// <summary>
/// A slot of the select screen's scroll view; CharTheme is the character it holds.
/// </summary>
public class SrcollItemData : MonoBehaviour
{
    public int CharTheme;
}
