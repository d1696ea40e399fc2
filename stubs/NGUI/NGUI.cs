// Stand-in for NGUI: the widgets the game's scripts use (UILabel, UIGrid, UIButton).
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UIGrid : MonoBehaviour
{
    public Transform GetChild(int index) { return transform.GetChild(index); }
}

/// <summary>Runs its onClick when it receives OnClick, as NGUI's event system sends it.</summary>
public class UIButton : MonoBehaviour
{
    public System.Action onClick;

    void OnClick()
    {
        if (onClick != null) onClick();
    }
}
