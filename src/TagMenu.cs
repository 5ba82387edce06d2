using System;
using UnityEngine;

/// <summary>
/// A row of tabs, the TagMenuItems among its children. Choosing a tab, by a click or by ChooseTag,
/// marks it and calls back with its index; the tab left is reported to the second callback.
/// </summary>
public class TagMenu : MonoBehaviour
{
    private Action<int, TagMenuItem> _onChoose;
    private Action<int, TagMenuItem> _onUnChoose;
    private TagMenuItem[] _items;
    private TagMenuItem _current;

    public void Init(Action<int, TagMenuItem> onChoose, Action<int, TagMenuItem> onUnChoose = null)
    {
        _onChoose = onChoose;
        _onUnChoose = onUnChoose;
        _items = GetComponentsInChildren<TagMenuItem>(true);
        for (int i = 0; i < _items.Length; i++)
        {
            UGUIEventListener.Get(_items[i].gameObject).onClick += OnClickTag;
        }
    }

    private void OnClickTag(GameObject go)
    {
        ChooseTag(go.GetComponent<TagMenuItem>().Index);
    }

    public void ChooseTag(int index)
    {
        TagMenuItem chosen = null;
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].SetSelected(_items[i].Index == index);
            if (_items[i].Index == index)
            {
                chosen = _items[i];
            }
        }
        if (_current != null && _current != chosen && _onUnChoose != null)
        {
            _onUnChoose(_current.Index, _current);
        }
        _current = chosen;
        if (_onChoose != null)
        {
            _onChoose(index, chosen);
        }
    }
}
