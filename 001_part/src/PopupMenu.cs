/*
 * A modal prompt that a coroutine polls instead of receiving callbacks. Show(i) activates item i,
 * clears the result flags and turns off Korg touch input. MSG sets _isEnd when a send, yes or no
 * button reports. Update keeps _textVal copied from the TextMesh that matches the shown item.
 */
using System;
using UnityEngine;

[Serializable]
public class PopupMenu : MonoBehaviour
{
    [NonSerialized]
    public static PopupMenu P;

    public GameObject[] items;
    public TextMesh text1;
    public TextMesh text2;


    public bool _isEnd;
    public bool _isEscape;

    public bool _okVal;
    public bool _noVal;
    public string _textVal;

    private int idSelect;

    public virtual void Awake()
    {
        P = this;
    }
    public virtual void Start()
    {
    }
    public virtual void MSG(string str)
    {
        if (str == "SEND")
        {
            _okVal = true;
            _isEnd = true;
            _isEscape = false;
        }
        else if (str == "YES")
        {
            _okVal = true;
            _isEnd = true;
            _isEscape = false;
        }

        else if (str == "NO")
        {
            _noVal = true;
            _isEnd = true;
            _isEscape = false;
        }

    }
    public virtual void Update()
    {
        // Only items 0 and 1 have text; for any other item, _textVal keeps its last value.
        if (idSelect == 0)
            _textVal = text1.text;

        else if (idSelect == 1)
            _textVal = text2.text;


        // Escape goes through Close, so a poller sees _isEscape set.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    public virtual void Show(int i)
    {
        for (int j = 0; j < items.Length; j++)
        {
            items[j].SetActive(false);
        }

        items[i].SetActive(true);

        _isEnd = false;
        _isEscape = false;
        _okVal = false;
        _noVal = false;
        _textVal = string.Empty;


        idSelect = i;

        Korg.P.Set_WorkTouch(false);
    }

    public virtual void Close()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(false);
        }

        if (Korg.P != null)
            Korg.P.Set_WorkTouch(true);

        // This is set on every close, including after a normal send, so pollers must test _isEnd
        // before _isEscape.
        _isEscape = true;
    }
}
